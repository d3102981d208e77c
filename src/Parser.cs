/*
 * Unpacks the untyped payloads carried by events into typed values. Most methods read fixed
 * positions of an object[], or the object itself. Direct casts throw when the payload is missing
 * or has another shape, while `as` casts yield null for a wrong reference type. The three
 * GetBeHitInfo overloads read one shared array: attacker at 0, hit collider at 1, impact point at
 * 2. They return defaults instead of throwing when that array is null or too short.
 */
using System.Collections.Generic;
using UnityEngine;

public class Parser
{
    /// <summary>
    /// Payload order is land transform, sample object, rotation flag, cullable flag. The two bools
    /// are unboxed directly, so a missing or non-bool entry throws.
    /// </summary>
    public static void GetMinimapData(object data, out Transform landTF, out GameObject sampleGO, out bool rotation, out bool cullable)
    {
        object[] datas = (object[])data;
        landTF = datas[0] as Transform;
        sampleGO = datas[1] as GameObject;
        rotation = (bool)datas[2];
        cullable = (bool)datas[3];
    }

    internal static bool GetOnEnableHL(object[] data)
    {
        return (bool)data[0];
    }

    internal static RaycastHit GetOnDectectedTransform(object obj)
    {
        return (RaycastHit)obj;
    }

    public static void GetTriggerEnter(object data, out Transform callerMTF, out Transform otherMTF)
    {
        object[] containers = (object[])data;
        callerMTF = containers[0] as Transform;
        otherMTF = containers[1] as Transform;
    }

    internal static bool GetOnChangeGraphicSetting(object obj)
    {
        return (bool)obj;
    }

    internal static void GetOnHarvest(object[] data, out Vector3 impactPoint)
    {
        impactPoint = (Vector3)data[0];
    }

    internal static void GetZombieInitWithLostLimp(object[] data, out ZMCConst.BodyPart lostLimp)
    {
        lostLimp = (ZMCConst.BodyPart)data[0];
    }

    internal static void GetPlaySound(object[] data, out string refName)
    {
        refName = data[0] as string;
    }

    internal static Transform GetMinimapIconDestroy(object data)
    {
        return data as Transform;
    }

    public static string GetZombieAnimatorEvt(object[] data)
    {
        return data[0] as string;
    }

    /// <summary>
    /// Returns null when obj is not a List&lt;string&gt;.
    /// </summary>
    public static List<string> GetAssetStartToUnLoad(object obj)
    {
        return obj as List<string>;
    }

    public static void GetTriggerExit(object data, out Transform callerMTF, out Transform otherMTF)
    {
        object[] containers = (object[])data;
        callerMTF = containers[0] as Transform;
        otherMTF = containers[1] as Transform;
    }

    internal static void GetAskForSaveObj(object[] data, out Transform askerMTF)
    {
        askerMTF = data[0] as Transform;
    }

    public static void GetZombieLimpDismember(object[] data, out ZMCConst.BodyPart bodyPart)
    {
        bodyPart = (ZMCConst.BodyPart)data[0];
    }

    internal static void GetAskForBodyPartGetHit(object[] data, out Transform tfGetHit)
    {
        tfGetHit = data[0] as Transform;
    }

    public static void GetTFInRange(object[] data, out Transform targetInRange)
    {
        targetInRange = data[0] as Transform;
    }

    public static void GetApprachTarget(object[] data, out Transform target)
    {
        target = data[0] as Transform;
    }

    internal static void GetTFInSign(object[] data, out Transform mtf)
    {
        mtf = data[0] as Transform;
    }

    /// <summary>
    /// Returns a null attacker when data is null or empty.
    /// </summary>
    internal static void GetBeHitInfo(object[] data, out Transform atker)
    {
        atker = null;
        if (data != null && data.Length >= 1)
        {
            atker = data[0] as Transform;
        }
    }

    /// <summary>
    /// Needs at least two elements; otherwise the collider is null.
    /// </summary>
    public static void GetBeHitInfo(object[] data, out Collider colliderGetHit)
    {
        colliderGetHit = null;
        if (data != null && data.Length >= 2)
        {
            colliderGetHit = data[1] as Collider;
        }
    }

    /// <summary>
    /// Vector3.negativeInfinity is returned when there is no impact point. For example, a
    /// two-element array yields negative infinity on all three axes.
    /// </summary>
    internal static void GetBeHitInfo(object[] data, out Vector3 impactPoint)
    {
        impactPoint = Vector3.negativeInfinity;
        if (data != null && data.Length >= 3)
        {
            impactPoint = (Vector3)data[2];
        }
    }

    internal static void GetZAIAtkTF(object[] data, out Transform target)
    {
        target = data[0] as Transform;
    }

    internal static void getZombieAtkSomeThing(object data, out Transform zombieMTF, out List<Transform> listMTFEffected)
    {
        // A payload that is not an object[] becomes null here, and the indexing below then throws
        // NullReferenceException.
        object[] datas = data as object[];
        zombieMTF = datas[0] as Transform;
        listMTFEffected = datas[1] as List<Transform>;
    }

    internal static void GetSeftDestruct(object data, out Transform senderMTF)
    {
        senderMTF = data as Transform;
    }

    internal static Transform GetOnTPSCamActivated(object obj)
    {
        return obj as Transform;
    }
}
