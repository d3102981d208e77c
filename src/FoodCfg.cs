/// <summary>
/// A config entry holding a food's hpFill, hungerFill and thirstFill amounts, stored per ObjID.
/// </summary>
public class FoodCfg : ConfigProperty
{
    public int hpFill;
    public int hungerFill;
    public int thirstFill;
}
