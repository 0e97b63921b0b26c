// Stand-in for the Everyplay video recording SDK: the video link type that promotions hold.
public class EveryplayVideoLink
{
}
