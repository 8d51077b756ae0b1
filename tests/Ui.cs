using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Drives a scene as the player does: find by hierarchy path, click, type; runs frames until
// requests and scene loads are done.
static class Ui
{
    public static GameObject Find(string path)
    {
        return EngineLoop.SceneObjects().FirstOrDefault(g => PathOf(g) == path);
    }

    static string PathOf(GameObject go)
    {
        var p = Segment(go.transform);
        for (var t = go.transform.parent; t != null; t = t.parent) p = Segment(t) + "/" + p;
        return p;
    }

    // As the player names them: of siblings that share a name, the second is "name[2]", ...
    static string Segment(Transform t)
    {
        int n = 1;
        for (int i = 0; t.parent != null && t.parent.GetChild(i) != t; i++) if (t.parent.GetChild(i).name == t.name) n++;
        return n == 1 ? t.name : t.name + "[" + n + "]";
    }

    public static bool Shown(string path) { var go = Find(path); return go != null && go.activeInHierarchy; }
    public static string Text(string path) { Assert.True(Shown(path), path + " is not shown"); return Find(path).GetComponent<Text>().text; }

    public static void Click(string path)
    {
        Assert.True(Shown(path), path + " is not shown");
        var button = Find(path).GetComponent<Button>();
        Assert.True(button.IsInteractable(), path + " can't be clicked");
        button.OnPointerClick(null);
        Settle();
    }

    public static void Type(string path, string text)
    {
        Assert.True(Shown(path), path + " is not shown");
        var input = Find(path).GetComponent<InputField>();
        EventSystem.current.SetSelectedGameObject(input.gameObject, null);
        input.text = text;
        EventSystem.current.SetSelectedGameObject(null, null);
        Settle();
    }

    public static void Settle(int frames = 5)
    {
        var clock = Stopwatch.StartNew();
        // One frame more once nothing is busy, so that what the last request made has started, as
        // it has before a user's next action.
        for (int i = 0, quiet = 0; (i < frames || quiet < 2) && clock.Elapsed.TotalSeconds < 20 && !EngineLoop.HasQuit; i++)
        {
            EngineLoop.RunFrame();
            if (EngineLoop.Busy) { quiet = 0; System.Threading.Thread.Sleep(5); }
            else quiet++;
        }
    }
}

// The server stand-ins, started once for the tests that need them.
public sealed class Servers : IDisposable
{
    readonly Process m_Process;
    public readonly int Port;

    public Servers()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start(); Port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
        m_Process = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Servers.dll") + " " + Port)
            { RedirectStandardOutput = true, RedirectStandardError = true });
        m_Process.ErrorDataReceived += (s, e) => { };
        m_Process.BeginErrorReadLine();
        m_Process.StandardOutput.ReadLine();
    }

    public void Use() { Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "licensing.example=127.0.0.1:" + Port + ",assets.service.example=127.0.0.1:" + Port + ",account.membership.example=127.0.0.1:" + Port
        + ",bundles.example=127.0.0.1:" + Port + ",animations.example=127.0.0.1:" + Port); }
    public static void Unreachable() { Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "licensing.example=127.0.0.1:1,assets.service.example=127.0.0.1:1,account.membership.example=127.0.0.1:1"
        + ",bundles.example=127.0.0.1:1,animations.example=127.0.0.1:1"); }

    public void Dispose() { try { m_Process.Kill(); } catch (InvalidOperationException) { } }
}
