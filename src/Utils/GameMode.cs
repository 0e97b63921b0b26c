/*
 * Game modes: Battle and TimeAttack.
 */
namespace Utils
{
    public enum GameMode
    {
        Battle,
        TimeAttack
    }
}
