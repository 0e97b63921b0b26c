// Stand-in for the ironSource SDK's IronSourcePlacement: the placement a rewarded video was shown in.
public class IronSourcePlacement
{
    private string _placementName;

    public IronSourcePlacement(string placementName)
    {
        _placementName = placementName;
    }

    public override string ToString()
    {
        return _placementName;
    }
}
