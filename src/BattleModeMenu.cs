/*
 * Runs the battle-mode setup screen. On entry it sets up an empty three-car opponent lineup in the
 * shared MatchSettings and closes every deck button. It then opens the first three buttons one by
 * one with a door sound, while a timed run of status texts ends in a name from the pool. Shuffle
 * fills the three car slots and the helmet button with random distinct picks, animated through
 * coroutines. Play writes the slot ids and helmet id into MatchSettings and loads the Game scene,
 * but only once all three slots hold a car.
 */
using System.Collections;
using System.Collections.Generic;
using DA.Menu;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utils;
using Random = UnityEngine.Random;

public class BattleModeMenu : MenuScreenBase
{
    [SerializeField] private DeckButton[] _deckButtons;
    [SerializeField] private HelmetButton _helmetButton;
    [SerializeField] private Text _opponentName;

    [SerializeField] private OpponentNamePool _namePool;

    [SerializeField] private string _garageDoorSfx;

    /// <summary>
    /// Number of leading deck buttons in play; every index loop assumes _deckButtons has at least
    /// this many entries.
    /// </summary>
    private int _carsToSelect = 3;

    /// <summary>
    /// Scans all deck buttons, not just the first _carsToSelect, keeping the Item of each open
    /// button whose ItemId is not -1.
    /// </summary>
    public List<ContentInfoScriptable> SelectedCars
    {
        get
        {
            List<ContentInfoScriptable> selectedItemIds = new List<ContentInfoScriptable>();
            foreach (var _deckButton in _deckButtons)
            {
                if (!_deckButton.IsOpen)
                    continue;
                
                if (_deckButton.ItemId == -1)
                    continue;
                
                selectedItemIds.Add(_deckButton.Item);
            }

            return selectedItemIds;
        }
    }

    private bool HasAllCarsSelected
    {
        get
        {
            // Only the first _carsToSelect buttons are checked, and any negative id counts as
            // empty.
            for (var i = 0; i < _carsToSelect; i++)
            {
                if (_deckButtons[i].ItemId < 0)
                    return false;
            }

            return true;
        }
    }

    public override void WillEnterMenu()
    {
        base.WillEnterMenu();
        SetupMatch();

        // Closing every button first leaves any beyond the first three shut, while the coroutines
        // below reopen slots 0 to 2.
        foreach (var _deckButton in _deckButtons)
        {
            _deckButton.IsOpen = false;
        }

        for (var i = 0; i < _carsToSelect; i++)
        {
            // Slots 0, 1 and 2 open after 0.2, 0.7 and 1.2 seconds.
            float delay = i * 0.5f + 0.2f;
            StartCoroutine(ActivateGarageDoor(i, delay));
        }

        _opponentName.text = "connecting to driver hub";
        StartCoroutine(SetOpponentName());
    }

    private void SetupMatch()
    {
        _carsToSelect = 3;

        SingletonBase<MatchSettings>.Instance.SetP2Cars(new int[_carsToSelect]);
        SingletonBase<MatchSettings>.Instance.level = 0;
    }

    private IEnumerator SetOpponentName()
    {
        // Realtime waits ignore Time.timeScale; the name appears six seconds after entry.
        yield return new WaitForSecondsRealtime(2f);
        _opponentName.text = "looking for too hard challenger...";
        yield return new WaitForSecondsRealtime(1f);
        _opponentName.text = "looking for too easy challenger...";
        yield return new WaitForSecondsRealtime(1f);
        _opponentName.text = "looking for worthy challenger...";
        yield return new WaitForSecondsRealtime(2f);

        _opponentName.text = _namePool.GetName();
    }

    private IEnumerator ActivateGarageDoor(int i, float delaySeconds)
    {
        yield return new WaitForSecondsRealtime(delaySeconds);

        SingletonBase<AudioManager>.Instance.PlayRandomFXOneShot(new[] {_garageDoorSfx}, true);

        // Only the first slot gets its theme forced.
        if (i == 0)
        {
            _deckButtons[i].ForceTheme(LevelTheme.Winter);
        }

        _deckButtons[i].IsOpen = true;
    }

    public void OnCLickPlay()
    {
        if (!HasAllCarsSelected)
            return;

        var p1Cars = new List<int>();

        // Ids are collected in slot order, so slot 0 becomes the first P1 car.
        for (var i = 0; i < _carsToSelect; i++)
        {
             p1Cars.Add(_deckButtons[i].ItemId);
        }

        SingletonBase<MatchSettings>.Instance.gameMode = GameMode.Battle;
        SingletonBase<MatchSettings>.Instance.SetP1Cars(p1Cars.ToArray());
        SingletonBase<MatchSettings>.Instance.p1Helmet = _helmetButton.ItemId;
        SingletonBase<MatchSettings>.Instance.useMultipleCars = true;
        SceneManager.LoadScene("Game");
        SingletonBase<GameManager>.Instance.activeScene = Scenes.Main;
    }

    public void OnClickShuffle()
    {
        List<ContentInfoScriptable> availableCars = new List<ContentInfoScriptable>(SingletonBase<ResourceManagerMono>
            .Instance.GetCarContentInfos(
                Rarity.Common, Rarity.Rare, Rarity.Legendary,
                Rarity.CommonHotwheels, Rarity.RareHotwheels, Rarity.EpicHotwheels, Rarity.LegendaryHotwheels
            ));

        for (int i = 0; i < _carsToSelect; i++)
        {
            // The upper bound is exclusive, and removing each pick keeps the three cars distinct;
            // the list needs at least three entries.
            int index = Random.Range(0, availableCars.Count);
            ContentInfoScriptable newCar = availableCars[index];
            availableCars.RemoveAt(index);

            // Slot switches start 0, 0.1 and 0.2 seconds apart.
            StartCoroutine(DelayedCarSwitch(i, newCar, i * 0.1f));
        }

        List<ContentInfoScriptable> availableHelmets = new List<ContentInfoScriptable>(SingletonBase<ResourceManagerMono>
            .Instance.GetHelmetContentInfos(
                Rarity.Common, Rarity.Rare, Rarity.Legendary,
                Rarity.CommonHotwheels, Rarity.RareHotwheels, Rarity.EpicHotwheels, Rarity.LegendaryHotwheels
            ));

        List<ContentInfoScriptable> helmetsToSwitch = new List<ContentInfoScriptable>();
        
        // Five distinct helmets are drawn, but only helmets[0] stays on the button once the
        // sequence ends.
        for (var i = 0; i < 5; i++)
        {
            int index = Random.Range(0, availableHelmets.Count);
            ContentInfoScriptable newHelmet = availableHelmets[index];
            helmetsToSwitch.Add(newHelmet);
            availableHelmets.RemoveAt(index);
        }

        StartCoroutine(HelmetSlots(helmetsToSwitch));
    }

    private IEnumerator DelayedCarSwitch(int slotIndex, ContentInfoScriptable newItem, float delay)
    {
        yield return new WaitForSecondsRealtime(delay);

        var slot = _deckButtons[slotIndex];
        // The slot stays empty for 0.4 seconds before the new car is set.
        slot.Item = null; // Clear current car

        yield return new WaitForSecondsRealtime(.4f);

        slot.Item = newItem; // Set new car
    }

    private IEnumerator HelmetSlots(List<ContentInfoScriptable> helmets)
    {
        // Helmets are shown from index 4 down to 0, each wait doubling from 0.05 to 0.8 seconds,
        // so the final helmet lands 1.55 seconds after the button is cleared.
        _helmetButton.Item = null; 
        yield return new WaitForSecondsRealtime(.05f);
        _helmetButton.Item = helmets[4];
        
        yield return new WaitForSecondsRealtime(.1f);
        _helmetButton.Item = helmets[3];
        
        yield return new WaitForSecondsRealtime(.2f);
        _helmetButton.Item = helmets[2];
        
        yield return new WaitForSecondsRealtime(.4f);
        _helmetButton.Item = helmets[1];
        
        yield return new WaitForSecondsRealtime(.8f);
        _helmetButton.Item = helmets[0];
    }
}
