/*
 * Drives a three-tab panel of achievements, missions and glossary entries found under the master
 * canvas. Start binds the close button and the tab buttons. OnEnable, once Start has run, clicks
 * the first tab, refreshes the notification badges and rebuilds all three lists. Each list keeps
 * the first child of its "ItemContainer" as a template, destroys the other children and clones the
 * template once per config entry. Claim buttons update the player save, grant rewards, schedule a
 * save, fire an event and rebuild the affected list. Child indices in verticalList and
 * contentContainer must match: 0 achievements, 1 missions, 2 glossary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TagFrenzy;
using UnityEngine;
using UnityEngine.UI;

public class AchievementView : MonoBehaviour
{
    /// <summary>
    /// Cached instance, looked up on the first read of Ins and reused afterwards.
    /// </summary>
    private static AchievementView ins;
    public Transform verticalList;
    public Transform contentContainer;
    public MButton btnClose;
    /// <summary>
    /// Set by Start. OnEnable defers its work until this is true, because Unity calls OnEnable
    /// before Start on the first activation.
    /// </summary>
    private bool isStarted = false;
    private Transform missionTab;
    private Transform achieTab;
    private Transform glossTab;
    private Transform missionContainer;
    private Transform achievementContainer;
    private Transform glossContainer;

    public static AchievementView Ins
    {
        get
        {
            if (ins == null)
            {
                // Takes the first object carrying the MasterCanvas tag and searches its whole
                // hierarchy for a child named "AchievementView".
                GameObject masterCanvas = MultiTag.FindGameObjectsWithTags(Tags.MasterCanvas)[0];
                ins = Utils.FindDeepChild(masterCanvas.transform, "AchievementView").GetComponent<AchievementView>();
            }
            return AchievementView.ins;
        }
    }

    /// <summary>
    /// These lazy lookups read children by index and cache them on first use, so later reordering
    /// of the children is not picked up.
    /// </summary>
    Transform MissionTab
    {
        get
        {
            if (missionTab == null) { missionTab = verticalList.GetChild(1); }
            return missionTab;
        }
    }

    private Transform AchieTab
    {
        get
        {
            if (achieTab == null) { achieTab = verticalList.GetChild(0); }
            return achieTab;
        }
    }
    private Transform GlossTab
    {
        get
        {
            if (glossTab == null) { glossTab = verticalList.GetChild(2); }
            return glossTab;
        }
    }
    Transform MissionContainer
    {
        get
        {
            if (missionContainer == null) { missionContainer = contentContainer.GetChild(1); }
            return missionContainer;
        }
    }
    Transform AchievementContainer
    {
        get
        {
            if (achievementContainer == null) { achievementContainer = contentContainer.GetChild(0); }
            return achievementContainer;
        }
    }
    Transform GlossContainer
    {
        get
        {
            if (glossContainer == null) { glossContainer = contentContainer.GetChild(2); }
            return glossContainer;
        }
    }

    /// <summary>
    /// Calls onFinish after waitTime seconds of scaled game time.
    /// </summary>
    private IEnumerator WaitALittle(float waitTime, Action onFinish)
    {
        yield return new WaitForSeconds(waitTime);
        onFinish();
    }

    private void OnEnable()
    {
        if (!isStarted)
        {
            // Retries every 0.1 s until Start has set isStarted, so the tab actions exist before
            // the first tab is clicked below.
            StartCoroutine(WaitALittle(0.1f, () => OnEnable()));
            return;
        }
        // Invokes the first tab's Button click so the panel always opens on tab 0 with its
        // highlight set.
        Button btn = verticalList.GetChild(0).GetComponent<Button>();
        btn.onClick.Invoke();
        // The reply is passed straight to ShowNotify, so it must be an object[] holding the
        // achievement flag, then the mission flag.
        ShowNotify(Req.Ins.Get(ZMCConst.GameEvent.AskForNotification.ToString()));
        LoadContentForMission();
        LoadContentForAchivement();
        LoadContentForGlossary();
    }

    private void LoadContentForGlossary()
    {
        Transform glossItemContainer = Utils.FindDeepChild(GlossContainer, "ItemContainer");
        // The first child is kept as the template. Unlike the mission list, it is not deactivated
        // here, so its visibility comes from the scene.
        GameObject glossItem = glossItemContainer.GetChild(0).gameObject;
        foreach (Transform child in glossItemContainer)
        {
            if (child.gameObject != glossItem)
            {
                // Destroy takes effect at the end of the frame, so removing children inside this
                // foreach does not disturb the iteration.
                GameObject.Destroy(child.gameObject);
            }
        }
        TutorialCfg tutCfg = GameUtil.Ins.GetCfg<TutorialCfg>(ZMCConst.ObjID.TutorialCfg);
        foreach (Tutorial t in tutCfg.listTut)
        {
            GameObject go = GameObject.Instantiate(glossItem);
            go.SetActive(true);
            Utils.SetParent(go.transform, glossItemContainer);
            Text txtDesc = Utils.FindDeepChild(go.transform, "Desc").GetComponent<Text>();
            txtDesc.text = Language.Ins.Get(t.tutName);
            MButton btnView = Utils.FindDeepChild(go.transform, "btnView").GetComponent<MButton>();
            Tutorial cpyTut = t;
            // Fires the glossary touch event with this entry's tutorial ID.
            btnView.SetAction((w) => Evt.Ins.Fire(ZMCConst.GameEvent.Input_OnTouchGlossary.ToString(), cpyTut.tutID));
        }
    }

    void Start()
    {
        // A second call does nothing, so the buttons are bound only once.
        if (isStarted) return;
        isStarted = true;
        btnClose.SetAction((w) => { this.gameObject.SetActive(false); });
        for (int i = 0; i < verticalList.childCount; i++)
        {
            MButton btn = verticalList.GetChild(i).GetComponent<MButton>();
            // The index is copied so that each lambda keeps its own value. Capturing i directly
            // would give every button the final value, verticalList.childCount.
            int activeMenuIdx = i;
            btn.SetAction((w) =>
            {
                // Clears the highlight on every other tab, lights this one, and then shows the
                // content panel with the same index.
                foreach (Transform t in verticalList)
                {
                    if (t != btn.transform)
                    {
                        HL(t, false);
                    }
                }
                HL(btn.transform, true);
                ShowContent(activeMenuIdx);
            });
        }
        Evt.Ins.AutoRegister(ZMCConst.GameEvent.OnUpdateNotify.ToString(), ShowNotify, this.gameObject);
    }

    /// <summary>
    /// Expects an object[] with the achievement flag at 0 and the mission flag at 1. Any other
    /// shape throws on the cast or the index.
    /// </summary>
    private void ShowNotify(object obj)
    {
        object[] datas = (object[])obj;
        bool notifyAchievement = (bool)datas[0];
        bool notifyMission = (bool)datas[1];
        Utils.FindDeepChild(this.AchieTab, "Notification").gameObject.SetActive(notifyAchievement);
        Utils.FindDeepChild(this.MissionTab, "Notification").gameObject.SetActive(notifyMission);
    }

    /// <summary>
    /// Activates only the child at activeMenuIdx. An index outside the range hides every panel.
    /// </summary>
    private void ShowContent(int activeMenuIdx)
    {
        for (int i = 0; i < contentContainer.childCount; i++)
        {
            GameObject contentItem = contentContainer.GetChild(i).gameObject;
            if (i != activeMenuIdx)
            {
                contentItem.SetActive(false);
            }
            else
            {
                contentItem.SetActive(true);
            }
        }
    }

    private void HL(Transform child, bool hl)
    {
        Utils.FindDeepChild(child, "HL").gameObject.SetActive(hl);
    }

    private void LoadContentForMission()
    {
        Transform missionItemContainer = Utils.FindDeepChild(MissionContainer, "ItemContainer");
        GameObject missionItem = missionItemContainer.GetChild(0).gameObject;
        // Hides the template so that only the clones are visible.
        missionItem.gameObject.SetActive(false);
        foreach (Transform child in missionItemContainer)
        {
            if (child.gameObject != missionItem)
            {
                GameObject.Destroy(child.gameObject);
            }
        }
        MissionCfg missionCfg = Config.Get<MissionCfg>(ZMCConst.ObjID.MissionCfg);
        foreach (Mission m in missionCfg.listMission)
        {
            GameObject go = GameObject.Instantiate(missionItem);
            go.SetActive(true);
            Utils.SetParent(go.transform, missionItemContainer);
            Text txtDesc = Utils.FindDeepChild(go.transform, "Desc").GetComponent<Text>();
            txtDesc.text = Language.Ins.Get(m.desc);
            MissionSave mS = PlayerSave.Ins.GetPlayerMission(m.missionID);
            Text txtProgress = Utils.FindDeepChild(txtDesc.transform, "Progress").GetComponent<Text>();
            // Shows the saved count over the configured target in rich-text colours. For example,
            // count 3 and target 10 display "3/10".
            txtProgress.text = $"<color=#21C0BEFF>{mS.count.Get<int>()}</color><color=#767676FF>/{m.target}</color>";
            MButton btnClaim = Utils.FindDeepChild(go.transform, "btnClaim").GetComponent<MButton>();
            Transform completeTF = Utils.FindDeepChild(go.transform, "Complete");
            // A claimed mission shows the Complete mark in place of the claim button.
            bool claimed = mS.IsClaim();
            completeTF.gameObject.SetActive(claimed);
            btnClaim.gameObject.SetActive(!claimed);
            Slider sldr = Utils.FindDeepChild(go.transform, "Slider").GetComponent<Slider>();
            sldr.value = AchievementCrl.Ins.GetCompleteRatio(m.missionID);
            SetReward(go.transform, m.missionID);
            ZMCConst.MissionID cpyMissionID = m.missionID;
            // Only a claimable mission gets a click action; all others show a non-interactable
            // button.
            if (AchievementCrl.Ins.IsClaimable(m.missionID))
            {
                btnClaim.button.interactable = true;
                btnClaim.SetAction((w) => OnClaimMission(cpyMissionID));
            }
            else
            {
                btnClaim.button.interactable = false;
            }
        } // end of for
    }

    private void LoadContentForAchivement()
    {
        Transform achiItemContainer = Utils.FindDeepChild(AchievementContainer, "ItemContainer");
        GameObject achiItem = achiItemContainer.GetChild(0).gameObject;
        GameObject achiReward = Utils.FindDeepChild(achiItem.transform, "ItemReward").gameObject;
        foreach (Transform child in achiItemContainer)
        {
            if (child.gameObject != achiItem)
            {
                GameObject.Destroy(child.gameObject);
            }
        }
        AchievementCfg achiCfg = GameUtil.Ins.GetCfg<AchievementCfg>(ZMCConst.ObjID.AchievementCfg);
        foreach (Achievement m in achiCfg.listAchievements)
        {
            GameObject go = GameObject.Instantiate(achiItem);
            go.SetActive(true);
            Utils.SetParent(go.transform, achiItemContainer);
            Text txtDesc = Utils.FindDeepChild(go.transform, "Desc").GetComponent<Text>();
            txtDesc.text = Language.Ins.Get(m.desc);
            Text txtProgress = Utils.FindDeepChild(txtDesc.transform, "Progress").GetComponent<Text>();
            Vector2Int prog = AchievementCrl.Ins.GetAchievementProgress(m.achieveID);
            txtProgress.text = $"<color=#21C0BEFF>{prog.x}</color><color=#767676FF>/{prog.y}</color>";
            MButton btnClaim = Utils.FindDeepChild(go.transform, "btnClaim").GetComponent<MButton>();
            Slider sldr = Utils.FindDeepChild(go.transform, "Slider").GetComponent<Slider>();
            sldr.value = AchievementCrl.Ins.GetCompleteRatio(m.achieveID);
            SetReward(go.transform, m.achieveID);
            AchievementSave aSave = PlayerSave.Ins.GetPlayerAchievement(m.achieveID);
            // Lights one star for each reward tier already received.
            SetStar(go.transform, aSave.GetReceiveCount());
            ZMCConst.AchievementID cpyAchievementID = m.achieveID;
            GameObject completeTag = Utils.FindDeepChild(go.transform, "Complete").gameObject;
            int allCount = aSave.GetCount();
            int claimed = aSave.GetReceiveCount();
            // Once every tier has been received, the Complete tag is shown. Otherwise the button
            // is enabled only when IsCanClaim accepts the total count and the received count.
            if (!m.IsClaimedAll(claimed))
            {
                completeTag.SetActive(false);
                if (m.IsCanClaim(allCount, claimed))
                {
                    btnClaim.button.interactable = true;
                    btnClaim.SetAction((w) => OnClaimAchievement(cpyAchievementID));
                }
                else
                {
                    btnClaim.button.interactable = false;
                }
            }
            else
            {
                completeTag.SetActive(true);
            }
        } // end of for
    }

    private void OnClaimAchievement(ZMCConst.AchievementID achiID)
    {
        // The receive count is raised before the bonus is read, so index count−1 is the tier just
        // claimed. For example, a first claim moves the count from 0 to 1 and pays
        // listBonusGold[0].y.
        AchievementSave aSave = PlayerSave.Ins.GetPlayerAchievement(achiID);
        aSave.IncreaseReceiveCount(1);
        Achievement achiInfo = GameUtil.Ins.GetCfg<AchievementCfg>(ZMCConst.ObjID.AchievementCfg).GetAchievement(achiID);
        int addCoin = achiInfo.listBonusGold[aSave.GetReceiveCount() - 1].y;
        PlayerSave.Ins.AddCoin(addCoin);
        PlayerSave.Ins.ScheduleSave();
        Evt.Ins.Fire(ZMCConst.GameEvent.OnClaimedAchievement.ToString(), achiID);
        // Rebuilds the list so the stars, the reward and the button reflect the new receive count.
        this.LoadContentForAchivement();
    }

    private void OnClaimMission(ZMCConst.MissionID missionID)
    {
        // Marks the mission claimed, then adds a fresh empty save of each reward object's ID to
        // the inventory with that pack's amount.
        MissionSave missionSave = PlayerSave.Ins.GetPlayerMission(missionID);
        missionSave.SetIsClaim(true);
        Mission cfgMission = GameUtil.Ins.GetCfg<MissionCfg>(ZMCConst.ObjID.MissionCfg).GetMission(missionID);
        foreach (ResourcePack rp in cfgMission.listReward)
        {
            BaseSave relateBS = GameUtil.Ins.CreateEmptyBS(rp.objID);
            InventoryCrl.Ins.AddToInventory(relateBS, rp.amount);
        }
        PlayerSave.Ins.ScheduleSave();
        Evt.Ins.Fire(ZMCConst.GameEvent.OnClaimedMission.ToString(), missionID);
        LoadContentForMission();
    }

    /// <summary>
    /// Set the stars of an achievement item
    /// </summary>
    /// <param name="achieveItemTF"></param>
    /// <param name="star">number of stars to light up</param>
    private void SetStar(Transform achieveItemTF, int star)
    {
        // Each child of "Stars" holds its lit image as child 0. The first star children are lit
        // and the rest cleared. For example, star 2 with three children lights 0 and 1 and clears
        // 2.
        Transform starsTF = Utils.FindDeepChild(achieveItemTF, "Stars");
        for (int i = 0; i < star; i++)
        {
            starsTF.GetChild(i).GetChild(0).gameObject.SetActive(true);
        }
        for (int i = star; i < starsTF.childCount; i++)
        {
            starsTF.GetChild(i).GetChild(0).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds the mission's Reward row: one clone of the first child per reward pack, showing
    /// that pack's small sprite and amount.
    /// </summary>
    private void SetReward(Transform missionItemTF, ZMCConst.MissionID misionID)
    {
        Transform rewardTF = Utils.FindDeepChild(missionItemTF, "Reward");
        GameObject rewardItem = rewardTF.GetChild(0).gameObject;
        foreach (Transform child in rewardTF)
        {
            if (child.gameObject != rewardItem)
            {
                GameObject.Destroy(child.gameObject);
            }
        }
        Mission cfgMission = Config.Get<MissionCfg>(ZMCConst.ObjID.MissionCfg).GetMission(misionID);
        foreach (ResourcePack rPack in cfgMission.listReward)
        {
            GameObject go = GameObject.Instantiate(rewardItem);
            go.SetActive(true);
            Utils.SetParent(go.transform, rewardItem.transform.parent);
            Image img = Utils.FindDeepChild(go.transform, "Icon").GetComponent<Image>();
            Text txtAmount = Utils.FindDeepChild(go.transform, "Amount").GetComponent<Text>();
            img.sprite = Mapping.Ins.GetSmallSizeSpriteFrom(rPack.objID);
            // Appending string.Empty turns the amount into its text form.
            txtAmount.text = rPack.amount + string.Empty;
        }
    }

    /// <summary>
    /// Shows the achievement's current coin reward in the single first reward item; a value of −1
    /// hides that item.
    /// </summary>
    private void SetReward(Transform achieveItemTF, ZMCConst.AchievementID achieveID)
    {
        int coin = AchievementCrl.Ins.GetCurAchiRewardCoin(achieveID);
        Transform rewardTF = Utils.FindDeepChild(achieveItemTF, "Reward");
        Transform rewardItem = rewardTF.GetChild(0);
        if (coin != -1)
        {
            rewardItem.gameObject.SetActive(true);
            Text txtAmount = Utils.FindDeepChild(rewardItem, "Amount").GetComponent<Text>();
            txtAmount.text = coin + string.Empty;
        }
        else
        {
            rewardItem.gameObject.SetActive(false);
        }

    }
}
