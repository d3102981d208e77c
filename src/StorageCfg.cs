/// <summary>
/// A config property holding one int field, storageHold.
/// </summary>
public class StorageCfg : ConfigProperty
{
    public int storageHold;
}
