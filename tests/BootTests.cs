/*
 * Boots the game twice against one fresh save folder: the first run lands in PlayerHome with a new
 * player's HUD, missions and a written playerdata.json, and the second lands in the world map.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZMCConst;

// The game boots from the Bootstrap scene as the example starts it.
public class BootTests : GameTest
{
    [Fact]
    public void FirstPlayLandsInPlayerHomeAndAStartWithASaveInWorldMap()
    {
        Boot();
        Assert.Equal(Const.SCENENAME_PLAYERHOME, SceneManager.GetActiveScene().name);
        Assert.True(PlayerSave.Ins.isFirstTimePlay);
        Assert.Equal("100", TPSView.Ins.hpValue.text);
        Assert.Equal("lvl : 1", TPSView.Ins.levelAmount.text);
        Assert.NotEmpty(PlayerSave.Ins.GetListMissions());
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(dataPath, "playerdata.json")));

        // Reset clears the engine but keeps dataPath, so the second Boot reads the save the first
        // one wrote.
        EngineHost.Reset();
        Boot();
        Assert.Equal(Const.SCENENAME_WORLDMAP, SceneManager.GetActiveScene().name);
        Assert.False(PlayerSave.Ins.isFirstTimePlay);
    }
}
