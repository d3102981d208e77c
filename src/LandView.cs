using System.Collections.Generic;
using UnityEngine;
using ZMCConst;

/// <summary>
/// Joins the land's GameObjects to their saves in the current map. At start, a new map records the
/// scene's own land objects; a saved map keeps the scene objects that still have a save (same id,
/// same place), removes the others and creates the objects built since.
/// </summary>
public class LandView : MonoBehaviour
{
    public static LandView Ins;
    Dictionary<GameObject, BaseSave> dicGOSave = new Dictionary<GameObject, BaseSave>();

    void Awake()
    {
        Ins = this;
    }

    void Start()
    {
        LoadLand();
    }

    void LoadLand()
    {
        MapSave mapSave = LandCrl.Ins.GetCurrentMapSave();
        bool isNewMap = LandCrl.Ins.isNewMap;
        List<BaseSave> listUnmatched = new List<BaseSave>(mapSave.listBaseSave);
        foreach (LandObjCrl lob in FindObjectsOfType<LandObjCrl>())
        {
            if (lob.objID == ObjID.None || dicGOSave.ContainsKey(lob.gameObject))
            {
                continue;
            }
            if (isNewMap)
            {
                BaseSave bs = GameUtil.Ins.CreateEmptyBS(lob.objID);
                lob.OnCreated(bs);
                mapSave.AddSave(bs);
                dicGOSave.Add(lob.gameObject, bs);
                lob.OnDeployOnLand_();
                continue;
            }
            BaseSave match = listUnmatched.Find(bs => bs.objID == lob.objID &&
                (SavePropUtil.Ins.GetPosition(bs) - lob.transform.position).sqrMagnitude < 0.01f);
            if (match == null)
            {
                // Harvested or removed since the map was saved.
                Destroy(lob.gameObject);
                continue;
            }
            listUnmatched.Remove(match);
            lob.OnLoad(match);
            dicGOSave.Add(lob.gameObject, match);
            lob.OnDeployOnLand_();
        }
        foreach (BaseSave bs in listUnmatched)
        {
            GameObject go = CreateGO(bs);
            if (go == null)
            {
                continue;
            }
            LandObjCrl lob = go.GetComponent<LandObjCrl>();
            lob.OnLoad(bs);
            lob.OnDeployOnLand_();
        }
        if (isNewMap)
        {
            PlayerSave.Ins.ScheduleSave();
        }
    }

    public BaseSave GetBaseSaveOnLand(GameObject go)
    {
        BaseSave bs;
        if (go != null && dicGOSave.TryGetValue(go, out bs))
        {
            return bs;
        }
        return null;
    }

    public GameObject GetGOOnLand(BaseSave bs)
    {
        foreach (var kv in dicGOSave)
        {
            if (kv.Value == bs)
            {
                return kv.Key;
            }
        }
        return null;
    }

    /// <summary>
    /// Instantiates the object's land prefab where its save says and joins them; null when there is
    /// no prefab for the id.
    /// </summary>
    public GameObject CreateGO(BaseSave bs)
    {
        string path = AutoGenManagers<AutoGenPaths.Mapping>.Ins.GetPrefabResPathFor(bs.objID, ObjPath.Land);
        GameObject prefab = Resources.Load<GameObject>(path);
        if (prefab == null)
        {
            Debug.LogError("No land prefab at " + path);
            return null;
        }
        GameObject go = Instantiate(prefab);
        go.transform.position = SavePropUtil.Ins.GetPosition(bs);
        go.transform.rotation = Quaternion.Euler(SavePropUtil.Ins.GetRotation(bs));
        go.transform.localScale = SavePropUtil.Ins.GetScale(bs);
        LandObjCrl lob = go.GetComponent<LandObjCrl>();
        if (lob == null)
        {
            lob = go.AddComponent<LandObjCrl>();
        }
        lob.objID = bs.objID;
        dicGOSave[go] = bs;
        return go;
    }

    public void RemoveGOFromList(GameObject go)
    {
        dicGOSave.Remove(go);
    }

    /// <summary>
    /// The object now stands on the land: its save records where, and the object is deployed.
    /// </summary>
    public void NotifyLandObjCrl(GameObject go, BaseSave bs)
    {
        SavePropUtil.Ins.SetPosition(bs, go.transform.position);
        SavePropUtil.Ins.SetRotation(bs, go.transform.rotation.eulerAngles);
        bs.Set(SaveProp.Scale.ToString(), go.transform.localScale);
        dicGOSave[go] = bs;
        LandObjCrl lob = go.GetComponent<LandObjCrl>();
        if (lob != null)
        {
            lob.OnCreated(bs);
            lob.OnDeployOnLand_();
        }
        PlayerSave.Ins.ScheduleSave();
    }
}
