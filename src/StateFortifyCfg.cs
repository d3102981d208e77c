/// <summary>
/// What a worn item adds: armour, and the move speed it sets.
/// </summary>
public class StateFortifyCfg : ConfigProperty
{
    public int armor;
    public int moveSpeed;
}
