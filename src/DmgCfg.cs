/// <summary>
/// Damage per hit and seconds between hits.
/// </summary>
public class DmgCfg : ConfigProperty
{
    public int dmg;
    public float atkRate;
}
