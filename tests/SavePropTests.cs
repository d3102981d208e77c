/*
 * Checks that SavePropUtil getters create defaults on first read and that setters persist,
 * including through a JSON round trip with GlobalController.jsonSettings. The slot tests check
 * constraints, emptiness and the version number after loading, and that a version-one slot still
 * loads its amount. The constructor puts a GlobalController in the scene before each test.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using ZMCConst;

// Save properties get their defaults on first read and keep what is written, through JSON too.
public class SavePropTests : GameTest
{
    public SavePropTests()
    {
        new GameObject("GlobalController").AddComponent<GlobalController>();
    }

    /// <summary>
    /// IsParsingJson is static and set only around deserialization; an exception would leave it
    /// set.
    /// </summary>
    static T RoundTrip<T>(T value)
    {
        string json = JsonConvert.SerializeObject(value, GlobalController.jsonSettings);
        SlotSave.IsParsingJson = true;
        T back = JsonConvert.DeserializeObject<T>(json, GlobalController.jsonSettings);
        SlotSave.IsParsingJson = false;
        return back;
    }

    [Fact]
    public void DefaultsAreCreatedOnFirstReadAndKeptThroughJson()
    {
        var util = SavePropUtil.Ins;
        var bs = new BaseSave(ObjID.StoneHatchet);
        Assert.Equal(Vector3.one, util.GetScale(bs));
        Assert.Equal(Vector3.zero, util.GetPosition(bs));
        Assert.Equal(BodyPart.None, util.GetLostLimp(bs));
        Assert.False(util.IsLootOpened(bs));
        Assert.Equal(0L, util.GetLastTime(bs));
        // LastTime starts at 0, so adding 5 through its ACValue2 gives 5.
        Assert.Equal(5L, (bs.Get<ACValue2>(SaveProp.ACLong_LastTime.ToString()) + 5L).Get<long>());
        // The vehicle slot is created once on first read and returned again after that.
        Assert.Same(util.GetVehicleSlot(bs), util.GetVehicleSlot(bs));
        util.GetListCfg(bs).Add(new ConfigProperty());
        // The config list is stored on first read, so an item added to it is still there on the
        // next read.
        Assert.Single(util.GetListCfg(bs));

        util.SetPosition(bs, new Vector3(1, 2, 3));
        // A second SetPosition overwrites the first; of the two SetReplaceObjID calls, the round
        // trip keeps StonePickaxe, the first.
        util.SetPosition(bs, new Vector3(4, 5, 6));
        util.SetReplaceObjID(bs, ObjID.StonePickaxe);
        util.SetReplaceObjID(bs, ObjID.StoneSpear);
        util.SetLootOpened(bs, true);
        util.SetVarID(bs, BuildVarID.Original);
        util.GetVehicleSlot(bs).ContentSave = new BaseSave(ObjID.StoneSpear);
        util.GetVehicleSlot(bs).SetAmount(3);

        BaseSave back = RoundTrip(bs);
        Assert.Equal(new Vector3(4, 5, 6), util.GetPosition(back));
        Assert.Equal(ObjID.StonePickaxe, util.GetReplaceObjID(back));
        Assert.True(util.IsLootOpened(back));
        Assert.Equal(BuildVarID.Original, util.GetVarID(back));
        Assert.Single(util.GetListCfg(back));
        SlotSave vehicleSlot = util.GetVehicleSlot(back);
        Assert.False(vehicleSlot.IsEmpty());
        Assert.Equal(3, vehicleSlot.GetAmount());
        // The vehicle slot survives JSON with its content, amount 3 and non-empty state.
        Assert.Equal(ObjID.StoneSpear, vehicleSlot.ContentSave.objID);
    }

    [Fact]
    public void SlotKeepsConstraintsAndEmptinessThroughJson()
    {
        SlotSave hat = SlotSave.Create(SlotConstraintsID.Hat);
        SlotSave free = SlotSave.Create();
        Assert.True(hat.IsEmpty());
        // A slot created without constraints reports null, not an empty set.
        Assert.Null(SavePropUtil.Ins.GetSlotConstraints(free));

        var back = RoundTrip(new List<SlotSave> { hat, free });
        Assert.True(back[0].IsEmpty());
        Assert.True(SavePropUtil.Ins.GetSlotConstraints(back[0]).Contain(SlotConstraintsID.Hat));
        // The hat slot accepts Hat and rejects Top after the round trip.
        Assert.False(SavePropUtil.Ins.GetSlotConstraints(back[0]).Contain(SlotConstraintsID.Top));
        Assert.Null(SavePropUtil.Ins.GetSlotConstraints(back[1]));
        // After loading, the slot's version reads 2.
        Assert.Equal(2, back[1].GetVersion());
    }

    [Fact]
    public void VersionOneSlotLoadsItsAmount()
    {
        // JSON with no version field is read as version one; the amount of 5 is kept, and the slot
        // then reports version 2.
        string v1 = "{\"isEmpty\": false, \"amount\": 5}";
        SlotSave slot = JsonConvert.DeserializeObject<SlotSave>(v1, GlobalController.jsonSettings);
        Assert.Equal(5, slot.GetAmount());
        Assert.Equal(2, slot.GetVersion());
        Assert.False(slot.IsEmpty());
    }
}
