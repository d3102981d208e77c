using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene changes: fires OnLoadingScene with the scene name, loads the scene, and once it has loaded
/// runs transitCB and then onLoaded. A later LoadScene before the load completes replaces the
/// callbacks waiting.
/// </summary>
public class ChangeSceneCrl : Crl<ChangeSceneCrl>
{
    string loadingSceneName;
    Action transitCB;
    Action onLoaded;

    public void LoadScene(string sceneName, Action transitCB = null, Action onLoaded = null)
    {
        loadingSceneName = sceneName;
        this.transitCB = transitCB;
        this.onLoaded = onLoaded;
        Evt.Ins.Fire(ZMCConst.GameEvent.OnLoadingScene.ToString(), sceneName);
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.LoadScene(sceneName);
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name != loadingSceneName)
        {
            return;
        }
        SceneManager.sceneLoaded -= OnSceneLoaded;
        loadingSceneName = null;
        Action transit = transitCB;
        Action loaded = onLoaded;
        transitCB = null;
        onLoaded = null;
        if (transit != null)
        {
            transit();
        }
        if (loaded != null)
        {
            loaded();
        }
    }
}
