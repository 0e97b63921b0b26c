// Stand-in for the ironSource SDK's IronSourceError: an error code and its description.
public class IronSourceError
{
    private int _code;
    private string _description;

    public IronSourceError(int code, string description)
    {
        _code = code;
        _description = description;
    }

    public override string ToString()
    {
        return _code + " : " + _description;
    }
}
