/// <summary>
/// Lists six currency kinds, with the two Hot-prefixed ones placed last.
/// </summary>
public enum CurrencyType
{
    Keys,
    Coins,
    Bolts,
    Tickets,
    HotBolts,
    HotTickets
}
