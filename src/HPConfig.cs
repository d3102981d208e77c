/// <summary>
/// Config property giving the full HP that harvest and damage shares divide by.
/// </summary>
public class HPConfig : ConfigProperty
{
    public int maxHP;
}
