/// <summary>
/// Base of every config entry. Config keeps a list of these per ObjID, one of each kind.
/// </summary>
public class ConfigProperty
{
}
