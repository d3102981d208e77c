/*
 * Exercises the three message buses: Evt, keyed by event name and tied to owner objects;
 * EventManager, with pooled events and single responders; and Req, with global or per-object
 * handlers and notifications. The tests register against destroyable GameObjects and step the
 * engine so destroyed owners are dropped before the next call.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The event and request buses.
public class BusTests : GameTest
{
    [Fact]
    public void EvtDeliversToRegisteredObjectsUntilTheyAreDestroyed()
    {
        var listener = new GameObject("listener");
        var received = new List<object>();
        Evt.Ins.AutoRegister("Bus_Hit", received.Add, listener);
        Evt.Ins.RegisterOnce("Bus_Hit", o => received.Add("once"));

        // With two arguments the listener receives an object[], and with one it receives the value
        // itself. The once handler runs only on the first Fire, which puts "once" between the
        // array and "b".
        Evt.Ins.Fire("Bus_Hit", "a", 2);
        Evt.Ins.Fire("Bus_Hit", "b");
        Assert.Equal(new object[] { "a", 2 }, (object[])received[0]);
        Assert.Equal(new object[] { "once", "b" }, received.GetRange(1, 2));

        Object.Destroy(listener);
        // The step lets the destroyed listener be dropped, so the third Fire reaches nobody and
        // the count stays 3.
        EngineHost.Step(0.1f);
        Evt.Ins.Fire("Bus_Hit", "c");
        Assert.Equal(3, received.Count);
    }

    [Fact]
    public void EvtCachedEventReachesLateRegistrantsUntilTheSenderGoes()
    {
        var sender = new GameObject("sender");
        // FireCached keeps the value with its sender, so a listener registered afterwards gets 7
        // at once.
        Evt.Ins.FireCached("Bus_Cached", 7, sender);
        object got = null;
        Evt.Ins.AutoRegister("Bus_Cached", o => got = o, new GameObject("late"));
        Assert.Equal(7, got);

        Object.Destroy(sender);
        EngineHost.Step(0.1f);
        got = null;
        Evt.Ins.AutoRegister("Bus_Cached", o => got = o, new GameObject("later"));
        Assert.Null(got);
    }

    [Fact]
    public void EventManagerPoolsForOneLateListenerOnNextFrame()
    {
        var heard = new List<object>();
        System.Action<object> listener = heard.Add;
        EventManager.fire("Bus_Pool", "pooled", true);
        // Registering the same delegate twice adds it once, so "pooled" arrives a single time, and
        // only after two engine steps rather than on registration.
        EventManager.registerIfNotRegister("Bus_Pool", listener);
        EventManager.registerIfNotRegister("Bus_Pool", listener);
        Assert.Empty(heard);
        EngineHost.Step(0.1f);
        EngineHost.Step(0.1f);
        Assert.Equal(new object[] { "pooled" }, heard);

        EventManager.fire("Bus_Pool", "live");
        EventManager.removeListener("Bus_Pool", listener);
        EventManager.fire("Bus_Pool", "gone");
        Assert.Equal(new object[] { "pooled", "live" }, heard);

        EventManager.fire("Bus_Pool", "first", true);
        EventManager.fire("Bus_Pool", "second", true);
        // Two pooled fires keep only the latest, so both late listeners hear "second" and neither
        // hears "first".
        EventManager.registerIfNotRegister("Bus_Pool", o => heard.Add("a:" + o));
        EventManager.registerIfNotRegister("Bus_Pool", o => heard.Add("b:" + o));
        EngineHost.Step(0.1f);
        EngineHost.Step(0.1f);
        Assert.Equal(new object[] { "a:second", "b:second" }, heard.GetRange(2, 2));

        EventManager.RegisterResponse("Bus_Ask", d => (int)d * 2);
        // The first responder for a key stays and the second is ignored, so 5 becomes 10; after
        // removal Request gives default(int).
        EventManager.RegisterResponse("Bus_Ask", d => 0);
        Assert.Equal(10, EventManager.Request<int>("Bus_Ask", 5));
        EventManager.RemoveResponse("Bus_Ask");
        Assert.Equal(0, EventManager.Request<int>("Bus_Ask", 5));
    }

    [Fact]
    public void ReqAnswersGlobalPerObjectAndNotifies()
    {
        var owner = new GameObject("owner");
        Req.Ins.RegisterHandle("Bus_Global", d => (int)d[0] + 1, owner);
        Assert.Equal(4, Req.Ins.Get("Bus_Global", 3));
        Assert.Equal("none", Req.Ins.GetDefaut("Bus_Missing", null, "none"));

        var target = new GameObject("target");
        Req.Ins.RegisterHandle(target, "Bus_HP", d => 42);
        // Per-object handles also keep the first registration; asking another object falls back to
        // the given default -1.
        Req.Ins.RegisterHandle(target, "Bus_HP", d => 0);
        Assert.Equal(42, Req.Ins.Get<int>(target, "Bus_HP"));
        Assert.Equal(-1, Req.Ins.Get<int>(owner, "Bus_HP", null, -1));

        var notified = new List<object>();
        Req.Ins.RegisterNotify(target, "Bus_Ping", d => { notified.Add(d[0]); return null; });
        Req.Ins.Notify(target, "Bus_Ping", "hi");
        Req.Ins.Notify(owner, "Bus_Ping", "not me");
        Assert.Equal(new object[] { "hi" }, notified);

        Object.Destroy(owner);
        Object.Destroy(target);
        EngineHost.Step(0.1f);
        // Destroying the owner drops its global handle, and a handle registered with a null owner
        // works afterwards.
        Assert.Null(Req.Ins.Get("Bus_Global", 3));
        Assert.Equal(-1, Req.Ins.Get<int>(target, "Bus_HP", null, -1));
        Req.Ins.Notify(target, "Bus_Ping", "after");
        Assert.Single(notified);
        Req.Ins.RegisterHandle("Bus_Global", d => "again", null);
        Assert.Equal("again", Req.Ins.Get("Bus_Global"));
    }
}
