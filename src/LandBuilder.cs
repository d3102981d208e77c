/*
 * Runs the land's build mode: OnPressBuild moves the top view camera over the character (keeping
 * its height), hides the character and makes a preview through OnChangeBuild. Top-view taps either
 * move that preview or, with none, select a placed structure. previewGO and previewBS are the
 * state every step shares. OnTapConfirm hands both to the map and LandView and then forgets them,
 * so a later ClearPreview cannot destroy what was built. End drops any preview and selection and
 * turns the camera off.
 */
using UnityEngine;
using ZMCConst;

/// <summary>
/// Build mode on the land, seen from the top view camera: a preview of the chosen structure is
/// placed (tap), rotated, flipped, then confirmed (materials charged unless the cost cheat is on,
/// save added to the map) or deleted; a tap on a placed structure selects it for deletion.
/// </summary>
public class LandBuilder : MonoBehaviour
{
    public static LandBuilder Ins;
    public GameObject topViewCam;
    public float previewDistance = 3f;
    /// <summary>
    /// Tap rays are built from this value in ScreenPointToRay, not read from a camera component.
    /// </summary>
    public float topViewFov = 60f;

    ObjID buildingID = ObjID.None;
    BuildVarID buildVarID = BuildVarID.Original;
    GameObject previewGO;
    BaseSave previewBS;
    GameObject editingGO;

    void Awake()
    {
        Ins = this;
    }

    void Start()
    {
        // Removed again in OnDestroy so the event manager stops calling a destroyed builder.
        EventManager.registerIfNotRegister(GameEvent.Input_TopViewTap.ToString(), OnTopViewTap);
    }

    void OnDestroy()
    {
        EventManager.removeListener(GameEvent.Input_TopViewTap.ToString(), OnTopViewTap);
    }

    public void OnPressBuild(ObjID objID)
    {
        topViewCam.SetActive(true);
        Vector3 charPos = LandCrl.Ins.mainCharTF.position;
        topViewCam.transform.position = new Vector3(charPos.x, topViewCam.transform.position.y, charPos.z);
        OnChangeBuild(objID);
        LandCrl.Ins.mainCharTF.gameObject.SetActive(false);
    }

    public void OnChangeBuild(ObjID objID)
    {
        ClearPreview();
        editingGO = null;
        buildingID = objID;
        buildVarID = BuildVarID.Original;
        // This save is the one later added to the map on confirm, so variant changes made on it
        // are kept.
        previewBS = GameUtil.Ins.CreateEmptyBS(objID);
        previewGO = LandView.Ins.CreateGO(previewBS);
        if (previewGO != null)
        {
            Transform charTF = LandCrl.Ins.mainCharTF;
            previewGO.transform.position = charTF.position + charTF.forward * previewDistance;
        }
        Crl<BuildView>.Ins.SetInspectorPanelInBuildMode(buildVarID);
    }

    public void OnSelectBuilVar(ObjID objID, BuildVarID varID)
    {
        // A variant of another id, or one picked after the preview was confirmed or deleted,
        // starts a fresh preview first, so previewBS is never null below.
        if (objID != buildingID || previewGO == null)
        {
            OnChangeBuild(objID);
        }
        buildVarID = varID;
        SavePropUtil.Ins.SetVarID(previewBS, varID);
        Crl<BuildView>.Ins.SetInspectorPanelInBuildMode(varID);
    }

    public void OnTapRotate()
    {
        if (previewGO != null)
        {
            // Multiplying on the right turns about the preview's own up axis; four taps bring it
            // back.
            previewGO.transform.rotation = previewGO.transform.rotation * Quaternion.Euler(0, 90, 0);
        }
    }

    public void OnTapFlip()
    {
        if (previewGO != null)
        {
            Vector3 scale = previewGO.transform.localScale;
            // Mirrors along local x; a second flip restores it.
            scale.x = -scale.x;
            previewGO.transform.localScale = scale;
        }
    }

    public void OnTapConfirm()
    {
        if (previewGO == null)
        {
            return;
        }
        ObjTag limitTag;
        int limit = GameUtil.Ins.GetBuildLimit(buildingID, out limitTag);
        // With limit 2 and two tagged objects on the map, 2 >= 2 stops the build before anything
        // is charged.
        if (limit != -1 && CountOnLand(limitTag) >= limit)
        {
            Crl<Notice>.Ins.ShowNotice(Language.Ins.GetFormat("Limit : {0}", limit + string.Empty), false);
            return;
        }
        if (!Cheater.isCheatCostOn)
        {
            // Sufficiency is checked before Minus, so a shortage charges nothing.
            ResourcePack[] buildMats = Config.Get<DetailInfoCfg>(buildingID).listBuildMaterials.ToArray();
            if (!InventoryCrl.Ins.IsSufficient(buildMats))
            {
                Crl<Notice>.Ins.ShowNotice(Language.Ins.Get(Const.CSTR_INSUF_RESOURCES), false);
                return;
            }
            InventoryCrl.Ins.Minus(buildMats);
            // listSlotEffected holds the slots Minus changed; each is redrawn.
            foreach (SlotSave slot in InventoryCrl.Ins.listSlotEffected)
            {
                Evt.Ins.Fire(GameEvent.OnUpdateSlotSave.ToString(), slot);
            }
        }
        // The save goes to the map before the object is handed to LandView; the references are
        // then dropped so the object stays on the land.
        LandCrl.Ins.GetCurrentMapSave().AddSave(previewBS);
        LandView.Ins.NotifyLandObjCrl(previewGO, previewBS);
        previewGO = null;
        previewBS = null;
        Crl<BuildView>.Ins.ShowBuildPanel(false);
    }

    /// <summary>
    /// How many objects on the current map carry the tag.
    /// </summary>
    int CountOnLand(ObjTag tag)
    {
        // The unconfirmed preview is not in this list, so it is never counted.
        return LandCrl.Ins.GetCurrentMapSave().listBaseSave.FindAll(bs =>
        {
            TagCfg tagCfg = GameUtil.Ins.GetCfg<TagCfg>(bs);
            return tagCfg != null && tagCfg.IsTag(tag);
        }).Count;
    }

    /// <summary>
    /// Drops the preview, or removes the selected structure from the land and the map.
    /// </summary>
    public void OnTapDelete()
    {
        if (previewGO != null)
        {
            ClearPreview();
        }
        else if (editingGO != null)
        {
            // LandCrl.Delete only drops the save and the list entry, so the GameObject is
            // destroyed here.
            LandCrl.Ins.Delete(LandView.Ins.GetBaseSaveOnLand(editingGO));
            Destroy(editingGO);
            editingGO = null;
        }
        // The panel closes even when there was nothing to delete.
        Crl<BuildView>.Ins.ShowBuildPanel(false);
    }

    public void End()
    {
        ClearPreview();
        editingGO = null;
        buildingID = ObjID.None;
        topViewCam.SetActive(false);
        Crl<BuildView>.Ins.Hide();
    }

    void ClearPreview()
    {
        if (previewGO != null)
        {
            LandView.Ins.RemoveGOFromList(previewGO);
            Destroy(previewGO);
        }
        previewGO = null;
        previewBS = null;
    }

    void OnTopViewTap(object obj)
    {
        // Taps count only while the top view camera is on, that is, in build mode.
        if (!topViewCam.activeInHierarchy)
        {
            return;
        }
        Ray ray = ScreenPointToRay((Vector2)obj);
        RaycastHit hit;
        if (!Physics.Raycast(ray, out hit, 1000f))
        {
            return;
        }
        if (previewGO != null)
        {
            // A tap on the preview itself does not move it onto its own surface.
            if (!Utils.IsParent(hit.collider.transform, previewGO.transform))
            {
                previewGO.transform.position = hit.point;
            }
            return;
        }
        Transform masterTF = GameUtil.Ins.GetMasterTF(hit.collider.transform);
        // A hit on a child collider is resolved to the object registered on the land.
        GameObject tapped = masterTF != null ? masterTF.gameObject : hit.collider.gameObject;
        BaseSave bs = LandView.Ins.GetBaseSaveOnLand(tapped);
        BluePrintCfg bpCfg = bs == null ? null : GameUtil.Ins.GetCfg<BluePrintCfg>(bs);
        // Only structures can be selected; trees, rocks and other objects are ignored.
        if (bpCfg != null && bpCfg.category == BluePrintCategory.Structure)
        {
            editingGO = tapped;
            Crl<BuildView>.Ins.SetBuildPanelInEditMode();
        }
    }

    /// <summary>
    /// The ray through a screen point of the top view camera (perspective, vertical field of view
    /// topViewFov).
    /// </summary>
    Ray ScreenPointToRay(Vector2 screenPos)
    {
        Transform camTF = topViewCam.transform;
        // With topViewFov 60, tan 30° ≈ 0.577; a tap at the screen centre gives x = y = 0,
        // straight along forward, while the right edge gives x ≈ 0.577 times the aspect ratio.
        float tanHalfFov = (float)System.Math.Tan(topViewFov * 0.5f * Mathf.Deg2Rad);
        float x = (2f * screenPos.x / Screen.width - 1f) * tanHalfFov * Screen.width / Screen.height;
        float y = (2f * screenPos.y / Screen.height - 1f) * tanHalfFov;
        return new Ray(camTF.position, camTF.forward + camTF.right * x + camTF.up * y);
    }
}
