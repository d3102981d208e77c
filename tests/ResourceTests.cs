/*
 * Checks the two resource loaders. ResLoader caches each asset by path under the current group
 * name and unloads either a whole group or a single path. ResMan loads registered assets, logs an
 * error for each missing path and announces the names it frees through OnAssetStartToUnLoad.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Resource loading through ResLoader and ResMan.
public class ResourceTests : GameTest
{
    [Fact]
    public void ResLoaderCachesByPathAndUnloadsByGroup()
    {
        // The component must exist before ResLoader.Ins is used below.
        new GameObject("ResLoader").AddComponent<ResLoader>();

        ResLoader.SetResourceGroupName("home");
        var cfg = ResLoader.Ins.Load<TextAsset>("Config");
        // The third argument files Mapping under "shared", so unloading "home" keeps it.
        var map = ResLoader.Ins.Load<TextAsset>("Mapping", true, "shared");
        Assert.Contains("{", cfg.text);
        Assert.Same(cfg, ResLoader.Ins.Load<TextAsset>("Config", false));
        Assert.Null(ResLoader.Ins.Load<TextAsset>("UI/Nothing"));

        // Unloading the group drops its entries and the engine's copy: the next load is a new asset.
        ResLoader.Ins.UnloadResGroup("home");
        // Resetting the group name keeps the reload below out of "home".
        ResLoader.SetResourceGroupName(string.Empty);
        Assert.NotSame(cfg, ResLoader.Ins.Load<TextAsset>("Config"));
        Assert.Same(map, ResLoader.Ins.Load<TextAsset>("Mapping"));
        ResLoader.Ins.UnLoad("Mapping");
        // UnLoad by path drops one entry, so the next load returns a new asset.
        Assert.NotSame(map, ResLoader.Ins.Load<TextAsset>("Mapping"));
    }

    [Fact]
    public void ResManKeepsFirstGroupLogsMissesAndAnnouncesUnload()
    {
        var errors = new List<string>();
        EngineHost.onLog = (type, msg) => { if (type == LogType.Error) errors.Add(msg); };
        var prefab = EngineHost.CreatePrefab("Zombie");
        EngineHost.RegisterAsset("Prefabs/Zombie", prefab);

        Assert.Same(prefab, ResMan.Ins.LoadOrGet("Prefabs/Zombie", "map1"));
        // A second group asking for a loaded path gets the same prefab; the path stays under the
        // first group, "map1".
        Assert.Same(prefab, ResMan.Ins.LoadOrGet("Prefabs/Zombie", "map2"));
        Assert.Null(ResMan.Ins.LoadOrGet("Prefabs/Missing", "other"));
        Assert.Null(ResMan.Ins.LoadOrGet("Prefabs/Missing"));
        // Each miss logs one error, so two misses give two identical messages.
        Assert.Equal(2, errors.Count);
        Assert.All(errors, e => Assert.Equal("Can not get res at path : Prefabs/Missing", e));

        object fired = null;
        Evt.Ins.AutoRegister(ZMCConst.GameEvent.OnAssetStartToUnLoad.ToString(), o => fired = o, new GameObject("l"));
        ResMan.Ins.UnLoad("map2");
        // Unloading "map2" alone frees nothing, so the announced list is empty.
        Assert.Empty((List<string>)fired);
        ResMan.Ins.UnLoad("map1", "map2", "other");
        Assert.Equal(new[] { "Zombie" }, (List<string>)fired);
    }

    public override void Dispose()
    {
        // The log hook is static; clearing it stops later tests from adding to this test's list.
        EngineHost.onLog = null;
        base.Dispose();
    }
}
