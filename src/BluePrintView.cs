/*
 * Shows the player's blueprint catalogue as a scrollable list split into Item and Structure tabs,
 * with a detail panel for the selected entry that offers learn, craft or build depending on saved
 * progress. OnEnable rebuilds the list from the BluePrintCfg configs, then on a later frame clicks
 * the Item tab, which hides the other category and clicks the first entry so OnTouchBluePrint
 * fills the panel. Learning spends skill points and adds them to a spent counter, which the reset
 * dialog refunds for a coin fee. Crafting consumes materials after a half-second slider animation
 * and adds one item to the inventory. The selected blueprint id and active category live in fields
 * and are reused when the skill-point or blueprint-list events arrive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;
using System;

public class BluePrintView : Crl<BluePrintView>
{
    public Transform bluePrintContainer;
    public MButton btnItem, btnStructure;
    public MButton btnLearn, btnCraft, btnBuild, btnClose, btnReset;
    public Image panelThumpIcon;
    public Text panelItemName;
    public Text panelItemDesc;
    public Text remainSkillPoints;
    public Text resetCost;
    public Text txtLimit;
    public Text txtLvlReq;
    public Transform panelRequirementContainer;
    public ScrollRect scrollRect;
    public Color highlightColor, normalColor;
    /// <summary>
    /// Maps each category to the list items created for it, in ascending unlock-level order.
    /// UpdateBluePrintList rebuilds it wholesale, and each item's click closure holds on to its
    /// category's list.
    /// </summary>
    Dictionary<ZMCConst.BluePrintCategory, List<BluePrintItem>> dicBluePrintTabs = new Dictionary<ZMCConst.BluePrintCategory, List<BluePrintItem>>();

    /// <summary>
    /// Blueprint currently shown in the detail panel. The craft, build and learn buttons all act on
    /// this id.
    /// </summary>
    ZMCConst.ObjID curSelectedBPID;
    /// <summary>
    /// Decides which tab's items are visible, and whether an owned blueprint offers craft (Item) or
    /// build (Structure).
    /// </summary>
    ZMCConst.BluePrintCategory activeCategory;

    /// <summary>
    /// The argument is ignored; the signature matches the event callback registered in Start.
    /// </summary>
    void UpdateSkillPoint(object wasted)
    {
        remainSkillPoints.text = Language.Ins.GetFormat("Points : {0}", PlayerSave.Ins.GetSkillPoint() + string.Empty);
    }

    void OnEnable()
    {
        UpdateSkillPoint(null);
        // Reads the same config value that the reset dialog later charges, so the label matches
        // the actual fee.
        resetCost.text = Config.coinToResetSkill.Get<int>() + string.Empty;

        // The Structure tab is only reachable in the player-home scene; elsewhere only Item
        // blueprints can be browsed.
        btnStructure.gameObject.SetActive(false);
        if(SceneManager.GetActiveScene().name == ZMCConst.Const.SCENENAME_PLAYERHOME)
        {
            btnStructure.gameObject.SetActive(true);
        }

        UpdateBluePrintList();
        // On first activation Unity runs OnEnable before Start, so the click is deferred a frame
        // until btnItem's action from Start is in place.
        Invoker.invokeLaterFrame(() =>
        {
            btnItem.AutoClick();
        });
    }

    void UpdateBluePrintList()
    {
        // The scroll position is saved here and restored at the end, so a rebuild does not jump
        // the list back to the top.
        float pos = scrollRect.verticalNormalizedPosition;
        foreach (var kv in this.dicBluePrintTabs)
        {
            foreach (var item in kv.Value)
            {
                // Unity's Destroy takes effect at the end of the frame, so the old items stay in
                // the container until then.
                UnityEngine.GameObject.Destroy(item.gameObject);
            }
        }
        this.dicBluePrintTabs.Clear();

        Dictionary<ZMCConst.ObjID, BluePrintCfg> listBluePrintCfg = Config.GetListConfig<BluePrintCfg>();

        List<BP> listAllBP = new List<BP>();

        foreach (var kv in listBluePrintCfg)
        {
            listAllBP.Add(new BP(kv.Key, kv.Value));
        }

        // Sorts ascending by unlock level, so each tab lists the earliest unlocks first. List.Sort
        // is not stable, so blueprints with equal levels may appear in any order.
        listAllBP.Sort(delegate (BP x, BP y)
        {
            return x.bpCfg.GetLvReqToUnlock().CompareTo(y.bpCfg.GetLvReqToUnlock());
        });

        // The level is read once per rebuild, so lock states only change after the next rebuild.
        var playerLevel = PlayerSave.Ins.GetMainPlayerSurvialStat().GetLevel();

        foreach (var bp in listAllBP)
        {
            var bpCfg = bp.bpCfg;
            var objID = bp.objID;
            if (!dicBluePrintTabs.ContainsKey(bpCfg.category))
            {
                dicBluePrintTabs.Add(bpCfg.category, new List<BluePrintItem>());
            }
            var listContain = dicBluePrintTabs[bpCfg.category];

            // Each entry is a fresh instance of the "UI/BluePrintItem" prefab, parented under the
            // shared container.
            var bpItem = (UnityEngine.Object.Instantiate(ResLoader.Ins.Load<UnityEngine.Object>("UI/BluePrintItem", true, string.Empty)) as GameObject).GetComponent<BluePrintItem>();
            Utils.SetParent(bpItem.transform, bluePrintContainer);
            listContain.Add(bpItem);

            var detailInfoCfg = GameUtil.Ins.GetCfg<DetailInfoCfg>(objID);
            bpItem.SetIcon(AutoGenManagers<Mapping>.Ins.GetSmallSizeSpriteFrom(objID, ZMCConst.BuildVarID.None));
            bpItem.SetName(Language.Ins.Get(detailInfoCfg.name));
            // A click deselects every other item in the same category's list only, then fills the
            // detail panel. Locked items still get this action, and OnTouchBluePrint then shows
            // their level requirement.
            bpItem.SetAction(() =>
            {
                foreach (var item in listContain)
                {
                    if (item == bpItem)
                        item.SetSelected(true);
                    else
                        item.SetSelected(false);
                }
                OnTouchBluePrint(objID);
            });


            // Unlocked when the required level is at or below the player's level. For example, a
            // level 5 player sees a level 5 blueprint unlocked and a level 6 one locked.
            if (bpCfg.GetLvReqToUnlock() <= playerLevel)
            {
                bpItem.SetIsLock(false);
            }
            else
            {
                bpItem.SetIsLock(true);
            }
        }

        scrollRect.verticalNormalizedPosition = pos;
    }

    void Start()
    {
        // The skill-point event only refreshes the points label. The list event rebuilds
        // everything through OnUpdateListBluePrint.
        Evt.Ins.AutoRegister(ZMCConst.GameEvent.OnUpdateSkillPoint.ToString(), UpdateSkillPoint, this.gameObject);
        Evt.Ins.AutoRegister(ZMCConst.GameEvent.OnUpdateListBluePrint.ToString(), OnUpdateListBluePrint, this.gameObject);

        // activeCategory must be set before AutoSelectFirstBluePrint, because that method indexes
        // the dictionary by it.
        btnItem.SetAction((object item) =>
        {
            this.activeCategory = ZMCConst.BluePrintCategory.Item;
            this.HideAllButActiveBluePrint(this.activeCategory);
            this.AutoSelectFirstBluePrint();

            btnItem.GetComponent<Image>().color = highlightColor;
            btnStructure.GetComponent<Image>().color = normalColor;
        });

        btnStructure.SetAction((object item) =>
        {
            this.activeCategory = ZMCConst.BluePrintCategory.Structure;
            this.HideAllButActiveBluePrint(ZMCConst.BluePrintCategory.Structure);
            this.AutoSelectFirstBluePrint();

            btnItem.GetComponent<Image>().color = normalColor;
            btnStructure.GetComponent<Image>().color = highlightColor;
        });

        btnBuild.SetAction((object w) =>
        {
            // The reply to AskForBaseBeingAtk is cast to bool; when it is true, building is
            // refused with a notice.
            bool baseBeingAtk = (bool)Req.Ins.GetDefaut(ZMCConst.GameEvent.AskForBaseBeingAtk.ToString(), null, false);

            if (baseBeingAtk)
            {
                Crl<Notice>.Ins.ShowNotice("You can not build when base is being attacked", false);
            }
            else
            {
                GlobalController.Ins.OnPressBuild(this.curSelectedBPID);
            }
        });

        btnCraft.SetAction((object w) =>
        {
            DetailInfoCfg detail = Config.Get<DetailInfoCfg>(curSelectedBPID);
            ResourcePack[] listBuildMaterials = detail.listBuildMaterials.ToArray();

            // The free-slot check comes first, so a full inventory is reported even when materials
            // are also short.
            SlotSave soltItem = InventoryCrl.Ins.GetEmptyInventorySlot();
            if (soltItem != null)
            {
                // With Cheater.isCheatCostOn set, the material check passes and the later
                // deduction is skipped.
                if (InventoryCrl.Ins.IsSufficient(listBuildMaterials) || Cheater.isCheatCostOn)
                {
                    // Disabled for the length of the slider animation to block repeated presses;
                    // the completion callback re-enables it.
                    btnCraft.button.interactable = false;

                    // The id is copied so the item created after the 0.5 s animation is the one
                    // selected when the button was pressed. The panel refresh below uses whatever
                    // is selected at completion.
                    ZMCConst.ObjID craftObjID = curSelectedBPID;
                    ShowSliderMove(btnCraft.transform, () =>
                    {
                        btnCraft.button.interactable = true;

                        if (!Cheater.isCheatCostOn)
                        {
                            // Materials are only deducted when the animation completes.
                            InventoryCrl.Ins.Minus(listBuildMaterials);
                        }

                        var baseSave = GameUtil.Ins.CreateEmptyBS(craftObjID);
                        InventoryCrl.Ins.AddToInventory(baseSave, 1);
                        PlayerSave.Ins.ScheduleSave();

                        // Re-renders the panel so the requirement counts reflect the materials
                        // just spent.
                        this.OnTouchBluePrint(curSelectedBPID);

                        Crl<Notice>.Ins.ShowNotice(Language.Ins.GetFormat("Craft {0} successfull.", detail.name), true);
                    });
                }
                else
                {
                    Crl<Notice>.Ins.ShowNotice(Language.Ins.Get(ZMCConst.Const.CSTR_INSUF_RESOURCES), false);
                }
            }
            else
            {
                Crl<Notice>.Ins.ShowNotice("Inventoy is full", false);
            }

        });

        btnLearn.SetAction((object w) =>
        {
            this.OnTouchLearn(curSelectedBPID);
        });

        btnClose.SetAction((object w) =>
        {
            EventManager.fire(ZMCConst.GameEvent.Input_CloseBluePrintView.ToString(), null, false);
        });

        btnReset.SetAction((object w) =>
        {
            OnPressReset();
        });

        var spSpent = PlayerSave.Ins.GetSPSpent().Get<int>();
        // Reset is only offered once points have been spent; OnTouchLearn enables it again.
        btnReset.button.interactable = spSpent > 0 ? true : false;
    }

    /// <summary>
    /// New items are all active, so visibility is re-applied for the current tab. The panel is then
    /// refreshed for the previous selection, though no rebuilt item is marked selected.
    /// </summary>
    private void OnUpdateListBluePrint(object obj)
    {
        this.UpdateBluePrintList();
        this.HideAllButActiveBluePrint(this.activeCategory);
        this.OnTouchBluePrint(this.curSelectedBPID);
    }

    /// <summary>
    /// Opens a confirm dialog. "Yes" charges the reset fee, refunds all spent points and forgets
    /// every blueprint that cost points.
    /// </summary>
    private void OnPressReset()
    {
        var listLearned = PlayerSave.Ins.GetListBluePrints();

        var dialog = DialogController.Ins.CreateConfirm();
        DialogController.Ins.Show(dialog.transform);
        dialog.SetText(Language.Ins.Get("Are you sure to want to reset all learned blueprint and get all points back ?"));
        dialog.AddNoAction(() =>
        {
            DialogController.Ins.Hide(dialog.transform);
        }, false);

        dialog.AddYesAction(() =>
        {
            // The cost is read again at confirm time rather than when the dialog opened.
            int cost = Config.coinToResetSkill.Get<int>();
            if (PlayerSave.Ins.IsSufficentCoin(cost))
            {
                PlayerSave.Ins.MinusCoin(cost);

                // Refund example: with 3 points left and 7 spent, the player ends with 10 points
                // and the spent counter drops to 0.
                int curPoint = PlayerSave.Ins.GetSkillPoint();
                curPoint += PlayerSave.Ins.GetSPSpent().Get<int>();
                PlayerSave.Ins.GetSPSpent().Set(0);
                btnReset.button.interactable = false;
                PlayerSave.Ins.SetSkillPoint(curPoint);

                var bpStored = PlayerSave.Ins.GetListBluePrints();
                List<ZMCConst.ObjID> listBPToRemove = new List<ZMCConst.ObjID>();

                // Only blueprints with a skill-point cost above 0 are forgotten; free blueprints
                // stay learned.
                foreach (var id in bpStored)
                {
                    BluePrintCfg bpCfg = GameUtil.Ins.GetCfg<BluePrintCfg>(id);
                    if (bpCfg.GetSPRequired() > 0)
                    {
                        listBPToRemove.Add(id);
                    }
                }

                // The ids are collected first and removed afterwards, because removing from a List
                // inside its foreach throws InvalidOperationException.
                bpStored.RemoveAll(item => listBPToRemove.Contains(item));

                PlayerSave.Ins.ScheduleSave();
                this.OnTouchBluePrint(curSelectedBPID);
            }
            else
            {
                Crl<Notice>.Ins.ShowNotice(Language.Ins.Get("Insufficient coin"), false);
            }


            // The dialog closes on both success and insufficient coin.
            DialogController.Ins.Hide(dialog.transform);
        }, false);
    }

    /// <summary>
    /// Does nothing if the blueprint is already learned. Example: with 5 points and a cost of 3,
    /// the player keeps 2 points and the spent counter grows by 3.
    /// </summary>
    private void OnTouchLearn(ZMCConst.ObjID bpID)
    {
        var learnedBluePrints = PlayerSave.Ins.GetListBluePrints();
        var bpCfg = Config.Get<BluePrintCfg>(bpID);

        if (!learnedBluePrints.Contains(bpID))
        {
            int curPoint = PlayerSave.Ins.GetSkillPoint();
            int spCost = bpCfg.GetSPRequired();
            if (curPoint >= spCost)
            {
                curPoint -= spCost;

                ACValue2 sp = PlayerSave.Ins.GetSPSpent();
                // Recording the spend is what lets OnPressReset refund these points later.
                sp.Set(sp.Get<int>() + spCost);

                PlayerSave.Ins.SetSkillPoint(curPoint);
                learnedBluePrints.Add(bpID);
                btnReset.button.interactable = true;
                PlayerSave.Ins.ScheduleSave();
                this.OnTouchBluePrint(bpID);
            }
            else
            {
                Crl<Notice>.Ins.ShowNotice(Language.Ins.Get("Insufficient skill point"), false);
            }
        }
    }

    /// <summary>
    /// Finds the child named "Slider" under btnCraft and animates it from 0 to 1 over 0.5 s. It
    /// then sets the slider back to 0 before calling onComplete.
    /// </summary>
    void ShowSliderMove(Transform btn, System.Action onComplete)
    {
        Slider sliderOfBtn = Utils.FindDeepChild(btnCraft.transform, "Slider").GetComponent<Slider>();
        LeanTween.value(this.btnCraft.gameObject, 0, 1, 0.5f).setOnUpdate((float val) =>
        {
            sliderOfBtn.value = val;
        }).setOnComplete(() =>
        {
            sliderOfBtn.value = 0;
            onComplete();
        });
    }

    /// <summary>
    /// Hides all three action buttons, then shows the one matching "build", "craft" or "learn". Any
    /// other name, such as "none", leaves them all hidden.
    /// </summary>
    void ShowFunctionButton(string funcBtnName)
    {
        btnBuild.gameObject.SetActive(false);
        btnCraft.gameObject.SetActive(false);
        btnLearn.gameObject.SetActive(false);

        if (funcBtnName == "build")
        {
            btnBuild.gameObject.SetActive(true);
        }
        else if (funcBtnName == "craft")
        {
            btnCraft.gameObject.SetActive(true);
        }
        else if (funcBtnName == "learn")
        {
            btnLearn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Activates the items of activeCate and deactivates every other category's items. A category
    /// with no entry in the dictionary has no items to show.
    /// </summary>
    void HideAllButActiveBluePrint(ZMCConst.BluePrintCategory activeCate)
    {
        foreach (var kv in this.dicBluePrintTabs)
        {
            if (kv.Key != activeCate)
            {
                foreach (BluePrintItem item in kv.Value)
                {
                    item.gameObject.SetActive(false);
                }
            }
            else
            {
                foreach (BluePrintItem item in kv.Value)
                {
                    item.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Refreshes the whole detail panel for objID and records it as the current selection. The
    /// action button is chosen in this order: owned, then level reached, then locked.
    /// </summary>
    void OnTouchBluePrint(ZMCConst.ObjID objID)
    {
        this.curSelectedBPID = objID;
        DetailInfoCfg detail = Config.Get<DetailInfoCfg>(objID);

        ZMCConst.ObjTag limitTag;
        int limitBuild = GameUtil.Ins.GetBuildLimit(curSelectedBPID, out limitTag);
        // A limit of -1 means no build limit, so the limit label is left blank.
        if (limitBuild != -1)
        {
            txtLimit.text = Language.Ins.GetFormat("Limit : {0}", limitBuild + string.Empty);
        }
        else
        {
            txtLimit.text = string.Empty;
        }

        panelThumpIcon.sprite = AutoGenManagers<Mapping>.Ins.GetSmallSizeSpriteFrom(objID, ZMCConst.BuildVarID.None);
        panelItemName.text = Language.Ins.Get(detail.name);
        panelItemDesc.text = Language.Ins.Get(detail.GetDesc());

        this.ShowRequirement(detail.listBuildMaterials.ToArray());

        BluePrintCfg bpCfg = GameUtil.Ins.GetCfg<BluePrintCfg>(objID);
        var arrOwnedBluePrint = PlayerSave.Ins.GetListBluePrints();

        // Cleared first so the level text only shows in the locked branch below.
        txtLvlReq.text = string.Empty;
        if (arrOwnedBluePrint.Contains(objID))
        {
            // For an owned blueprint, the button follows the active tab rather than the
            // blueprint's own category.
            if (this.activeCategory == ZMCConst.BluePrintCategory.Item)
            {
                this.ShowFunctionButton("craft");
            }
            else if (this.activeCategory == ZMCConst.BluePrintCategory.Structure)
            {
                this.ShowFunctionButton("build");
            }
        }
        else
        {
            int lvl = PlayerSave.Ins.GetMainPlayerSurvialStat().GetLevel();
            if (bpCfg.GetLvReqToUnlock() <= lvl)
            {
                ShowFunctionButton("learn");
                SetLearnSkillPointNeed(bpCfg.GetSPRequired());
            }
            else
            {
                ShowFunctionButton("none");
                txtLvlReq.text = Language.Ins.GetFormat("LVL {0} REQUIRED", bpCfg.GetLvReqToUnlock() + string.Empty);
            }
        }
    }

    void SetLearnSkillPointNeed(int spNeeded)
    {
        // The point cost is written into the learn button's child text named "Cost".
        Utils.FindDeepChild(btnLearn.transform, "Cost").GetComponent<Text>().text = spNeeded + string.Empty;
    }

    /// <summary>
    /// Replaces the requirement row with one entry per resource pack, showing the required amount
    /// against the inventory count; tapping an entry opens that resource's detail. A null or empty
    /// array leaves the row empty. Because Destroy is deferred, iterating the children while
    /// destroying them is allowed.
    /// </summary>
    void ShowRequirement(ResourcePack[] requirement)
    {
        foreach (Transform item in this.panelRequirementContainer)
        {
            UnityEngine.GameObject.Destroy(item.gameObject);
        }

        if (requirement != null && requirement.Length > 0)
        {
            foreach (var resPack in requirement)
            {
                var ri = (UnityEngine.Object.Instantiate(ResLoader.Ins.Load<UnityEngine.Object>("UI/RequireItem", true, string.Empty)) as GameObject).GetComponent<RequireItem>();

                ri.SetTouchAction(() =>
                {
                    GameUtil.Ins.ShowItemIDetail(resPack.objID);
                });
                Utils.SetParent(ri.transform, this.panelRequirementContainer);
                ri.SetIcon(AutoGenManagers<Mapping>.Ins.GetSmallSizeSpriteFrom(resPack.objID, ZMCConst.BuildVarID.None));

                var objIDCount = InventoryCrl.Ins.GetCountFor(resPack.objID);

                ri.SetRequire(resPack.amount, objIDCount);
            }
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    void AutoSelectFirstBluePrint()
    {
        // Goes through the same Button onClick path as a player tap. This needs the category key
        // present and at least one item; otherwise the dictionary lookup or the [0] index throws.
        var listItem = this.dicBluePrintTabs[this.activeCategory];
        listItem[0].GetComponent<Button>().onClick.Invoke();
    }
    /// <summary>
    /// Pairs a blueprint id with its config, so the list can be sorted by config values without
    /// losing the id.
    /// </summary>
    class BP
    {
        public ZMCConst.ObjID objID;
        public BluePrintCfg bpCfg;
        public BP(ZMCConst.ObjID objID, BluePrintCfg bpCfg)
        {
            this.objID = objID;
            this.bpCfg = bpCfg;
        }
    }
}
