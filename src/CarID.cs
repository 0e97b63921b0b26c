/// <summary>
/// Car kinds numbered 0 (Buggy) to 8 (Limo); None is -1.
/// </summary>
public enum CarID
{
    None = -1,
    Buggy,
    Pickup,
    Van,
    Jeep,
    Truck,
    Bus,
    Tractor,
    Hearse,
    Limo
}
