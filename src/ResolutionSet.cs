/*
 * Keeps the window's resolution in step with fullscreen toggles and resizing, using two Win32
 * calls to position the foreground window. Start can move the window to the origin and hand over
 * to WindowsFullScreen, then records the current size. Each LateUpdate compares the fullscreen
 * flag and size with that record, reapplies a resolution on any change and updates the record, so
 * each change is handled once.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class ResolutionSet : MonoBehaviour {

    [DllImport("user32.dll")]
    static extern bool SetWindowPos(IntPtr hwnd, int hWndInsertAfter, int x, int y, int cx, int cy, int wFlags);

    [DllImport("user32.dll")]
    static extern IntPtr GetForegroundWindow();

    private Vector2 _lastScreenResolution;
    private bool _lastIsFullScreen;

    public bool IsFullScreen = false;

 
    public static void SetWindowPosition(int x, int y, int resX = 0, int resY = 0)
    {
        var window = GetForegroundWindow();
        // A zero width or height makes the product zero and sends flag 1, which keeps the current
        // size; Start's call with (0, 0) therefore only moves the window to the top-left.
        SetWindowPos(window, 0, x, y, resX, resY, resX*resY != 0? 0 :1 ); //0x1 is SWP_NOSIZE so nWidth and nHeight are ignored
    }

    // Use this for initialization
    void Start () {
        if (IsFullScreen) {
            SetWindowPosition(0, 0);

            WindowsFullScreen script = GetComponent<WindowsFullScreen>();
            script.SetFullScreen();
        }

        // Recorded so that the first LateUpdate compares against the size at startup.
        UpdateLastResolution();
    }

    /// <summary>
    /// Half a second after starting, it leaves fullscreen and requests the earlier size in windowed
    /// mode each frame until Unity reports fullscreen off, then records the size.
    /// </summary>
    private System.Collections.IEnumerator WaitForScreenChange(bool fullscreen) {
        yield return new WaitForSeconds(0.5f);
        int width = Screen.width;
        int height = Screen.height;
        Screen.fullScreen = false;

        while (Screen.fullScreen) {
            Debug.LogError("Screee.fullScreen - " + Screen.fullScreen);
            Screen.SetResolution(width, height, false);
            yield return new WaitForEndOfFrame();
        }
        Debug.LogError("!Full Screen");
        UpdateLastResolution();
        yield break;
    }

    /// <summary>
    /// Skips two frames so the resize settles, then waits up to 5 seconds for the size to change.
    /// On the first change it applies resolution once; if nothing changes it gives up.
    /// </summary>
    System.Collections.IEnumerator SetResolutionAfterResize(Vector2 resolution) {
        float timer = 5f;
        float startTime = Time.time;
        yield return null;
        yield return null;
        int x = Screen.width;
        int y = Screen.height;
        while (Time.time - startTime < timer) {
            if (x != Screen.width || y != Screen.height) {
                Screen.SetResolution((int)resolution.x, (int)resolution.y, false);
                yield break;
            }
            yield return null;
        }

        yield break;
    }


    // Update is called once per frame
    void LateUpdate () {
       // Windowed to fullscreen uses the monitor's current resolution; fullscreen to windowed
       // keeps the window's present size; otherwise a plain size change is reapplied as it is.
       // Each branch then refreshes the record.
       if (_lastIsFullScreen != Screen.fullScreen && !_lastIsFullScreen)
       {
                Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, Screen.fullScreen);
                UpdateLastIsFullScreen();
       }
       else if (_lastIsFullScreen != Screen.fullScreen && _lastIsFullScreen)
       {
                Screen.SetResolution(Screen.width, Screen.height, Screen.fullScreen);
                UpdateLastIsFullScreen();
       }
       else if (_lastScreenResolution.x != Screen.width || _lastScreenResolution.y != Screen.height)
       {
                Screen.SetResolution(Screen.width, Screen.height, Screen.fullScreen);
                UpdateLastResolution();
       }
    }

    private void UpdateLastResolution() {
        _lastScreenResolution = new Vector2(Screen.width, Screen.height);
    }

    private void UpdateLastIsFullScreen() {
        // Also records the size, so the size branch does not fire on the next frame for the same
        // switch.
        _lastIsFullScreen = Screen.fullScreen;
        UpdateLastResolution();
    }
}
