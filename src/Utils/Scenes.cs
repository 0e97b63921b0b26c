/*
 * Scenes named by the game: Main and Game.
 */
namespace Utils
{
    public enum Scenes
    {
        Main,
        Game
    }
}
