/*
 * Rarities that ResourceManagerMono filters catalog entries by.
 */
namespace Utils
{
    public enum Rarity
    {
        Common,
        Rare,
        Legendary,
        CommonHotwheels,
        RareHotwheels,
        EpicHotwheels,
        LegendaryHotwheels
    }
}
