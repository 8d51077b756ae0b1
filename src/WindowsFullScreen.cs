using System;
using System.Collections;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Maximizes the player window through Win32, so it only works in a Windows build.
/// </summary>
public class WindowsFullScreen : MonoBehaviour
{
    private const int SW_MAXIMIZE = 3;
    private const float STANDART_DELAY = 0.3f;

    [DllImport("user32.dll", EntryPoint = "ShowWindow", CharSet = CharSet.Auto)]
    private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

    [DllImport("user32.dll", EntryPoint = "FindWindow")] public static extern IntPtr FindWindowByCaption(IntPtr ZeroOnly, string lpWindowName);
    [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")] static extern IntPtr GetForegroundWindow();

    public void SetFullScreen()
    {
        // The foreground window, as ResolutionSet moves it just before: the title is not the product
        // name alone once WindowTitleSet has added the version.
        ShowWindow(GetForegroundWindow(), SW_MAXIMIZE);
    }

    private static IEnumerator MaximizeAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        ShowWindow(GetForegroundWindow(), SW_MAXIMIZE);
    }
}
