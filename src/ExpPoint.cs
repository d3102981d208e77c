/// <summary>
/// Exp the player gets for harvesting or killing the object.
/// </summary>
public class ExpPoint : ConfigProperty
{
    public int point;
}
