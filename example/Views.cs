// The host's part (stands in for the Unity scenes and prefabs): the HUD, the screens with named children, and the prefabs the code loads.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Build.Child adds only the listed components. A RectTransform is added here only when none of
    /// them brought one.
    /// </summary>
    static GameObject Ui(Component parent, string name, params System.Type[] components)
    {
        GameObject go = Build.Child(parent, name, components);
        if (go.GetComponent<RectTransform>() == null) go.AddComponent<RectTransform>();
        return go;
    }

    static T Wired<T>(Component parent, string name) where T : Component
    {
        // Wire runs at its default depth, so the view's own game components also get their fields
        // filled.
        return Build.Wire(Ui(parent, name, typeof(T)).GetComponent<T>());
    }

    /// <summary>
    /// A weapon-like button: icon, fist, wear ring and count.
    /// </summary>
    static void WeaponButton(Component btn, string iconName)
    {
        Ui(btn, iconName, typeof(Image));
        Ui(btn, "Item", typeof(Image));
        Ui(btn, "Fist", typeof(Image));
        Ui(btn, "Duration", typeof(Image));
        Ui(btn, "Amount", typeof(Text));
        // The check avoids a second MProgressCircle on a button that already has one.
        if (btn.GetComponent<MProgressCircle>() == null) Build.Wire(btn.gameObject.AddComponent<MProgressCircle>());
    }

    static GameObject Hud()
    {
        GameObject hud = Build.Root("HUD", typeof(RectTransform), typeof(TPSView));
        TPSView view = hud.GetComponent<TPSView>();
        // The joystick is set before Wire runs, so Wire skips that field instead of making its own
        // child for it.
        view.joyStick = Ui(hud.GetComponent<RectTransform>(), "joyStick", typeof(CnControls.SimpleJoystick)).GetComponent<CnControls.SimpleJoystick>();
        // A depth of 1 fills only TPSView's own fields. The next line then wires every MButton,
        // including inactive ones, a level deeper.
        Build.Wire(view, 1);
        foreach (MButton b in hud.GetComponentsInChildren<MButton>(true)) Build.Wire(b);
        WeaponButton(view.btnMainWeapon, "Icon");
        WeaponButton(view.btnAtk, "Icon");
        // The sub-weapon button names its icon "Icon_" rather than "Icon".
        WeaponButton(view.btnSubWeapon, "Icon_");
        foreach (string icon in new[] { "IconMine", "IconCog", "IconPick", "IconChop", "IconRepair", "IconBG", "Duration", "Icon" })
        {
            Ui(view.btnInteract, icon, typeof(Image));
        }
        // Unlike WeaponButton, this adds the circle without checking whether one is already there.
        view.btnInteract.gameObject.AddComponent<MProgressCircle>();
        Build.Wire(view.btnInteract.GetComponent<MProgressCircle>());
        Ui(view.btnAddResource, "InputField", typeof(InputField));
        Ui(view.leaveMapWarning, "CountDown", typeof(Text));
        Ui(view.btnArchievement, "Notification", typeof(Image));
        Ui(view.btnChangePose, "PoseAim", typeof(Image));
        Ui(view.btnChangePose, "PoseNormal", typeof(Image));
        // This hides whichever child is first under the pose button.
        view.btnChangePose.transform.GetChild(0).gameObject.SetActive(false);
        // The CanvasGroup is added to the group that Wire created for the AddResourceGroup field.
        view.AddResourceGroup.gameObject.AddComponent<CanvasGroup>();
        GameObject row = Ui(view.AddResourceGroup, "Row");
        Ui(row.transform, "Text", typeof(Text));
        Ui(row.transform, "Icon", typeof(Image));
        // The row is a hidden template under AddResourceGroup.
        row.SetActive(false);
        view.AddResourceGroup.gameObject.SetActive(false);
        view.sampleAddExp.AddComponent<Text>();
        // The level-up and add-exp samples are hidden Text templates.
        view.sampleAddExp.SetActive(false);
        view.sampleLevelUp.AddComponent<Text>();
        view.sampleLevelUp.SetActive(false);
        view.leaveMapWarning.gameObject.SetActive(false);
        // MiniMap has a RectTransform, so Wire gives each child it makes a RectTransform too. That
        // makes the cast of container on the next line valid.
        Minimap map = Wired<Minimap>(hud.GetComponent<RectTransform>(), "MiniMap");
        ((RectTransform)map.container).sizeDelta = new Vector2(200, 200);
        return hud;
    }

    static void BluePrintView(Transform canvas)
    {
        BluePrintView view = Wired<BluePrintView>(canvas, "BluePrintView");
        // The cast works for the same reason: the view sits on a RectTransform, so Wire made
        // bluePrintContainer's transform a RectTransform.
        view.scrollRect.content = (RectTransform)view.bluePrintContainer;
        Ui(view.btnCraft, "Slider", typeof(Slider));
        Ui(view.btnLearn, "Cost", typeof(Text));
        view.gameObject.SetActive(false);
    }

    static void BuildView(Transform canvas)
    {
        BuildView view = Wired<BuildView>(canvas, "BuildView");
        // The child names "HightLight" are kept as they stand.
        Ui(view.buildPanel.btnVariation, "HightLight", typeof(Image));
        Ui(view.buildPanel.btnBuiding, "HightLight", typeof(Image));
        view.gameObject.SetActive(false);
    }

    /// <summary>
    /// Tabs (achievements, missions, glossary), each with a content page holding a template row.
    /// </summary>
    static void AchievementView(Transform canvas)
    {
        AchievementView view = Wired<AchievementView>(canvas, "AchievementView");
        foreach (string tab in new[] { "TabAchievement", "TabMission", "TabGlossary" })
        {
            // Each tab button gets a Notification badge and an HL highlight.
            GameObject btn = Ui(view.verticalList, tab, typeof(Image), typeof(Button), typeof(MButton));
            Ui(btn.transform, "Notification", typeof(Image));
            Ui(btn.transform, "HL", typeof(Image));
        }
        GameObject achievement = Ui(view.contentContainer, "Achievements");
        GameObject achiItem = Row(Ui(achievement.transform, "ItemContainer").transform);
        GameObject stars = Ui(achiItem.transform, "Stars");
        // Each of the three stars gets a "Lit" Image.
        for (int i = 0; i < 3; i++) Ui(Ui(stars.transform, "Star" + i).transform, "Lit", typeof(Image));
        GameObject achiReward = Ui(Ui(achiItem.transform, "Reward").transform, "ItemReward");
        Ui(achiReward.transform, "Amount", typeof(Text));

        GameObject mission = Ui(view.contentContainer, "Missions");
        GameObject missionItem = Row(Ui(mission.transform, "ItemContainer").transform);
        GameObject reward = Ui(Ui(missionItem.transform, "Reward").transform, "RewardItem");
        Ui(reward.transform, "Icon", typeof(Image));
        Ui(reward.transform, "Amount", typeof(Text));
        // The reward template is hidden, like the rows that Row returns.
        reward.SetActive(false);

        GameObject gloss = Ui(view.contentContainer, "Glossary");
        // Glossary items are built here directly, not through Row, so they have no claim button,
        // progress slider or completion mark.
        GameObject glossItem = Ui(Ui(gloss.transform, "ItemContainer").transform, "Item");
        Ui(glossItem.transform, "Desc", typeof(Text));
        Ui(glossItem.transform, "btnView", typeof(Image), typeof(Button), typeof(MButton));
        glossItem.SetActive(false);
        view.gameObject.SetActive(false);
    }

    /// <summary>
    /// Row builds one hidden "Item" template: a description with a progress text, a claim button, a
    /// completion mark and a slider.
    /// </summary>
    static GameObject Row(Transform container)
    {
        GameObject row = Ui(container, "Item");
        Ui(Ui(row.transform, "Desc", typeof(Text)).transform, "Progress", typeof(Text));
        Ui(row.transform, "btnClaim", typeof(Image), typeof(Button), typeof(MButton));
        Ui(row.transform, "Complete", typeof(Image));
        Ui(row.transform, "Slider", typeof(Slider));
        row.SetActive(false);
        return row;
    }

    /// <summary>
    /// Prefabs the code loads with Resources.Load, and the land objects' prefabs.
    /// </summary>
    static void Prefabs()
    {
        BluePrintItem bpRow = EngineHost.CreatePrefab("BluePrintItem").AddComponent<BluePrintItem>();
        // btn is set before Wire, so Wire leaves it as this Button instead of making a child.
        bpRow.btn = bpRow.gameObject.AddComponent<Button>();
        EngineHost.RegisterAsset("UI/BluePrintItem", Build.Wire(bpRow).gameObject);
        // HL exists only after Wire on the previous line. Hiding it afterwards still affects the
        // registered object, since it is the same instance.
        bpRow.HL.gameObject.SetActive(false);
        // Build.Prefab has already wired the fields. On this second call, every field is already
        // set, so Wire skips each one.
        Build.Wire(Build.Prefab<BuildVarItem>("UI/BuildVarItem"));
        Build.Prefab<PriceItem>("UI/PriceItem");
        Build.Prefab<RequireItem>("UI/RequireItem");
        Build.Prefab<DialogConfirm>("UI/DialogConfirm");
        Build.Prefab<DialogContainer>("UI/DialogContainer");
        Build.Prefab<DialogSettings>("UI/DialogSettings");
        DialogTutorial tutorial = Build.Prefab<DialogTutorial>("UI/DialogTutorial");
        tutorial.listTutorialSprites = new System.Collections.Generic.List<Sprite>();
        tutorial.listThump = new System.Collections.Generic.List<Image>();
        tutorial.listText = new System.Collections.Generic.List<Text>();
        // This makes three Thump and Text pairs, numbered 1 to 3. Index i - 1 of listThump and of
        // listText belongs to the same pair.
        for (int i = 1; i <= 3; i++)
        {
            tutorial.listThump.Add(Ui(tutorial, "Thump" + i, typeof(Image)).GetComponent<Image>());
            tutorial.listText.Add(Ui(tutorial, "Text" + i, typeof(Text)).GetComponent<Text>());
        }
        EngineHost.RegisterAsset("Others/MuzzleFlash", EngineHost.CreatePrefab("MuzzleFlash"));
        // Each land object is registered under "Land/" plus its ID name, for example "Land/Tree".
        foreach (ZMCConst.ObjID id in new[] { ZMCConst.ObjID.Tree, ZMCConst.ObjID.Rock, ZMCConst.ObjID.LootBox, ZMCConst.ObjID.WoodWall,
            ZMCConst.ObjID.WallFrame, ZMCConst.ObjID.Rubble, ZMCConst.ObjID.WoodStorage, ZMCConst.ObjID.Campfire, ZMCConst.ObjID.Truck,
            ZMCConst.ObjID.Turret, ZMCConst.ObjID.LockedCrate, ZMCConst.ObjID.Branch })
        {
            GameObject prefab = LandObject(id, Vector3.zero);
            EngineHost.RegisterAsset("Land/" + id, prefab);
        }
    }
}
