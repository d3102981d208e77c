/*
 * Drives the achievement screen as a player would: each test boots the game, fires harvest and
 * zombie-kill events, opens the view from the HUD button, invokes the onClick of tab, claim and
 * view buttons, and steps the engine host before checking labels, coins and saved counts. After
 * each claim the row is fetched again with Row, so the asserts read it as shown after that claim.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZMCConst;

// Achievements and missions, from the HUD's achievement button through AchievementView.
public class AchievementTests : GameTest
{
    /// <summary>The newest live row of a tab's list (child 0 is the template).</summary>
    static Transform Row(AchievementView view, int tab)
    {
        // The tab index picks a content container child; Last with a predicate throws when no row
        // is active, so an empty list fails the test at once.
        Transform list = Utils.FindDeepChild(view.contentContainer.GetChild(tab), "ItemContainer");
        return list.Cast<Transform>().Last(t => t.gameObject.activeSelf);
    }

    static string Text(Transform row, string name)
    {
        // Labels carry colour markup, so callers match fragments such as ">12<" rather than whole
        // strings.
        return Utils.FindDeepChild(row, name).GetComponent<Text>().text;
    }

    [Fact]
    public void ViewShowsProgressAndClaimsPayOnceAndMoveToTheNextTier()
    {
        Boot();
        for (int i = 0; i < 4; i++) Evt.Ins.Fire(GameEvent.OnPlayerHarvest.ToString(), null);
        for (int i = 0; i < 12; i++) Evt.Ins.Fire(GameEvent.OnZombieDie.ToString(), null);
        // Child 0 of the HUD achievement button serves as its notification mark; it is on here and
        // is checked off once nothing is left to claim.
        Assert.True(TPSView.Ins.btnArchievement.transform.GetChild(0).gameObject.activeSelf);

        TPSView.Ins.btnArchievement.button.onClick.Invoke();
        EngineHost.Run(0.3f);
        AchievementView view = AchievementView.Ins;
        Assert.True(view.gameObject.activeInHierarchy);
        Assert.True(view.contentContainer.GetChild(0).gameObject.activeSelf);
        Assert.False(view.contentContainer.GetChild(1).gameObject.activeSelf);
        Assert.True(Utils.FindDeepChild(view.verticalList.GetChild(1), "Notification").gameObject.activeSelf);

        // Achievement: 12 of the first tier's 10; claiming pays 50 and moves to the 50 tier.
        Transform achi = Row(view, 0);
        Assert.Contains(">12<", Text(achi, "Progress"));
        Assert.Contains("/10<", Text(achi, "Progress"));
        // Tier trace for kills: target 10 pays 50, target 50 pays 100, target 100 pays 200, as the
        // second test's total of 350 confirms.
        Assert.Equal("50", Text(achi, "Amount"));
        int coin = PlayerSave.Ins.GetCoin();
        Utils.FindDeepChild(achi, "btnClaim").GetComponent<Button>().onClick.Invoke();
        EngineHost.Step(0.02f);
        Assert.Equal(coin + 50, PlayerSave.Ins.GetCoin());
        achi = Row(view, 0);
        Assert.Contains("/50<", Text(achi, "Progress"));
        Assert.Equal("100", Text(achi, "Amount"));
        Assert.True(Utils.FindDeepChild(achi, "Star0").GetChild(0).gameObject.activeSelf);
        Assert.False(Utils.FindDeepChild(achi, "Star1").GetChild(0).gameObject.activeSelf);
        // 12 kills fall short of the new target of 50, so claim is disabled.
        Assert.False(Utils.FindDeepChild(achi, "btnClaim").GetComponent<Button>().interactable);
        Assert.Equal(1, PlayerSave.Ins.GetPlayerAchievement(AchievementID.KillZombie).GetReceiveCount());

        // Missions tab: counted up to its target of 3; the claim adds 5 wood once.
        view.verticalList.GetChild(1).GetComponent<Button>().onClick.Invoke();
        Assert.True(view.contentContainer.GetChild(1).gameObject.activeSelf);
        Assert.False(view.contentContainer.GetChild(0).gameObject.activeSelf);
        Transform mission = Row(view, 1);
        Assert.Contains(">3<", Text(mission, "Progress"));
        // Progress reads 3 though 4 harvests and 12 kills were fired, so the count stops at the
        // target and the slider reads 3 of 3.
        Assert.Equal(1f, Utils.FindDeepChild(mission, "Slider").GetComponent<Slider>().value);
        Assert.False(Utils.FindDeepChild(mission, "Reward").GetChild(0).gameObject.activeSelf);
        Assert.Equal("5", Text(Utils.FindDeepChild(mission, "Reward").GetChild(1), "Amount"));
        Utils.FindDeepChild(mission, "btnClaim").GetComponent<Button>().onClick.Invoke();
        EngineHost.Step(0.02f);
        mission = Row(view, 1);
        Assert.False(Utils.FindDeepChild(mission, "btnClaim").gameObject.activeSelf);
        Assert.True(Utils.FindDeepChild(mission, "Complete").gameObject.activeSelf);
        // The claim button is hidden, yet its onClick can still be invoked; wood staying at 5
        // checks that the reward is not paid twice.
        Utils.FindDeepChild(mission, "btnClaim").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(5, InventoryCrl.Ins.GetCountFor(ObjID.Wood));
        Assert.False(TPSView.Ins.btnArchievement.transform.GetChild(0).gameObject.activeSelf);

        // Glossary tab lists the tutorials.
        view.verticalList.GetChild(2).GetComponent<Button>().onClick.Invoke();
        Assert.True(view.contentContainer.GetChild(2).gameObject.activeSelf);
        Assert.Equal("How to harvest", Text(Row(view, 2), "Desc"));

        // Its View button opens the tutorial, which can be closed once its countdown has run.
        Utils.FindDeepChild(Row(view, 2), "btnView").GetComponent<Button>().onClick.Invoke();
        EngineHost.Step(0.02f);
        DialogTutorial tutorial = Object.FindObjectOfType<DialogTutorial>();
        Assert.Equal("How to harvest", tutorial.tutName.text);
        Assert.Equal("Walk up to a tree or a rock.", tutorial.listText[0].text);
        // After 1.1 s the close button is still locked with 4 s shown; 4.5 s more hides the
        // countdown label.
        EngineHost.Run(1.1f, 0.1f);
        Assert.Equal("Close in 4s", tutorial.countDown.text);
        Assert.False(tutorial.btnClose.button.interactable);
        EngineHost.Run(4.5f, 0.1f);
        Assert.False(tutorial.countDown.gameObject.activeSelf);
        tutorial.btnClose.button.onClick.Invoke();
        EngineHost.Step(0.02f);
        // Unity's overloaded == makes a destroyed object equal null, so this checks that closing
        // destroyed the dialog.
        Assert.True(tutorial == null);
    }

    [Fact]
    public void TiersAreClaimedInOrderUntilCompleteAndTheBadgeClears()
    {
        Boot();
        for (int i = 0; i < 120; i++) Evt.Ins.Fire(GameEvent.OnZombieDie.ToString(), null);
        // With kills only, the notification request answers two flags, the first set and the
        // second clear.
        Assert.Equal(new object[] { true, false }, (object[])Req.Ins.Get(GameEvent.AskForNotification.ToString()));
        TPSView.Ins.btnArchievement.button.onClick.Invoke();
        EngineHost.Run(0.3f);
        AchievementView view = AchievementView.Ins;
        int coin = PlayerSave.Ins.GetCoin();
        for (int tier = 0; tier < 4; tier++)
        {
            Utils.FindDeepChild(Row(view, 0), "btnClaim").GetComponent<Button>().onClick.Invoke();
            EngineHost.Step(0.02f);
        }
        // Four presses pay 50 + 100 + 200 = 350: three tiers, and the press after the last tier
        // adds nothing.
        Assert.Equal(coin + 50 + 100 + 200, PlayerSave.Ins.GetCoin());
        Transform achi = Row(view, 0);
        // The count is shown as 120 over the last target of 100, not capped.
        Assert.Contains(">120</color><color=#767676FF>/100<", Text(achi, "Progress"));
        Assert.True(Utils.FindDeepChild(achi, "Complete").gameObject.activeSelf);
        Assert.False(Utils.FindDeepChild(achi, "ItemReward").gameObject.activeSelf);
        Assert.True(Utils.FindDeepChild(achi, "Star2").GetChild(0).gameObject.activeSelf);
        // A finished achievement reports -1 as its next reward coin.
        Assert.Equal(-1, AchievementCrl.Ins.GetCurAchiRewardCoin(AchievementID.KillZombie));
        Assert.False(Utils.FindDeepChild(view.verticalList.GetChild(0), "Notification").gameObject.activeSelf);
        Assert.False(TPSView.Ins.btnArchievement.transform.GetChild(0).gameObject.activeSelf);
    }
}
