using Utils;

/// <summary>
/// What the next match is played with, filled by the menus before the Game scene loads.
/// </summary>
public class MatchSettings : SingletonBase<MatchSettings>
{
    public GameMode gameMode;
    public int level;
    public int p1Helmet;
    public bool p1AIOn;
    public bool useMultipleCars;

    private int[] _p1Cars = new int[] { 0 };
    private int[] _p2Cars = new int[] { 0 };

    public int P1Car
    {
        get { return _p1Cars[0]; }
    }

    public int[] P1Cars
    {
        get { return _p1Cars; }
    }

    public int[] P2Cars
    {
        get { return _p2Cars; }
    }

    public void SetP1Cars(int[] cars)
    {
        _p1Cars = cars;
    }

    public void SetP2Cars(int[] cars)
    {
        _p2Cars = cars;
    }
}
