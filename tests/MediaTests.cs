/*
 * Exercises the Advanced scene's audio, video and image imports with real files that the ffmpeg
 * command line makes in the test's Folder. Results are checked on the scene objects and, where
 * needed, with ffprobe. Make runs ffmpeg with the given arguments and the output path last. Choose
 * answers the open-file dialog with a path and clicks a button. Until settles frames until a
 * condition holds or 400 tries pass, then asserts it. Probe gives a file's stream types joined by
 * commas, such as "video,audio".
 */
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

// J6 soundtrack, J7 video on a plane, J8 image on a plane with its sliders and Clear, through the
// Advanced scene, with media made by ffmpeg.
public class MediaTests : Fresh
{
    public MediaTests()
    {
        EditorParts.Build();
    }

    string Make(string name, string args)
    {
        var path = Path.Combine(Folder, name);
        // -nostdin keeps ffmpeg off the console, and -y overwrites an existing output. WaitForExit
        // blocks until ffmpeg ends, so the file is complete when the path is returned.
        Process.Start("ffmpeg", "-nostdin -loglevel error -y " + args + " \"" + path + "\"").WaitForExit();
        return path;
    }

    static void Choose(string button, string path)
    {
        OpenFileDialog.Input = new StringReader(path + "\n");
        Ui.Click(button);
    }

    // ffmpeg runs while the code polls it with WaitForSeconds.
    static void Until(Func<bool> done)
    {
        // The assert after the loop fails the test if the condition is still false after 400
        // frames.
        for (int i = 0; i < 400 && !done(); i++) Ui.Settle();
        Assert.True(done());
    }

    static string Probe(string file)
    {
        var probe = Process.Start(new ProcessStartInfo("ffprobe", "-v error -show_entries stream=codec_type -of csv=p=0 \"" + file + "\"") { RedirectStandardOutput = true });
        // csv=p=0 prints one bare codec_type per stream, one per line, and the lines are joined
        // with commas.
        return probe.StandardOutput.ReadToEnd().Trim().Replace("\n", ",");
    }

    [Fact]
    public void SoundtrackIsConvertedPlaysWithThePreviewAndClears()
    {
        var mp3 = Make("tone.mp3", "-f lavfi -i sine=duration=2");
        Choose("Canvas/AnimationSettings/SelectAudio", mp3);
        Until(() => Ui.Shown("Canvas/AnimationSettings/AudioFile") && CameraController.Instance.AudioSource.clip != null);

        Assert.Equal(mp3, Ui.Text("Canvas/AnimationSettings/AudioFile"));
        // The conversion writes audio.ogg into the persistent-data folder, and the file holds
        // exactly one audio stream.
        Assert.Equal("audio", Probe(Path.Combine(Folder, "audio.ogg")));
        Ui.Click("Canvas/TopBar/Play");
        Assert.True(CameraController.Instance.AudioSource.isPlaying);

        Ui.Click("Canvas/AnimationSettings/ClearAudio");
        Assert.Null(CameraController.Instance.AudioSource.clip);
        // Clearing also empties the stored audio path, not only the clip.
        Assert.Equal("", GameController.Instance._animationSettings.GetAudioFilePath());
    }

    [Fact]
    public void MissingEncoderIsAConvertErrorAndTheImportControlsComeBack()
    {
        // The tools' folder first without ffprobe and ffmpeg, then with ffprobe alone.
        var tools = Path.Combine(Folder, "Data", "StreamingAssets", "Plugins", "WIN", "x86");
        var ffprobe = Path.Combine(Application.streamingAssetsPath, "Plugins", "WIN", "x86", "ffprobe.exe");
        Directory.CreateDirectory(tools);
        // Points the data path at an empty folder tree, so neither ffprobe nor ffmpeg is found
        // there at first.
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(Folder, "Data"));
        try
        {
            Choose("Canvas/AnimationSettings/SelectAudio", Make("tone.mp3", "-f lavfi -i sine=duration=1"));
            Assert.Equal("Audio convert error!", Ui.Text("Canvas/MessagePopup(Clone)/Title"));
            Ui.Click("Canvas/MessagePopup(Clone)/OkButton");

            var clip = Make("clip.mp4", "-f lavfi -i testsrc=size=320x240:duration=1");
            // The first video choice has no ffprobe at all. The second runs with ffprobe copied in
            // and no ffmpeg, and leads to the convert error.
            Choose("Canvas/BackgroundPlaneSettings/Video", clip);
            File.Copy(ffprobe, Path.Combine(tools, "ffprobe.exe"));
            Choose("Canvas/BackgroundPlaneSettings/Video", clip);
            Assert.Equal("Background Video Converting Error!", Ui.Text("Canvas/MessagePopup(Clone)/Title"));
            Assert.False(Ui.Shown("Canvas/BackgroundPlaneSettings/Converting"));
            Assert.True(Ui.Find("Canvas/BackgroundPlaneSettings/Video").GetComponent<UnityEngine.UI.Button>().IsInteractable());
        }
        finally
        {
            // Reset even on failure, so later tests in the process see the default data path
            // again.
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", null);
        }
    }

    [Fact]
    public void VideoIsConvertedSetSizedFromItsStreamsAndRenderedWithItsSound()
    {
        // The foreground video plane, after an image: the video's left half opaque, its right half transparent.
        var holder = CameraController.Instance.ForegroundVideoHolder;
        Choose("Canvas/ForegroundVideoPlaneSettings/Image", Make("logo.png", "-f lavfi -i testsrc=size=64x32 -frames:v 1"));
        Until(() => holder.DefTexture != null);
        // The left 160 columns come from the test pattern, and padding back to 320 with black at
        // alpha 0 makes the right half transparent. The png codec keeps the alpha, and a
        // one-second tone adds a sound stream.
        Choose("Canvas/ForegroundVideoPlaneSettings/Video", Make("clip.mov", "-f lavfi -i testsrc=size=320x240:duration=1,format=rgba,crop=160:240:0:0,pad=320:240:0:0:black@0 -f lavfi -i sine=duration=1 -c:v png -shortest"));
        Until(() => Ui.Shown("Canvas/ForegroundVideoPlaneSettings/SetAs/Set"));
        Ui.Click("Canvas/ForegroundVideoPlaneSettings/SetAs/Set");
        Until(() => holder._videoLoaded);

        // The scale keeps the 320 by 240 ratio: 154.5 * 240 / 320 = 115.875.
        Assert.Equal(new Vector3(154.5f, 1, 115.875f), holder.transform.localScale);
        Assert.Same(holder.MovTexture, holder.Renderer.material.mainTexture);
        Assert.Same(holder.TransparentVideo.shader, holder.Renderer.material.shader);
        // The mask is the loaded alpha movie, white where the source is opaque, black elsewhere.
        var textures = (System.Collections.IDictionary)typeof(Material).GetField("_textures", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(holder.Renderer.material);
        Assert.True(holder.MovAlphaTexture != null && textures["_Mask"] == holder.MovAlphaTexture);
        var mask = new Texture2D(2, 2);
        mask.LoadImage(File.ReadAllBytes(Make("mask.png", "-i \"" + holder.MovieAlphaPath + "\" -frames:v 1")));
        // Pixel (80, 120) lies in the opaque left half and (240, 120) in the transparent right
        // half.
        Assert.True(mask.GetPixels(80, 120, 1, 1)[0].r > 0.9f && mask.GetPixels(240, 120, 1, 1)[0].r < 0.1f);
        Assert.True(holder.MovTexture.isPlaying && holder.AudioSource.isPlaying);
        Assert.True(GameController.Instance.IsPlay);

        Ui.Click("Canvas/TopBar/Stop");
        Ui.Type(EditorParts.Duration, "1");
        Ui.Find("Canvas/RecordingSettings/Resolution").GetComponent<UnityEngine.UI.Dropdown>().value = 2;
        var file = Path.Combine(Folder, "out.mp4");
        // The render goes to out.mp4 at resolution option 2 and a one-second duration, and the
        // rendering popup's window signals that it is done.
        Choose("Canvas/TopBar/Render", file);
        Until(() => Ui.Shown("Canvas/RenderingPopUp/Window"));
        Assert.Contains("audio", Probe(file));
    }

    [Fact]
    public void ImageSizesThePlaneSlidersMoveAndScaleItClearRestores()
    {
        const string Panel = "Canvas/ForegroundImagePlaneSettings/";
        var plane = CameraController.Instance.ForegroundImageHolder.transform;
        Choose(Panel + "Image", Make("logo+1.png", "-f lavfi -i testsrc=size=64x32 -frames:v 1"));
        // The 64 by 32 image gives a 2:1 plane of 206 by 103.
        Until(() => plane.localScale == new Vector3(206, 1, 103));
        Assert.Equal("Unlit/Transparent", plane.GetComponent<Renderer>().material.shader.name);

        EditorParts.Drag(Panel + "ScaleX", 5);
        EditorParts.Drag(Panel + "OffsetX", 50);
        // Dragging ScaleX to 5 halves the width from 206 to 103, and OffsetX 50 moves the plane to
        // x 0.5.
        Assert.Equal(new Vector3(103, 1, 103), plane.localScale);
        Assert.Equal(0.5f, plane.localPosition.x);
        // A path with no file behind it leaves the plane as it was.
        Choose(Panel + "Image", Path.Combine(Folder, "missing.png"));
        Assert.Equal(new Vector3(103, 1, 103), plane.localScale);

        Ui.Click(Panel + "Clear");
        // Clear sets a scale of 206 by 115.875 and a fully transparent colour on the plane's
        // material.
        Assert.Equal(new Vector3(206, 1, 115.875f), plane.localScale);
        Assert.Equal(0f, plane.GetComponent<Renderer>().material.GetColor("_Color").a);
    }
}
