// Stand-in for the ironSource SDK's IronSourcePlacement: handed to the rewarded-video reward handler,
// which does not read it.
public class IronSourcePlacement
{
}
