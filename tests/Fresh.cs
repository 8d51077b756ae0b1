using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs in a new engine run with its own persistent-data folder.
public abstract class Fresh : IDisposable
{
    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "logo-tests", Guid.NewGuid().ToString("N"));

    // The server stand-ins for every test: the editor's scene asks the bundle and catalogue hosts at
    // start (a test class with its own servers uses those).
    protected static Servers Shared => s_Servers.Value;
    static readonly Lazy<Servers> s_Servers = new Lazy<Servers>(() =>
    {
        var servers = new Servers();
        AppDomain.CurrentDomain.ProcessExit += (s, e) => servers.Dispose();
        return servers;
    });

    protected Fresh()
    {
        s_Servers.Value.Use();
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
