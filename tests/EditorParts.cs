using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The Advanced scene as the player loads it, its paths, and the user's hand on its toggles and sliders.
static class EditorParts
{
    public const string Cells = "Canvas/Filters/List/Content/", Settings = "Canvas/FilterSettings/Content/",
        Duration = "Canvas/Project/Duration/Field", Rows = "Canvas/Project/TimeLine/Content/";

    public static void Build()
    {
        // A new run loads the filter lists again; the containers keep them in statics.
        foreach (var type in new[] { typeof(FilterDataContainer), typeof(FilterSettingsContainer) })
            type.GetField("msSharedInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Scenes.SceneList.Register();
        EngineLoop.LoadScene("Advanced");
        Ui.Settle();
    }

    // ---- the user's hand

    public static void Switch(string path)
    {
        Assert.True(Ui.Shown(path), path + " is not shown");
        var toggle = Ui.Find(path).GetComponent<Toggle>();
        Assert.True(toggle.IsInteractable(), path + " can't be switched");
        toggle.OnPointerClick(null);
        Ui.Settle();
    }

    public static void Drag(string path, float value)
    {
        Assert.True(Ui.Shown(path), path + " is not shown");
        var slider = Ui.Find(path).GetComponent<Slider>();
        Assert.True(slider.IsInteractable(), path + " can't be dragged");
        slider.value = value;
        Ui.Settle();
    }
}
