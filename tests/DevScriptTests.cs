/*
 * Runs small developer scripts on their own and checks what they log or change. The constructor
 * routes engine log messages into log so assertions read them in order, and Dispose unhooks it
 * before the shared teardown. Scripted builds each component on an inactive GameObject so the wire
 * callback sets its fields before activation runs its lifecycle methods.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The developers' test scripts run their Start/Update and log or act as written.
public class DevScriptTests : GameTest
{
    readonly List<string> log = new List<string>();

    public DevScriptTests()
    {
        EngineHost.onLog = (type, msg) => log.Add(msg);
    }

    public override void Dispose()
    {
        EngineHost.onLog = null;
        base.Dispose();
    }

    // Built inactive and wired before it wakes, as a scene holds it.
    static T Scripted<T>(System.Action<T> wire) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        T c = go.AddComponent<T>();
        wire(c);
        go.SetActive(true);
        return c;
    }

    [Fact]
    public void JsonScriptsLogWhatTheyWriteAndRead()
    {
        Scripted<TestUpgradeVersion>(c => { });
        Scripted<JSonPop>(c => { });
        var tester = Scripted<Tester>(c => { c.btnCreateData = new GameObject("b").AddComponent<Button>(); c.debug = new GameObject("d").AddComponent<Text>(); });
        EngineHost.Step(0.1f);

        Assert.StartsWith("jsonStr : ", log[0]);
        // "jsonStr : " is ten characters, so Substring(10) is the JSON itself, read back with
        // TestUpgradeVersion.baseJsonSetting.
        var slot = JsonConvert.DeserializeObject<SlotSave>(log[0].Substring(10), TestUpgradeVersion.baseJsonSetting);
        Assert.True(slot.Get<SlotConstraints>(ZMCConst.SaveProp.SlotConstraints.ToString()).Contain(ZMCConst.SlotConstraintsID.Hat));
        Assert.Equal(new[] { "ver2.common 99", "ver2.comAC.Get<int>() 99", "ver2.ver2Int 2", "ver2.ver2AC.Get<int>() 2" }, log.GetRange(1, 4));
        // The button logs nothing and leaves the debug text empty, so the log still holds five
        // entries.
        tester.btnCreateData.onClick.Invoke();
        Assert.Equal(string.Empty, tester.debug.text);
        Assert.Equal(5, log.Count);
    }

    [Fact]
    public void InputScriptsActOnKeysClicksAndToggles()
    {
        var btn = new GameObject("Btn").AddComponent<Button>();
        var action = Scripted<TestBtnAction>(c => c.btn = btn);
        // Turning the object off and on again must not add a second click handler: one click logs
        // "aahaha" once.
        action.gameObject.SetActive(false);
        action.gameObject.SetActive(true);
        btn.onClick.Invoke();
        Assert.Equal(new[] { "aahaha" }, log);

        var cube = new GameObject("Cube").AddComponent<Rigidbody>();
        cube.transform.rotation = Quaternion.Euler(0, 90, 0);
        Scripted<TestStaticCollision>(c => { c.cube1 = cube; c.speed = 2f; });
        // The first half second without keys leaves the cube still. With W held for 0.5 s at speed
        // 2 it moves 1 m along its forward, which the 90° yaw turns to +x, so x becomes 1 and z
        // stays 0.
        EngineHost.Step(0.5f);
        EngineHost.SetKey(KeyCode.W, true);
        EngineHost.Step(0.5f);
        Assert.Equal(1f, cube.position.x, 3);
        Assert.Equal(0f, cube.position.z, 3);

        var wall = new GameObject("Wall").AddComponent<MeshCollider>();
        Scripted<OnOffFeature>(c => c.collision = new[] { wall.gameObject });
        EngineHost.Step(0.1f);
        var late = new GameObject("Late").AddComponent<MeshCollider>();
        // The toggle reaches only colliders listed when the script started: wall is disabled, late
        // is not, and a second toggle re-enables wall.
        Evt.Ins.Fire(ZMCConst.GameEvent.OnToggle.ToString());
        Assert.False(wall.enabled);
        Assert.True(late.enabled);
        Evt.Ins.Fire(ZMCConst.GameEvent.OnToggle.ToString());
        Assert.True(wall.enabled);
    }

    [Fact]
    public void MeshScriptsTraceVerticesAndCopyWeights()
    {
        var mesh = new Mesh { vertices = new[] { new Vector3(5, 0, 0), new Vector3(1, 1, 0), new Vector3(-3, 0, 0) } };
        var skin = new GameObject("Skin").AddComponent<SkinnedMeshRenderer>();
        skin.sharedMesh = mesh;
        var marker = new GameObject("Marker").transform;
        var trace = Scripted<VertexTrace>(c => { c.m = skin; c.selectionMarker = marker; });
        trace.transform.position = new Vector3(1, 0, 0);
        EngineHost.Step(0.1f);
        // From (1,0,0) the vertices lie 4, 1 and 4 away, so the marker snaps to vertex 1 at
        // (1,1,0).
        Assert.Equal(new Vector3(1, 1, 0), marker.position);
        EngineHost.SetKey(KeyCode.M, true);
        EngineHost.Step(0.1f);
        EngineHost.SetKey(KeyCode.M, false);
        // From (-2,0,0) they lie 7, about 3.2 and 1 away, so vertex 2 is nearest. M is released
        // between presses so each press records one index, and the list is logged once the script
        // is destroyed.
        trace.transform.position = new Vector3(-2, 0, 0);
        EngineHost.Step(0.1f);
        EngineHost.SetKey(KeyCode.M, true);
        EngineHost.Step(0.1f);
        Object.Destroy(trace.gameObject);
        EngineHost.Step(0.1f);
        Assert.Equal("verIdx : 1,2,", log[0]);

        skin.sharedMesh.bindposes = new Matrix4x4[2];
        skin.bones = new[] { marker, skin.transform, marker };
        Scripted<VertexAssign>(c => c.desSKM = skin);
        EngineHost.Step(0.1f);
        // VertexAssign logs the bind-pose count 2 and bone count 3 of the renderer it was wired
        // to.
        Assert.Equal(new[] { "desSKM.sharedMesh.bindposes : 2", "desSKM.bones.Length : 3" }, log.GetRange(1, 2));

        var bodyWeights = new BoneWeight[750];
        bodyWeights[710] = new BoneWeight { boneIndex0 = 4, weight0 = 0.7f };
        var body = new GameObject("Body").AddComponent<SkinnedMeshRenderer>();
        body.sharedMesh = new Mesh { boneWeights = bodyWeights };
        var shirt = new GameObject("Shirt").AddComponent<SkinnedMeshRenderer>();
        shirt.sharedMesh = new Mesh { boneWeights = new BoneWeight[223] };
        Scripted<SkinWeightModier>(c => { c.scrMesh = body; c.meshToMod = shirt; });
        EngineHost.SetKey(KeyCode.U, true);
        // While U is held the shirt's weights are unchanged; the step after U is released copies
        // body weight 710 (bone 4, 0.7) into shirt weight 128.
        EngineHost.Step(0.1f);
        Assert.Equal(0f, shirt.sharedMesh.boneWeights[128].weight0);
        EngineHost.SetKey(KeyCode.U, false);
        EngineHost.Step(0.1f);
        Assert.Equal(4, shirt.sharedMesh.boneWeights[128].boneIndex0);
        Assert.Equal(0.7f, shirt.sharedMesh.boneWeights[128].weight0);
    }
}
