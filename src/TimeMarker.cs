/// <summary>
/// Times the world clock counts from, in unix seconds.
/// </summary>
public class TimeMarker
{
    /// <summary>
    /// When the next energy unit comes back; -1 while energy is full.
    /// </summary>
    public long energyMileStone = -1;
}
