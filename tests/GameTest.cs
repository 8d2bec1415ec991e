using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The game keeps static state: tests run one at a time, each from a reset stand-in and its own data folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected static readonly string Root = FindRoot();
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected readonly List<string> Errors = new List<string>();   // error and exception log lines

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
        EngineHost.Reset();   // keeps the three below, so each test sets them and Dispose clears them
        EngineHost.Quiet = true;
        EngineHost.SceneLoader = Program.LoadScene;
        EngineHost.LogWritten = (kind, text) => { if (kind == "Error" || kind == "Exception") Errors.Add(text); };
        Unibiller.ResetForTest();
        BMR2_SaveDataManager.BMR2_ProfileData = null;
        EngineHost.ResourceRoots.Clear();
        EngineHost.ResourceRoots.Add(Path.Combine(Root, "Resources"));
    }

    public virtual void Dispose()
    {
        EngineHost.Reset();
        EngineHost.Quiet = false;
        EngineHost.SceneLoader = null;
        EngineHost.LogWritten = null;
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }

    static string FindRoot([CallerFilePath] string here = "") => Path.GetDirectoryName(Path.GetDirectoryName(here));
}
