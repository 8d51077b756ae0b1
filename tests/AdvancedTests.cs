/*
 * Drives the Advanced scene end to end: entering it from FirstScene, timing a preview with and
 * without looping, and rendering a video through ffmpeg. The render test first targets a folder
 * that does not exist to check the error path. It then renders into Folder under a decimal-comma
 * culture and reads the file back with ffprobe.
 */
using System.Diagnostics;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J3 loading the editor, J4 preview, J5 render, through the Advanced scene.
public class AdvancedTests : Fresh
{
    [Fact]
    public void ProjectTypeAdvancedLoadsTheEditor()
    {
        Scenes.SceneList.Register();
        EngineLoop.LoadScene("FirstScene");
        Ui.Settle();
        // The licensing stand-in refuses every key, so the panel the gate's "LoadScene" shows is shown by hand.
        Ui.Find("Canvas/ProjectType").SetActive(true);
        Ui.Click("Canvas/ProjectType/Advanced");
        Assert.Equal("Advanced", EngineLoop.ActiveScene);
        Assert.True(Ui.Shown("Canvas/TopBar/Play"));
        Assert.NotNull(GameController.Instance);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PreviewStopsAfterTheDurationOrLoops(bool loop)
    {
        EditorParts.Build();
        int passes = 0;
        Application.logMessageReceived += Count;
        void Count(string message, string trace, LogType type) { if (message.StartsWith("InGenerateAnim")) passes++; }
        Ui.Type(EditorParts.Duration, "1");
        Ui.Find("Canvas/EditorSettings/Panel/LoopPreview").GetComponent<Toggle>().isOn = loop;
        Ui.Click("Canvas/TopBar/Play");
        EngineLoop.RunFor(0.5f);
        Assert.True(GameController.Instance.IsPlay);
        // 0.5 + 1.5 = 2 seconds have now run against a 1-second duration, so a looping preview
        // should have logged its marker three times and a single run only once.
        EngineLoop.RunFor(1.5f);
        // Detached before asserting, so the static log event stops calling into this test's
        // counter.
        Application.logMessageReceived -= Count;
        Assert.Equal(loop, GameController.Instance.IsPlay);
        Assert.Equal(loop ? 3 : 1, passes);
    }

    [Fact]
    public void RenderWritesDurationTimesFpsFramesAtTheChosenResolution()
    {
        EditorParts.Build();
        // Index 2 on both dropdowns; the ffprobe check expects 854x480, and 36 frames over 1.5
        // seconds means 24 frames per second.
        Ui.Find("Canvas/RecordingSettings/Resolution").GetComponent<Dropdown>().value = 2;
        Ui.Find("Canvas/RecordingSettings/Framerate").GetComponent<Dropdown>().value = 2;
        Ui.Type(EditorParts.Duration, "1.5");
        // ffmpeg can't write into a folder that does not exist: an error, and nothing finished.
        OpenFileDialog.Input = new StringReader(Path.Combine(Folder, "missing", "out") + "\n");
        Ui.Click("Canvas/TopBar/Render");
        // Bounded at 200 passes, so a render that never reports fails the assertion below instead
        // of hanging.
        for (int i = 0; i < 200 && !Ui.Shown("Canvas/MessagePopup(Clone)"); i++) Ui.Settle();
        Assert.Equal("Render Error", Ui.Text("Canvas/MessagePopup(Clone)/Title"));
        Assert.False(Ui.Shown("Canvas/RenderingPopUp/Window") || Ui.Shown("Canvas/Notifications/Unread"));

        var file = Path.Combine(Folder, "out");
        OpenFileDialog.Input = new StringReader(file + "\n");
        // Under a locale with a decimal comma, too.
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Ui.Click("Canvas/TopBar/Render");
            for (int i = 0; i < 200 && !Ui.Shown("Canvas/RenderingPopUp/Window"); i++) Ui.Settle();
        }
        finally { CultureInfo.CurrentCulture = culture; }

        Assert.True(Ui.Shown("Canvas/Notifications/Unread"));
        Assert.True(Ui.Find("Canvas/TopBar/Render").GetComponent<Button>().IsInteractable());
        // The renderer adds .mp4 to the chosen path; -count_frames makes nb_read_frames a decoded
        // count, and csv=p=0 prints bare width,height,frames.
        var probe = Process.Start(new ProcessStartInfo("ffprobe", "-v error -count_frames -select_streams v -show_entries stream=width,height,nb_read_frames -of csv=p=0 \"" + file + ".mp4\"") { RedirectStandardOutput = true });
        Assert.Equal("854,480,36", probe.StandardOutput.ReadToEnd().Trim());
    }
}
