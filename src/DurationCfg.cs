/// <summary>
/// Wear of an item: it starts at maxDuration and loses durationCostPerAction on each use.
/// </summary>
public class DurationCfg : ConfigProperty
{
    public float maxDuration;
    public float durationCostPerAction;
}
