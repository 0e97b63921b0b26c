using System;

public class PlayerDataManager : SingletonBase<PlayerDataManager>
{
    public static event Action<int> TicketsChanged;

    public PlayerData PlayerData
    {
        get { return SingletonBase<GameManager>.Instance.PlayerData; }
    }

    /// <summary>
    /// Adds tickets, or spends them with a negative amount, saves and tells the listeners the amount.
    /// </summary>
    public void ChangeTickets(int amount)
    {
        PlayerData.eventCurrency += amount;
        SingletonBase<GameManager>.Instance.SaveGame();
        if (TicketsChanged != null)
        {
            TicketsChanged(amount);
        }
    }
}
