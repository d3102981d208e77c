using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh persistent data folder, and the engine torn down afterwards.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        EngineHost.logToConsole = false;
        EngineHost.SetPersistentDataPath(dataPath);
    }

    /// <summary>
    /// Starts the game as the example does and runs until the first scene after Bootstrap shows.
    /// </summary>
    protected static void Boot()
    {
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(ZMCConst.Const.SCENENAME_BOOTSTRAP);
        EngineHost.Run(2f);
    }

    /// <summary>
    /// What Unity forgets when the player stops: the views Crl found, the buses' tables.
    /// </summary>
    static void ResetStatics()
    {
        const BindingFlags statics = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
        foreach (Type t in typeof(GlobalController).Assembly.GetTypes())
        {
            if (t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(Crl<>))
            {
                t.BaseType.GetField("ins", statics).SetValue(null, null);
            }
        }
        foreach (Type bus in new[] { typeof(EventManager), typeof(Req), typeof(Evt) })
        {
            foreach (FieldInfo f in bus.GetFields(statics))
            {
                if (f.GetValue(null) is IDictionary table) table.Clear();
                else if (f.FieldType == bus) f.SetValue(null, null);
            }
        }
    }

    public virtual void Dispose()
    {
        EngineHost.Reset();
        ResetStatics();
        if (Directory.Exists(dataPath))
        {
            Directory.Delete(dataPath, true);
        }
    }
}
