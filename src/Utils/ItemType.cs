/*
 * Kinds of content: car, level and helmet, as in the catalog.
 */
namespace Utils
{
    public enum ItemType
    {
        Car,
        Level,
        Helmet
    }
}
