/*
 * Shows a muzzle flash when an OnAutoRenderBullet event names this object. Start loads the flash
 * resource and subscribes. Each render shows one cached child copy with a random scale of 80 to
 * 100 percent and a random roll, then hides it again in a later frame.
 */
using UnityEngine;
using ZMCConst;

public class Muzzle : MonoBehaviour
{
    UnityEngine.Object resMuzzle;
    GameObject muzzleGO;
    Vector3 oriLocScaleOfMuzzle = Vector3.one;

    void Start()
    {
        resMuzzle = ResLoader.Ins.Load<UnityEngine.Object>("Others/MuzzleFlash");
        Evt.Ins.AutoRegister(GameEvent.OnAutoRenderBullet.ToString(), OnRenderMuzzle, gameObject);
    }
    /// <summary>
    /// The copy is made once and parented here. Its original scale is stored, so random scaling
    /// always starts from it and never compounds.
    /// </summary>
    GameObject GetCacheMuzzle()
    {
        if (muzzleGO == null)
        {
            muzzleGO = Instantiate(resMuzzle) as GameObject;
            muzzleGO.transform.SetParent(transform);
            oriLocScaleOfMuzzle = muzzleGO.transform.localScale;
        }
        return muzzleGO;
    }
    void OnRenderMuzzle(object obj)
    {
        object[] data = obj as object[];
        Transform senderTF = data[0] as Transform;
        if (!Utils.CheckForSameGO(transform, senderTF))
        {
            return;
        }
        Render();
    }
    public void Render()
    {
        GameObject muzzleGO = GetCacheMuzzle();
        muzzleGO.SetActive(true);
        muzzleGO.transform.localScale = oriLocScaleOfMuzzle * UnityEngine.Random.Range(0.8f, 1f);
        muzzleGO.transform.localRotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(0f, 360f));
        Invoker.invokeLaterFrame(() =>
        {
            // The component or its flash may have been destroyed before the deferred call runs.
            if (this == null || muzzleGO == null)
            {
                return;
            }
            muzzleGO.SetActive(false);
        });
    }
}
