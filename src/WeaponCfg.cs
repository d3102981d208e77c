/// <summary>
/// A weapon the player holds. It is a DmgCfg too, so a weapon answers a damage lookup.
/// </summary>
public class WeaponCfg : DmgCfg
{
    public float range = 1f;
    public ZMCConst.WeaponHoldID holdType;
    public ZMCConst.ActID atkType;
    public bool isMeleeWP = true;
    public string shootSoundName;
}
