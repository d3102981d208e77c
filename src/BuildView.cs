/*
 * Drives the build-mode screen: it forwards drag input to WorldDrag and taps to the
 * Input_TopViewTap event, and routes inspector buttons to LandBuilder. Show slides the build panel
 * up and lists the structure blueprints the player owns, highlighting the one passed in.
 * OnPressStructure switches LandBuilder to a structure and lists its variations, with Original
 * first. Closing snaps the panel back to its saved base position, clears it and fires the
 * close-build-mode event. The inspector methods choose which actions appear when placing versus
 * editing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;
using System;
using System.Linq;

public class BuildView : Crl<BuildView>
{
    public HoldDownableButton inputDrag;
    public MButton btnClose;
    public WorldDrag worldDrag;
    public BuildInspectorPanel buildInspectorPanel;
    public BuildPanel buildPanel;
    /// <summary>
    /// Vector2.zero means the base position is not yet captured; the first MoveBuildPanelUp records
    /// it. If the real base is zero it is simply captured again each time, with the same result.
    /// </summary>
    Vector2 buildPanelBasePos = Vector2.zero;
    void Start()
    {
        inputDrag.AddDragAction((PointerEventData obj) =>
        {
            worldDrag.OnDrag(obj);
        });

        // The tap position is passed as the event payload.
        this.inputDrag.SetTapAction((Vector2 pos) =>
        {
            EventManager.fire(ZMCConst.GameEvent.Input_TopViewTap.ToString(), pos, false);
        });

        // The panel is reset to its base position and emptied before the close event fires.
        this.btnClose.SetAction((object w) =>
        {
            MoveBuildPanelDown();
            buildPanel.Clear();
            Evt.Ins.Fire(ZMCConst.GameEvent.Input_CloseBuilMode.ToString(), null);
        });

        this.buildInspectorPanel.SetRotateAction(() =>
        {
            LandBuilder.Ins.OnTapRotate();
        });

        this.buildInspectorPanel.SetConfirmAction(() =>
        {
            LandBuilder.Ins.OnTapConfirm();
        });

        this.buildInspectorPanel.SetDeleteAction(() =>
        {
            LandBuilder.Ins.OnTapDelete();
        });

        this.buildInspectorPanel.SetFlipAction(() =>
        {
            LandBuilder.Ins.OnTapFlip();
        });

        this.buildPanel.SetBuildTabAct(() =>
        {
            this.buildPanel.ShowTabBuilding();
        });

        this.buildPanel.SetVariationTabAct(() =>
        {
            this.buildPanel.ShowTabVariation();
        });
    }

    internal void OnPressStructure(ZMCConst.ObjID structID)
    {
        LandBuilder.Ins.OnChangeBuild(structID);
        this.buildPanel.ClearVariationItems();
        var buildVar = GameUtil.Ins.GetCfg<BuildVariationCfg>(structID);
        // The variation tab only appears when the structure has at least one variation. The config
        // list is copied before Original is inserted at index 0, so config data stays unchanged.
        // Example: variations [A, B] become Original, A, B, with Original highlighted.
        if (buildVar != null && buildVar.listBuildVarID.Count > 0)
        {
            var listVar = new List<ZMCConst.BuildVarID>(buildVar.listBuildVarID);
            listVar.Insert(0, ZMCConst.BuildVarID.Original);

            var first = true;
            foreach (ZMCConst.BuildVarID varID in listVar)
            {
                this.buildPanel.AddBuildVarItem(structID, varID, first);
                first = false;
            }
            this.buildPanel.ShowTabVariation();
        }
    }

    public void Show(ZMCConst.ObjID objID)
    {
        gameObject.SetActive(true);

        MoveBuildPanelUp();

        // Only Structure blueprints the player has learned are listed, in the order the config
        // dictionary enumerates them.
        List<ZMCConst.ObjID> arrOwnedBluePrint = PlayerSave.Ins.GetListBluePrints();
        var bpCfgs = Config.GetListConfig<BluePrintCfg>();
        List<ZMCConst.ObjID> listStructure = new List<ZMCConst.ObjID>();
        //Get all structure in Blueprint list
        foreach (var kv in bpCfgs)
        {
            if (kv.Value.category == ZMCConst.BluePrintCategory.Structure)
            {
                if (arrOwnedBluePrint.Contains(kv.Key))
                {
                    listStructure.Add(kv.Key);
                }
            }
        }

        foreach (var structID in listStructure)
        {
            var detail = Config.Get<DetailInfoCfg>(structID);
            var highlight = false;
            // Highlights the entry matching the id Show was called with, if that structure is
            // owned.
            if (structID == objID)
            {
                highlight = true;
            }
            this.buildPanel.AddStructureItem(structID, detail.listBuildMaterials, highlight);
        }
        this.buildPanel.ShowTabBuilding();
    }

    void MoveBuildPanelUp()
    {
        var rectTF = buildPanel.GetComponent<RectTransform>();
        if (buildPanelBasePos == Vector2.zero)
        {
            buildPanelBasePos = rectTF.anchoredPosition;
        }
        // Animates an upward offset from 0 to the panel's own height over 1 s with an ease-out
        // curve. Each call starts from the base position, so repeated Shows replay the whole
        // slide.
        LeanTween.value(0, rectTF.sizeDelta.y, 1).setEaseOutExpo().setOnUpdate((float val) =>
        {
            rectTF.anchoredPosition = buildPanelBasePos + new Vector2(0, val);
        });
    }

    void MoveBuildPanelDown()
    {
        var rectTF = buildPanel.GetComponent<RectTransform>();
        // Snaps back to the captured base without animating.
        rectTF.anchoredPosition = buildPanelBasePos;
    }

    public void OnPressBuildVar(ZMCConst.ObjID objID, ZMCConst.BuildVarID buildVarID)
    {
        LandBuilder.Ins.OnSelectBuilVar(objID, buildVarID);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    internal void ShowBuildPanel(bool show)
    {
        this.buildInspectorPanel.gameObject.SetActive(show);
    }

    internal void SetInspectorPanelInBuildMode(ZMCConst.BuildVarID varID)
    {
        this.ShowBuildPanel(true);
        // Flip is offered only for non-Original variations; Original gets rotate, confirm and
        // delete.
        if (varID != ZMCConst.BuildVarID.Original)
        {
            this.buildInspectorPanel.SetShowFunction(new string[] { "flip", "rotate", "confirm", "delete" });
        }
        else
        {
            this.buildInspectorPanel.SetShowFunction(new string[] { "rotate", "confirm", "delete" });
        }
    }

    internal void SetBuildPanelInEditMode()
    {
        this.ShowBuildPanel(true);
        // Editing an already placed structure offers deletion only.
        this.buildInspectorPanel.SetShowFunction(new string[] { "delete" });
    }
}
