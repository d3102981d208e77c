using TagFrenzy;
using UnityEngine;

/// <summary>
/// Scene-wide references kept once at boot. Plain lazily created instance, not part of any scene.
/// </summary>
public class GlobalEnv
{
    static GlobalEnv ins;

    /// <summary>
    /// The MasterCanvas-tagged object, kept so it can be shown again after being hidden (a hidden
    /// object is no longer found by tag).
    /// </summary>
    public Transform masterCanvas;

    public static GlobalEnv Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new GlobalEnv();
            }
            return ins;
        }
    }

    public void Cache()
    {
        var found = MultiTag.FindGameObjectsWithTags(Tags.MasterCanvas, TagMatch.Or);
        if (found.Count > 0)
        {
            masterCanvas = found[0].transform;
        }
    }
}
