/*
 * A two-tab build menu: one tab lists structures with their material costs, the other lists
 * variations of a structure. The tab methods switch each tab button's "HightLight" child, swap
 * which container is active and point the shared ScrollRect at it. The Add methods instantiate a
 * BuildVarItem prefab into the matching container and track it in a list so the Clear methods can
 * destroy it. Clicking an item reports to the BuildView controller and highlights only that item
 * within its own list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuildPanel : MonoBehaviour {
    List<BuildVarItem> listBuildVarItems = new List<BuildVarItem> ();
    List<BuildVarItem> listStructureItems = new List<BuildVarItem> ();
    public Button btnVariation;
    public Button btnBuiding;
    public Transform structureContainer;
    public Transform buildVarContainer;
    public ScrollRect scrollRect;

    /// <summary>
    /// Pointing scrollRect.content at the shown container makes scrolling move the visible list.
    /// The tab buttons also run this method through SetVariationTabAct.
    /// </summary>
    public void ShowTabVariation () {
        GetHightLight (btnVariation.transform).gameObject.SetActive (true);
        GetHightLight (btnBuiding.transform).gameObject.SetActive (false);
        buildVarContainer.gameObject.SetActive (true);
        structureContainer.gameObject.SetActive (false);
        scrollRect.content = buildVarContainer.GetComponent<RectTransform> ();
    }
    public void ShowTabBuilding () {
        GetHightLight (btnVariation.transform).gameObject.SetActive (false);
        GetHightLight (btnBuiding.transform).gameObject.SetActive (true);
        buildVarContainer.gameObject.SetActive (false);
        structureContainer.gameObject.SetActive (true);
        scrollRect.content = structureContainer.GetComponent<RectTransform> ();
    }
    Transform GetHightLight (Transform TF) {
        return Utils.FindDeepChild (TF, "HightLight");
    }
    /// <summary>
    /// Each call adds another listener instead of replacing one, so two calls run both actions on a
    /// click. act is called without a check after the tab switches, so it must be non-null.
    /// </summary>
    public void SetVariationTabAct (System.Action act) {
        btnVariation.onClick.AddListener (delegate {
            ShowTabVariation ();
            act ();
        });
    }
    public void SetBuildTabAct (System.Action act) {
        btnBuiding.onClick.AddListener (delegate {
            ShowTabBuilding ();
            act ();
        });
    }
    public void Clear () {
        ClearBuildItems ();
        ClearVariationItems ();
    }
    public void ClearVariationItems () {
        // Unity's Destroy takes effect after the current frame, so the container's childCount
        // still includes these items until then.
        foreach (BuildVarItem item in listBuildVarItems) {
            Destroy (item.gameObject);
        }
        listBuildVarItems.Clear ();
    }
    public void ClearBuildItems () {
        foreach (BuildVarItem item in listStructureItems) {
            Destroy (item.gameObject);
        }
        listStructureItems.Clear ();
    }
    public void AddStructureItem (ZMCConst.ObjID structID, List<ResourcePack> listBuildMaterials, bool defaultHL = false) {
        // Each entry gets its own prefab instance. Its costs get one PriceItem per ResourcePack,
        // and a cost shows red when InventoryCrl reports the stock insufficient.
        BuildVarItem structureItem = (Instantiate (ResLoader.Ins.Load<Object> ("UI/BuildVarItem", true, string.Empty)) as GameObject).GetComponent<BuildVarItem> ();
        Utils.SetParent (structureItem.transform, structureContainer);
        listStructureItems.Add (structureItem);
        structureItem.SetIconSprite (Mapping.Ins.GetSmallSizeSpriteFrom (structID, ZMCConst.BuildVarID.None));
        structureItem.SetItemName (Mapping.Ins.GetNameOfObjID (structID, ZMCConst.BuildVarID.None));
        foreach (ResourcePack resPack in listBuildMaterials) {
            structureItem.AddPrice (resPack.objID, resPack.amount, InventoryCrl.Ins.IsSufficient (resPack));
        }
        // Because of deferred Destroy, an item added in the same frame as a Clear sees a
        // childCount above 1 even if it is the first new entry.
        if (structureContainer.childCount == 1) {
            structureItem.SetHightLight (true);
        } else {
            structureItem.SetHightLight (false);
        }
        // The closure captures structID and this item. A click reports the structure to BuildView,
        // then clears every structure highlight before lighting this one; variation items are left
        // alone.
        structureItem.SetAction (() => {
            Crl<BuildView>.Ins.OnPressStructure (structID);
            SetHightLight (listStructureItems, structureItem);
        });
        // This last call decides the starting highlight. With the default false, the item starts
        // unlit even when it is the container's first child.
        structureItem.SetHightLight (defaultHL);
    }

    internal void AddBuildVarItem (ZMCConst.ObjID structID, ZMCConst.BuildVarID varID, bool defaultHL = false) {
        BuildVarItem variItem = (Instantiate (ResLoader.Ins.Load<Object> ("UI/BuildVarItem", true, string.Empty)) as GameObject).GetComponent<BuildVarItem> ();
        Utils.SetParent (variItem.transform, buildVarContainer);
        listBuildVarItems.Add (variItem);
        variItem.SetIconSprite (Mapping.Ins.GetSmallSizeSpriteFrom (structID, varID));
        variItem.SetItemName (Mapping.Ins.GetNameOfObjID (structID, varID));
        if (buildVarContainer.childCount == 1) {
            variItem.SetHightLight (true);
        } else {
            variItem.SetHightLight (false);
        }
        variItem.SetAction (() => {
            // The closure captures both the structure and variation IDs, so BuildView learns which
            // variation of which structure was pressed.
            Crl<BuildView>.Ins.OnPressBuildVar (structID, varID);
            SetHightLight (listBuildVarItems, variItem);
        });
        variItem.SetHightLight (defaultHL);
    }
    /// <summary>
    /// Turns every item in the list off, then the chosen one on, so only that item stays lit in
    /// this list.
    /// </summary>
    void SetHightLight (List<BuildVarItem> list, BuildVarItem itemToHighLight) {
        foreach (BuildVarItem item in list) {
            item.SetHightLight (false);
        }
        itemToHighLight.SetHightLight (true);
    }
}
