/// <summary>
/// A character's limits. It is an HPConfig too, so the HP lookup finds maxHP here.
/// </summary>
public class CharacterCfg : HPConfig
{
    public int maxHunger;
    public int maxThirst;
    public int maxEnergy;
}
