using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs in a new engine run with its own persistent-data folder.
public abstract class Fresh : IDisposable
{
    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "logo-tests", Guid.NewGuid().ToString("N"));

    protected Fresh()
    {
        Directory.CreateDirectory(Folder);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Folder);
        EngineLoop.Reset();
        EngineLoop.FrameStep = 0.05f;
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        try { Directory.Delete(Folder, true); } catch (IOException) { }
    }
}
