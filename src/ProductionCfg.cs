/// <summary>
/// Says whether production burns fuel and how many recipe slots, default one.
/// </summary>
public class ProductionCfg : ConfigProperty
{
    public bool useFuel;
    public int maxRecipeSlot = 1;

    public bool IsUseFuel()
    {
        return useFuel;
    }

    public int GetMaxRecipeSlot()
    {
        return maxRecipeSlot;
    }
}
