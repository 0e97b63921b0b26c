/*
 * Level themes: Classic, Winter and Desert.
 */
namespace Utils
{
    public enum LevelTheme
    {
        Classic,
        Winter,
        Desert
    }
}
