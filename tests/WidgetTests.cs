/*
 * Builds each widget by hand from bare GameObjects, filling in the fields a scene or prefab would,
 * then drives it through its public methods, button clicks and pointer events and checks what it
 * shows. EngineHost steps advance frames so that start-up code and tweens run before the checks
 * that need them. Price rows are loaded from a prefab registered with the engine host, and the
 * debug views depend on a static enableDebug flag that Dispose turns off again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The UI widgets, set up as their scene or prefab holds them.
public class WidgetTests : GameTest
{
    /// <summary>
    /// Makes a named GameObject, parents it under the given component's transform when one is
    /// passed, and returns a new T on it. With no parent the object sits at the scene root.
    /// </summary>
    static T UI<T>(string name, Component parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Puts a Button on the object before the MButton, matching how the tests later click through
    /// the MButton's button field.
    /// </summary>
    static MButton Btn(string name, Component parent = null)
    {
        return UI<Button>(name, parent).gameObject.AddComponent<MButton>();
    }

    [Fact]
    public void ToggleSlidesByTweenAndCircleDotFollowsFill()
    {
        var toggle = new GameObject("MToggle").AddComponent<MToggle>();
        toggle.slider = UI<Slider>("Slider", toggle);
        toggle.btnInteract = UI<Button>("Btn", toggle);
        var heard = new List<bool>();
        toggle.SetAction(heard.Add);
        toggle.Init(false);
        // Init(false) is followed by 0.2 s of frames so the slider's tween settles on its off
        // value before the check.
        EngineHost.Run(0.2f);
        Assert.Equal(0.519f, toggle.slider.value, 3);

        toggle.btnInteract.onClick.Invoke();
        // 0.05 s after the click the slider is expected partway, between 0.6 and 0.9, so it moves
        // by tween rather than jumping. Another 0.1 s lets it finish at 1 and report true to the
        // action exactly once.
        EngineHost.Step(0.05f);
        Assert.InRange(toggle.slider.value, 0.6f, 0.9f);
        EngineHost.Run(0.1f);
        Assert.Equal(1f, toggle.slider.value, 3);
        Assert.True(toggle.IsOn());
        Assert.Equal(new[] { true }, heard);

        var late = new GameObject("Late").AddComponent<MToggle>();
        late.btnInteract = UI<Button>("Btn", late);
        late.Init(true);
        EngineHost.Step(0.02f);
        // The slider is assigned only after Init and one frame, yet the toggle is still expected
        // to slide it to the on value.
        late.slider = UI<Slider>("Slider", late);
        EngineHost.Run(0.2f);
        Assert.Equal(1f, late.slider.value, 3);

        var circle = new GameObject("Circle").AddComponent<MProgressCircle>();
        circle.circleImg = UI<Image>("Img", circle);
        circle.bigDot = UI<RectTransform>("Big", circle);
        circle.smallDot = UI<RectTransform>("Small", circle);
        // With the default clockwise fill, a quarter puts the big dot at x 90, y 0 and keeps the
        // small dot shown. After the fill is switched to counter-clockwise, half puts it at y -90,
        // and any value past 1 hides both dots.
        circle.SetPerCent(0.25f);
        Assert.Equal(90f, circle.bigDot.anchoredPosition.x, 3);
        Assert.Equal(0f, circle.bigDot.anchoredPosition.y, 3);
        Assert.True(circle.smallDot.gameObject.activeSelf);
        circle.circleImg.fillClockwise = false;
        circle.SetPerCent(0.5f);
        Assert.Equal(-90f, circle.bigDot.anchoredPosition.y, 3);
        circle.SetPerCent(1.2f);
        Assert.False(circle.bigDot.gameObject.activeSelf);
        Assert.False(circle.smallDot.gameObject.activeSelf);
    }

    [Fact]
    public void MapInfoMarksProps()
    {
        var info = new GameObject("MapInfoView").AddComponent<MapInfoView>();
        info.btnClose = Btn("Close", info);
        info.btnRun = Btn("Run", info);
        UI<Text>("Amount", UI<Image>("Icon", info.btnRun));
        info.propContainer = new GameObject("Props").transform;
        var sample = UI<MapPropLine>("PropLine", info);
        sample.propName = UI<Text>("Name", sample);
        sample.toggleContainer = new GameObject("Marks").transform;
        sample.toggleContainer.SetParent(sample.transform);
        for (int i = 0; i < 3; i++) UI<Toggle>("Mark" + i, sample.toggleContainer);
        info.samplePropLine = sample.gameObject;
        // One frame runs the view's start-up, after which the sample line is expected to be hidden
        // so it can serve as a template.
        EngineHost.Step(0.1f);
        Assert.False(sample.gameObject.activeSelf);

        // AddPropName clones the sample into propContainer. The clone gets the name and turns on
        // the first two of the three marks, while the sample's own text stays empty. The energy
        // cost is read back at Icon/Amount, which is why the run button was built with that
        // hierarchy.
        info.AddPropName("Zombies", 2);
        info.SetRunEnergyCost(7);
        var line = info.propContainer.GetChild(0).GetComponent<MapPropLine>();
        Assert.True(line.gameObject.activeSelf);
        Assert.Equal("Zombies", line.propName.text);
        Assert.Equal(string.Empty, sample.propName.text);
        Assert.Equal(new[] { true, true, false }, System.Array.ConvertAll(new[] { 0, 1, 2 }, i => line.toggleContainer.GetChild(i).GetComponent<Toggle>().isOn));
        Assert.Equal("7", info.btnRun.transform.Find("Icon/Amount").GetComponent<Text>().text);
        info.btnClose.button.onClick.Invoke();
        Assert.False(info.gameObject.activeSelf);
    }

    [Fact]
    public void ItemRowsShowAmountsPricesAndLocks()
    {
        var req = new GameObject("RequireItem").AddComponent<RequireItem>();
        req.require = UI<Text>("Require", req);
        // With 2 held of 5 needed, the held count is wrapped in red; with 5 of 5 it turns green.
        req.SetRequire(5, 2);
        Assert.Equal("<color=red>2</color> / 5", req.require.text);
        req.SetRequire(5, 5);
        Assert.Equal("<color=green>5</color> / 5", req.require.text);

        var inv = new GameObject("InventoryItem").AddComponent<InventoryItem>();
        inv.icon = UI<Image>("Icon", inv);
        inv.amount = UI<Text>("Amount", inv);
        inv.durationBar = UI<Slider>("Duration", inv);
        inv.btn = UI<Button>("Btn", inv);
        inv.disableImg = UI<Image>("Disable", inv);
        int touched = 0;
        inv.SetOnTouch(() => touched++);
        // A frame runs before the click so anything the item wires up on its first frame is in
        // place.
        EngineHost.Step(0.1f);
        inv.btn.onClick.Invoke();
        Assert.Equal(1, touched);
        inv.SetAmount(3);
        Assert.Equal("3", inv.amount.text);
        // An amount of 1 hides the amount text rather than showing 1.
        inv.SetAmount(1);
        Assert.False(inv.amount.gameObject.activeSelf);
        inv.SetAmount(4);
        // The bar is hidden first, yet SetDuration is expected to show it again with the given
        // value. SetDisable then hides the icon, amount and bar together.
        inv.ShowDurationBar(false);
        inv.SetDuration(0.4f);
        Assert.True(inv.durationBar.gameObject.activeSelf);
        Assert.Equal(0.4f, inv.durationBar.value);
        inv.SetDisable(true);
        Assert.True(inv.disableImg.gameObject.activeSelf);
        Assert.False(inv.icon.gameObject.activeSelf || inv.amount.gameObject.activeSelf || inv.durationBar.gameObject.activeSelf);

        var bp = new GameObject("BluePrintItem").AddComponent<BluePrintItem>();
        bp.imgIcon = UI<Image>("Icon", bp);
        bp.lockImg = UI<Image>("Lock", bp);
        bp.btn = UI<Button>("Btn", bp);
        bp.imgIcon.color = new Color(0.2f, 0.4f, 0.6f, 1f);
        // Locking keeps the icon's red, green and blue and halves its alpha. Unlocking sets alpha
        // back to 1.
        bp.SetIsLock(true);
        Assert.True(bp.lockImg.gameObject.activeSelf);
        Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 0.5f), bp.imgIcon.color);
        bp.SetIsLock(false);
        Assert.Equal(1f, bp.imgIcon.color.a);

        // BuildVarItem lays out PriceItem rows cloned from the UI/PriceItem prefab.
        new GameObject("ResLoader").AddComponent<ResLoader>();
        // The prefab gets Icon and Amount children with an Image and a Text wired into PriceItem,
        // and it is registered only after a ResLoader object exists.
        var prefab = EngineHost.CreatePrefab("PriceItem");
        var pIcon = new GameObject("Icon");
        var pAmount = new GameObject("Amount");
        pIcon.transform.SetParent(prefab.transform);
        pAmount.transform.SetParent(prefab.transform);
        var price = prefab.AddComponent<PriceItem>();
        price.icon = pIcon.AddComponent<Image>();
        price.amount = pAmount.AddComponent<Text>();
        EngineHost.RegisterAsset("UI/PriceItem", prefab);
        var bv = new GameObject("BuildVarItem").AddComponent<BuildVarItem>();
        bv.priceContainer = new GameObject("Prices").transform;
        // The third argument picks the amount color: false gives red and true gives white. The
        // icon sprite is expected under SmallSize/ with the item's name.
        bv.AddPrice(ZMCConst.ObjID.StoneHatchet, 3, false);
        bv.AddPrice(ZMCConst.ObjID.StoneSpear, 2, true);
        Assert.Equal(2, bv.priceContainer.childCount);
        var p0 = bv.priceContainer.GetChild(0).GetComponent<PriceItem>();
        var p1 = bv.priceContainer.GetChild(1).GetComponent<PriceItem>();
        Assert.Equal("3", p0.amount.text);
        Assert.Equal(Color.red, p0.amount.color);
        Assert.Equal(Color.white, p1.amount.color);
        Assert.Equal("SmallSize/StoneSpear", p1.icon.sprite.name);
        // A reused row turns back from red.
        p0.SetAmount(9);
        Assert.Equal(Color.white, p0.amount.color);
    }

    [Fact]
    public void DragWidgetsForwardPointerEventsToTheirCallbacks()
    {
        var item = new GameObject("Item").AddComponent<DragableItem>();
        var calls = new List<string>();
        // The same delegate a goes into both the drag and pointer-enter lists, and each call tags
        // its output with the event's x position.
        System.Action<DragableItem, PointerEventData> a = (d, e) => calls.Add("a" + e.position.x);
        item.AddDragAction(a);
        item.AddDragAction((d, e) => calls.Add(d == item ? "b" : "?"));
        item.AddPointerEnterAction(a);
        item.AddPointerUpAction((d, e) => calls.Add("up"));
        var ev = new PointerEventData(null) { position = new Vector2(3, 0), delta = new Vector2(4, -2) };
        item.OnDrag(ev);
        item.OnPointerEnter(ev);
        item.OnPointerUp(ev);
        // Callbacks run in the order they were added and receive the item itself as their first
        // argument.
        Assert.Equal(new[] { "a3", "b", "a3", "up" }, calls);

        calls.Clear();
        // RemoveAction is expected to drop a from the drag callbacks only, since the enter
        // callback still fires it. After ClearAction, pointer up has nothing left to call.
        item.RemoveAction(a);
        item.OnDrag(ev);
        item.OnPointerEnter(ev);
        item.ClearAction();
        item.OnPointerUp(ev);
        Assert.Equal(new[] { "b", "a3" }, calls);

        var drag = new GameObject("Dragable").AddComponent<Dragable>();
        // OnDrag is called before any action is set and must not fail. Once an action is set, it
        // receives the event's delta, not its position.
        drag.OnDrag(ev);
        Vector2 moved = Vector2.zero;
        drag.SetActionOnDrag(v => moved = v);
        drag.OnDrag(ev);
        Assert.Equal(new Vector2(4, -2), moved);
    }

    /// <summary>
    /// Counts UpdateView calls so the test can see when the base view reacts to a model event.
    /// </summary>
    class ModelView : BaseView
    {
        public int updates;
        public override void UpdateView() { updates++; }
    }

    [Fact]
    public void ViewsFollowTheirModelAndLogsAppend()
    {
        var model = new object();
        var view = new GameObject("View").AddComponent<ModelView>();
        view.SetModel(model);
        EngineHost.Step(0.1f);
        // Only the event that carries the view's own model is expected to update it; the event
        // with a new object is ignored.
        EventManager.fire(ZMCConst.GameEvent.ModelChange.ToString(), model);
        EventManager.fire(ZMCConst.GameEvent.ModelChange.ToString(), new object());
        Assert.Equal(1, view.updates);
        Object.Destroy(view.gameObject);
        // Unity destroys objects at the end of the frame, so a step runs before the event is fired
        // again, and the destroyed view must not count it.
        EngineHost.Step(0.1f);
        EventManager.fire(ZMCConst.GameEvent.ModelChange.ToString(), model);
        Assert.Equal(1, view.updates);

        var basic = new GameObject("BasicView").AddComponent<BasicView>();
        basic.btnClose = Btn("Close", basic);
        bool closeFired = false;
        Evt.Ins.AutoRegister(ZMCConst.GameEvent.Input_CloseBasicView.ToString(), o => closeFired = true, new GameObject("l"));
        EngineHost.Step(0.1f);
        // Firing OnMainPlayerDie is expected to raise Input_CloseBasicView and hide the basic
        // view.
        Evt.Ins.Fire(ZMCConst.GameEvent.OnMainPlayerDie.ToString());
        Assert.True(closeFired);
        Assert.False(basic.gameObject.activeSelf);

        var dlog = new GameObject("DLog").AddComponent<DLog>();
        dlog.debugText = UI<Text>("Text", dlog);
        DLog.Ins.Append("one");
        DLog.Ins.Append("two");
        // Each Append puts a newline before its text, so the text starts with one.
        Assert.Equal("\none\ntwo", dlog.debugText.text);

        var md = new GameObject("MDebug").AddComponent<MDebug>();
        md.debugText = UI<Text>("Text", md);
        md.btnClose = UI<Button>("Close", md);
        md.btnCpy = UI<Button>("Copy", md);
        EngineHost.Step(0.1f);
        Assert.False(md.gameObject.activeSelf);
        MDebug.Ins.Log("hidden");
        Assert.False(md.gameObject.activeSelf);
        MDebug.enableDebug = true;
        MDebug.Ins.Log("a");
        MDebug.Ins.Log("b");
        Assert.True(md.gameObject.activeSelf);
        // Copy puts the logged lines on the clipboard, each ended by a newline. Close then clears
        // the text and hides the view. Logs sent while enableDebug was false left it hidden.
        md.btnCpy.onClick.Invoke();
        Assert.Equal("a\nb\n", UniClipboard.GetText());
        md.btnClose.onClick.Invoke();
        Assert.Equal(string.Empty, md.debugText.text);
        Assert.False(md.gameObject.activeSelf);
    }

    /// <summary>
    /// enableDebug is static and this class turns it on, so it is switched off before the base
    /// cleanup to keep it out of other tests.
    /// </summary>
    public override void Dispose()
    {
        MDebug.enableDebug = false;
        base.Dispose();
    }
}
