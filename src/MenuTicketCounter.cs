/*
 * Shows the player's event-currency balance as text and, on each positive change, counts a "+N"
 * label up from zero and then fades it out. It listens to PlayerDataManager.TicketsChanged only
 * while enabled. Clicking the counter opens the shop through a parent MenuHandler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuTicketCounter : MonoBehaviour
{
    [SerializeField]
    private Text _ticketCountText;

    [SerializeField]
    private Text _ticketsAddedText;

    private Coroutine _ticketsAddedAnimation;

    // Start is called before the first frame update
    void Start()
    {
        UpdateAlpha(0f);
        UpdateCounter();
    }
    
    void OnEnable()
    {
        PlayerDataManager.TicketsChanged += OnTicketsChanged;
        // Hides the "+N" label again on re-enable, in case an animation was cut off while it was
        // visible.
        UpdateAlpha(0f);
    }
    void OnDisable()
    {
        PlayerDataManager.TicketsChanged -= OnTicketsChanged;
    }

    private void OnTicketsChanged(int amount)
    {
        UpdateCounter();
        // Losses only refresh the counter and show no label.
        if (amount > 0)
        {
            // A gain during a running animation restarts the label with the new amount.
            if (_ticketsAddedAnimation != null)
            {
                StopCoroutine(_ticketsAddedAnimation);
            }
            _ticketsAddedAnimation = StartCoroutine(
                AnimateTicketsAddedInfo(amount));
        }
    }

    private void UpdateCounter()
    {
        _ticketCountText.text = SingletonBase<PlayerDataManager>.Instance.PlayerData.eventCurrency.ToString();
        Debug.Log(_ticketCountText.text);
    }

    private IEnumerator AnimateTicketsAddedInfo(int amount)
    {
        _ticketsAddedText.text = "+" + 0;
        UpdateAlpha(1f);
        // Counts up in eleven steps of 0.1 real seconds with int truncation, so an amount of 25
        // shows +0, +2, +5, and so on up to +25.
        for (int i = 0; i <= 10; i++)
        {
            _ticketsAddedText.text = "+" + ((int) (amount * (i / 10f)));
            yield return new WaitForSecondsRealtime(0.1f);
        }

        // Realtime waits keep running even when Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(1f);
        for (int i = 0; i <= 10; i++)
        {
            UpdateAlpha(1f - i / 10f);
            yield return new WaitForSecondsRealtime(0.1f);
        }
    }
    
    /// <summary>
    /// Changes only the alpha and keeps the label's RGB.
    /// </summary>
    private void UpdateAlpha(float alpha)
    {
        Color color = _ticketsAddedText.color;
        color.a = alpha;
        _ticketsAddedText.color = color;
    }

    public void OnClickTicketCounter()
    {
        MenuHandler handler = GetComponentInParent<MenuHandler>();
        if (handler != null)
        {
            handler.TransitionToNextScreen(Utils.Menus.IAPShop);
        }
    }
}
