// Stand-in for WindowTitle, which sets the window caption: the window is the host's, so the title is only kept and logged.
using UnityEngine;

public static class WindowTitle
{
    public static string Title { get; private set; }

    public static void SetTitle(string title)
    {
        Title = title;
        Debug.Log("Window title: " + title);
    }
}
