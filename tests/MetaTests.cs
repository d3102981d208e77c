/*
 * Exercises the game's meta layer through its UI and event bus: audio settings and the pooled
 * sound player, sound groups and the speaker, the cheat panel, the store with its billing handler,
 * and a push-notification test screen. Most tests call Boot and then press buttons by invoking
 * their onClick handlers. They advance time with EngineHost.Step or Run, so fades, clip lengths
 * and delayed views can take effect. Events go out through Evt.Ins.Fire and requests through
 * Req.Ins.Notify. The Heard helper records which events reach a listener, and in what order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZMCConst;

// Sound, cheat panel, in-app purchase with the store, push test screen.
public class MetaTests : GameTest
{
    /// <summary>
    /// Cheater.isCheatCostOn is static and the cheat test turns it on; resetting it here keeps
    /// later tests paying real costs even when that test fails before its own toggle back off.
    /// </summary>
    public override void Dispose()
    {
        Cheater.isCheatCostOn = false;
        base.Dispose();
    }

    /// <summary>
    /// Registers one handler per event on a fresh listener object and returns the list they fill,
    /// so the list holds event names in firing order. Each foreach iteration has its own e, so each
    /// handler adds its own name.
    /// </summary>
    static List<string> Heard(params GameEvent[] events)
    {
        var heard = new List<string>();
        var listener = new GameObject("Listener");
        foreach (GameEvent e in events) Evt.Ins.AutoRegister(e.ToString(), (o) => heard.Add(e.ToString()), listener);
        return heard;
    }

    /// <summary>
    /// Builds a SoundFx child under parent with its own AudioSource and a clip of the given length
    /// in seconds; the length decides when a one-shot ends, such as the 1 s attack that is over by
    /// the 1.1 s run in the group test.
    /// </summary>
    static SoundFx Fx(Component parent, float length, bool loop = false)
    {
        var go = new GameObject("Fx");
        go.transform.SetParent(parent.transform);
        var fx = go.AddComponent<SoundFx>();
        fx.audioSource = go.AddComponent<AudioSource>();
        fx.audioSource.clip = AudioClip.Create("fx", length);
        fx.audioSource.loop = loop;
        return fx;
    }

    [Fact]
    public void SettingsMuteFromTheHudAndSoundPlayerPoolsClicksAndTransitionsMusic()
    {
        Boot();
        SoundPlayer player = Crl<SoundPlayer>.Ins;
        // The settings button plays a click on player.sound at once; the dialog is looked up only
        // after one step.
        TPSView.Ins.btnSettings.button.onClick.Invoke();
        Assert.True(player.sound.isPlaying);
        EngineHost.Step(0.02f);
        DialogSettings dialog = Object.FindObjectOfType<DialogSettings>();
        Assert.True(dialog.gameObject.activeInHierarchy);
        // Each toggle writes its mute flag to the save and mutes the matching player source, as
        // the next four asserts check.
        dialog.toggleSound.btnInteract.onClick.Invoke();
        dialog.toggleMusic.btnInteract.onClick.Invoke();
        Assert.True(PlayerSave.Ins.GetIsMuteSound());
        Assert.True(PlayerSave.Ins.GetIsMuteMusic());
        Assert.True(player.sound.mute);
        Assert.True(player.music.mute);
        dialog.btnClose.button.onClick.Invoke();
        EngineHost.Step(0.02f);
        // Unity's overloaded == treats a destroyed object as null, so this checks that closing
        // destroys the dialog rather than hiding it.
        Assert.True(dialog == null);

        // Pooled sources: a busy one is not taken, an idle one is reused, muted as the save says.
        AudioClip a = AudioClip.Create("a", 1f), b = AudioClip.Create("b", 1f);
        player.PlaySoundCanbeOverride(a);
        player.PlaySoundCanbeOverride(b);
        // Two 1 s clips started together overlap, so the pool grows to two sources.
        Assert.Equal(2, player.GetComponents<AudioSource>().Length);
        // After 1.1 s both clips have ended, so "c" reuses the first idle source instead of adding
        // one.
        EngineHost.Run(1.1f);
        player.PlaySoundCanbeOverride(AudioClip.Create("c", 1f));
        player.PlaySoundCanbeOverride(AudioClip.Create("engine", 5f), true, "car");
        // The second call with the same "car" key lands on the same source as the first, replacing
        // "engine" with "engine2", so the pool stays at two.
        player.PlaySoundCanbeOverride(AudioClip.Create("engine2", 5f), true, "car");
        AudioSource[] pool = player.GetComponents<AudioSource>();
        Assert.Equal(2, pool.Length);
        Assert.Equal("c", pool[0].clip.name);
        Assert.Equal("engine2", pool[1].clip.name);
        // The save still says muted from the dialog above, so a reused source comes up muted.
        Assert.True(pool[0].mute);
        Evt.Ins.Fire(GameEvent.IsMuteSound.ToString(), false);
        Assert.False(pool[1].mute);
        // The scene-loading event stops the keyed "car" source, while "c" on the first source
        // keeps playing.
        Evt.Ins.Fire(GameEvent.OnLoadingScene.ToString(), null);
        Assert.False(pool[1].isPlaying);
        Assert.True(pool[0].isPlaying);

        // Music fades out, swaps to the ambient clip, fades back in.
        player.PlayAmbient();
        EngineHost.Run(0.25f);
        // At 0.25 s the volume is mid-fade and no clip is assigned yet; by 0.6 s the ambient clip
        // is in, and by 1.2 s the volume is back to 1 (compared to 3 decimals).
        Assert.InRange(player.music.volume, 0.1f, 0.9f);
        Assert.Null(player.music.clip);
        EngineHost.Run(0.35f);
        Assert.Same(player.ambient, player.music.clip);
        EngineHost.Run(0.6f);
        Assert.True(player.music.isPlaying);
        Assert.Equal(1f, player.music.volume, 3);
    }

    [Fact]
    public void SoundGroupPlaysOneAtATimeAndFxAndSpeakerFollowMuteAndVolume()
    {
        Boot();
        // As the settings dialog mutes: the save for sounds made later, the event for those playing.
        PlayerSave.Ins.SetIsMuteSound(true);
        Evt.Ins.Fire(GameEvent.IsMuteSound.ToString(), true);
        var master = new GameObject("Zombie");
        var group = master.AddComponent<SoundGroup>();
        group.masterTF = master.transform;
        SoundFx idle = Fx(group, 10f, true), attack = Fx(group, 1f);
        group.listSound = new List<SoundGroup.SoundPlayBack> {
            new SoundGroup.SoundPlayBack { soundFx = idle, isDefaultState = true, refName = "idle" },
            new SoundGroup.SoundPlayBack { soundFx = attack, refName = "atk,bite" },
        };
        Speaker speaker = LandCrl.Ins.mainCharTF.GetComponentInChildren<Speaker>();
        // One step lets the group and the speaker read the mute state, so the looping idle and the
        // speaker's first source both start muted.
        EngineHost.Step(0.02f);
        Assert.True(idle.audioSource.mute);
        Assert.True(speaker.listSoundAudio[0].mute);

        Req.Ins.Notify(master, GameEvent.OnPlaySound.ToString(), "idle");
        // "bite" matches one entry of the comma-separated refName "atk,bite", so attack plays and
        // idle stops: the group plays one sound at a time.
        Req.Ins.Notify(master, GameEvent.OnPlaySound.ToString(), "bite");
        Assert.True(attack.audioSource.isPlaying);
        Assert.False(idle.audioSource.isPlaying);
        // After the 1 s attack clip ends, the group falls back to the entry marked isDefaultState.
        EngineHost.Run(1.1f);
        Assert.True(idle.audioSource.isPlaying);
        Assert.False(attack.audioSource.isPlaying);

        // The volume event reaches both group sounds and speaker sources, giving 0.5 on each.
        Evt.Ins.Fire(GameEvent.OnChangeSoundVolume.ToString(), 0.5f);
        Evt.Ins.Fire(GameEvent.IsMuteSound.ToString(), false);
        Assert.Equal(0.5f, attack.audioSource.volume);
        Assert.False(attack.audioSource.mute);
        Assert.Equal(0.5f, speaker.listSoundAudio[0].volume);
        // The speaker answers OnPlaySound only for the main character's transform; a shot
        // announced on the zombie leaves it silent.
        Evt.Ins.Fire(GameEvent.OnPlaySound.ToString(), master.transform, "PistolShot");
        Assert.False(speaker.listSoundAudio[0].isPlaying);
        Evt.Ins.Fire(GameEvent.OnPlaySound.ToString(), LandCrl.Ins.mainCharTF, "PistolShot");
        Assert.True(speaker.listSoundAudio[0].isPlaying);
    }

    [Fact]
    public void CheatPanelAddsALevelResetsTutorialsFiresItsEventsAndWaivesCosts()
    {
        Boot();
        Cheater cheater = Object.FindObjectOfType<Cheater>();
        // Right after Boot the cheat button is not interactable.
        Assert.False(cheater.btnCheat.interactable);
        int sp = PlayerSave.Ins.GetSkillPoint();
        // One press takes the saved level from 1 to 2, refreshes the HUD label to "lvl : 2" and
        // raises the skill points.
        cheater.btnAdd1Lv.onClick.Invoke();
        Assert.Equal(2, PlayerSave.Ins.GetMainPlayerSurvialStat().GetLevel());
        Assert.Equal("lvl : 2", TPSView.Ins.levelAmount.text);
        Assert.True(PlayerSave.Ins.GetSkillPoint() > sp);

        PlayerSave.Ins.GetListTurialCompleted().Add("Harvest");
        cheater.btnResetTutorial.onClick.Invoke();
        Assert.Empty(PlayerSave.Ins.GetListTurialCompleted());

        // Both buttons only fire events, so the check is that each fires its own event, in press
        // order.
        List<string> heard = Heard(GameEvent.Input_ZAtkNow, GameEvent.Input_ClearGPGData);
        cheater.btnZombieAtkNow.onClick.Invoke();
        cheater.btnClearServerData.onClick.Invoke();
        Assert.Equal(new[] { "Input_ZAtkNow", "Input_ClearGPGData" }, heard);

        // With the cost cheat, an empty inventory crafts a hatchet and places a wall.
        cheater.btnCheatCost.onClick.Invoke();
        TPSView.Ins.btnBluePrint.button.onClick.Invoke();
        EngineHost.Run(0.05f);
        Crl<BluePrintView>.Ins.btnCraft.button.onClick.Invoke();
        // The 0.6 s run lets the crafting finish before the hatchet count is read.
        EngineHost.Run(0.6f);
        Assert.Equal(1, InventoryCrl.Ins.GetCountFor(ObjID.StoneHatchet));
        GlobalController.Ins.OnPressBuild(ObjID.WoodWall);
        EngineHost.Step(0.02f);
        Assert.True(Crl<BuildView>.Ins.gameObject.activeSelf);
        Crl<BuildView>.Ins.buildInspectorPanel.btnConfirm.onClick.Invoke();
        // Confirming in the build inspector adds a WoodWall entry to the current map's base saves.
        Assert.Contains(LandCrl.Ins.GetCurrentMapSave().listBaseSave, bs => bs.objID == ObjID.WoodWall);
        // The cost cheat button toggles, so a second press turns the static flag off.
        cheater.btnCheatCost.onClick.Invoke();
        Assert.False(Cheater.isCheatCostOn);
    }

    [Fact]
    public void StoreOpensOnItsTabAndAPurchaseAnswersUnpaid()
    {
        Boot();
        TPSView.Ins.btnShop.button.onClick.Invoke();
        Assert.True(Crl<StoreView>.Ins.gameObject.activeInHierarchy);
        // Firing Input_OpenShop with a tab switches the open store to that tab; the children of
        // tabContainer are looked up by tab name.
        Evt.Ins.Fire(GameEvent.Input_OpenShop.ToString(), StoreTab.Item);
        Transform tabs = Crl<StoreView>.Ins.tabContainer;
        Assert.True(tabs.Find("Item").gameObject.activeSelf);
        Assert.False(tabs.Find("Coin").gameObject.activeSelf);

        SDKBoxHandler billing = Scenes.Billing(new Sdkbox.Product { name = "coins", price = "0.99", currencyCode = "USD" });
        bool inited = false;
        // The init callback waits until the handler is activated and stepped once; before that,
        // IsInited is false.
        billing.SetInited(() => inited = true);
        Assert.False(billing.IsInited());
        billing.gameObject.SetActive(true);
        EngineHost.Step(0.02f);
        Assert.True(inited && billing.IsInited());
        // The localized price is the currency code, a space, then the price string.
        Assert.Equal("USD 0.99", billing.GetLocalizePrice("coins"));

        var results = new List<string>();
        // Without test payments, the purchase answers unpaid at once, with the error text in the
        // callback.
        billing.Buy("coins", (paid, error) => results.Add(paid + ":" + error));
        Sdkbox.IAP.testPays = true;
        try
        {
            billing.Buy("coins", (paid, error) => results.Add(paid + ":" + error));
        }
        finally
        {
            // The finally block resets the static test-payment flag even if Buy throws, so later
            // tests do not buy for free.
            Sdkbox.IAP.testPays = false;
        }
        // The paid purchase reports True with an empty or null error, which concatenates to
        // "True:".
        Assert.Equal(new[] { "False:unpaid: no billing service", "True:" }, results);
    }

    [Fact]
    public void PushTestScreenShowsTheIdAndThePostAnswersThroughItsCallback()
    {
        // Runs without Boot; Build.Wire prepares the screen on its own, and one step applies the
        // in-focus display option.
        TestOneSignalAPI screen = Build.Wire(new GameObject("TestOneSignal").AddComponent<TestOneSignalAPI>());
        EngineHost.Step(0.02f);
        Assert.Equal(OneSignal.OSInFocusDisplayOption.Notification, OneSignal.inFocusDisplayType);
        screen.btnGetID.onClick.Invoke();
        string id = screen.log.text;
        Assert.False(string.IsNullOrEmpty(id));
        // The id shown in the log is the userId from the subscription state.
        Assert.Equal(id, OneSignal.GetPermissionSubscriptionState().subscriptionStatus.userId);
        screen.btnPush.onClick.Invoke();
        // With no push service reachable, the post's callback writes a failure message starting
        // with a JSON body.
        Assert.StartsWith("Notification failed {", screen.log.text);
        // btnCancel sends a DELETE to the push service's server: not run here.
    }
}
