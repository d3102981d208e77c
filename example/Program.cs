// The host's part (stands in for the Unity player): registers the scenes, loads Bootstrap, runs frames, prints the log and the screen.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        string dataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "zombie-survival-example");
        if (System.IO.Directory.Exists(dataPath)) System.IO.Directory.Delete(dataPath, true);
        EngineHost.SetPersistentDataPath(dataPath);
        Scenes.Register();
        SceneManager.LoadScene(ZMCConst.Const.SCENENAME_BOOTSTRAP);
        EngineHost.Run(4f);
        Console.WriteLine("== screen: " + SceneManager.GetActiveScene().name);
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            if (!string.IsNullOrEmpty(text.text)) Console.WriteLine(text.name + ": " + text.text.Trim());
        }
    }
}
