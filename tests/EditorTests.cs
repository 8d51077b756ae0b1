/*
 * Checks project editing in the Advanced scene, which the constructor builds anew for each test:
 * saving and opening project files, the quit prompt, undo and redo, filter tabs and search, a
 * filter's timeline range and the blur timings. Helpers read results straight from the editor.
 * Filter<T> gets a filter component from the background camera, null when it is not installed, and
 * Range gets a filter's effectTimeLines entry, null when it has none. Dialog answers the next file
 * dialog with one line, and an empty line cancels it.
 */
using System.IO;
using System.Linq;
using CameraFilters;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J9 project files, J10 undo / redo, J11 camera filters and their timeline rows, J12 blur timings,
// through the Advanced scene. The filter panel opens on the Animated tab (Film Grain); Grayscale and
// Color Tint are on the Static tab.
public class EditorTests : Fresh
{
    const string Cells = EditorParts.Cells, Settings = EditorParts.Settings;
    const string FilmGrain = Cells + "Film Grain/Installed", ColorTint = Cells + "Color Tint/Installed";
    const string Intensity = Settings + "FloatCell(Clone)/Slider", Hex = Settings + "ColorCell(Clone)/Hex";
    const string Row = EditorParts.Rows + "TimeLineRow(Clone)", EmptyList = "Canvas/Project/TimeLine/Empty";
    const string StaticTab = "Canvas/Filters/Tabs/Static", ShowTimeLine = "Canvas/Project/ShowTimeLine";
    const string Save = "Canvas/TopBar/Save", Open = "Canvas/TopBar/Open", Undo = "Canvas/TopBar/Undo", Redo = "Canvas/TopBar/Redo";
    const string Question = "Canvas/DialogPopup(Clone)/";

    public EditorTests()
    {
        EditorParts.Build();
    }

    static T Filter<T>() where T : Component { return CameraController.Instance.BackgroundCamera.GetComponent<T>(); }

    static (float, float)? Range(string filter)
    {
        RangeOfTwoValue range;
        if (!ProjectSettingsController.Instance.data.effectTimeLines.TryGetValue(filter, out range)) return null;
        return (range.minValue, range.maxValue);
    }

    static string Field(string path) { return Ui.Find(path).GetComponent<InputField>().text; }

    static void Dialog(string answer) { OpenFileDialog.Input = new StringReader(answer + "\n"); }

    static void Choose(string path, int value)
    {
        Ui.Find(path).GetComponent<Dropdown>().value = value;
        Ui.Settle();
    }

    [Fact]
    public void SavedProjectComesBackOnOpenAndSaveAsWritesItToASecondFile()
    {
        Ui.Type(EditorParts.Duration, "12");
        EditorParts.Switch(FilmGrain);
        EditorParts.Drag(Intensity, 0.8f);
        Ui.Click(ShowTimeLine);
        Ui.Type(Row + "/Left", "2");
        Ui.Type(Row + "/Right", "6");
        Ui.Click(StaticTab);
        EditorParts.Switch(ColorTint);
        Ui.Type(Hex, "00FF00");
        // Index 1 of the blend mode dropdown is Screen, as the check after reopening shows.
        Choose(Settings + "EnumCell(Clone)/Dropdown", 1);
        var file = Path.Combine(Folder, "project");
        // The file is saved as project.eic: .eic is added to the typed name, which is why the
        // reopen below asks for file + ".eic".
        Dialog(file);
        Ui.Click(Save);

        Ui.Type(EditorParts.Duration, "20");
        // Duration and filters are changed after saving, so reopening has visible values to
        // restore.
        Ui.Click("Canvas/Filters/ClearAll");
        Assert.Null(Filter<FilmGrain>());
        Dialog(file + ".eic");
        Ui.Click(Open);

        Assert.Equal("12", Field(EditorParts.Duration));
        Assert.Equal(0.8f, Filter<FilmGrain>().intensity);
        Assert.Equal(new Color(0f, 1f, 0f), Filter<ColorTint>().tintColor);
        Assert.Equal(TintBlendMode.Screen, Filter<ColorTint>().blendMode);
        Assert.Equal((2f, 6f), Range("CameraFilters.FilmGrain"));
        // Color Tint's range was never edited, so it spans the whole 12-second duration that was
        // in force when it was switched on.
        Assert.Equal((0f, 12f), Range("CameraFilters.ColorTint"));

        Dialog(Path.Combine(Folder, "second"));
        Ui.Click("Canvas/TopBar/SaveAs");
        // The two files are compared after parsing, not as text.
        Assert.Equal(MiniJSON.Json.Deserialize(File.ReadAllText(file + ".eic")), MiniJSON.Json.Deserialize(File.ReadAllText(Path.Combine(Folder, "second.eic"))));
    }

    [Theory]
    [InlineData("{\"filterData\":{}}", 10f, false)]
    [InlineData("{\"projectData\":{}}", 12f, true)]
    public void WithoutProjectDataTheSettingsResetWithoutFilterDataTheFiltersStay(string json, float duration, bool filterStays)
    {
        Ui.Type(EditorParts.Duration, "12");
        EditorParts.Switch(FilmGrain);
        // Row one has no projectData, so the duration falls back to 10, and its empty filterData
        // removes Film Grain; row two keeps 12 and, lacking filterData, leaves Film Grain and its
        // range in place.
        SaveFiltersManager.sharedInstane.ApplyReceivedChanges(json);
        Ui.Settle();
        Assert.Equal(duration, ProjectSettingsController.Instance.data.generalVideoSettings.duration);
        Assert.Equal(filterStays, Filter<FilmGrain>() != null);
        Assert.Equal(filterStays, Range("CameraFilters.FilmGrain") != null);
    }

    [Theory]
    [InlineData("SecondButton", "", true, false)]
    [InlineData("FirstButton", "quit", true, true)]
    [InlineData("FirstButton", "", false, false)]
    public void QuitWithUnsavedChangesAsksAndEachAnswerDoesWhatItSays(string button, string file, bool quits, bool saved)
    {
        EditorParts.Switch(FilmGrain);
        Application.Quit();
        Ui.Settle();
        Assert.False(EngineLoop.HasQuit);
        Assert.Equal("Save project before closing?", Ui.Text(Question + "Message"));

        // SecondButton closes without saving; FirstButton saves and quits only when the dialog
        // answers a path, here quit.eic, while an empty answer cancels both the save and the quit.
        Dialog(file == "" ? "" : Path.Combine(Folder, file));
        Ui.Click(Question + button);
        Assert.Equal(quits, EngineLoop.HasQuit);
        Assert.Equal(saved, File.Exists(Path.Combine(Folder, "quit.eic")));
        // A cancelled save leaves the changes unsaved, so the next quit asks again.
        Application.Quit();
        Ui.Settle();
        Assert.Equal(quits, EngineLoop.HasQuit);
    }

    [Fact]
    public void AMissingFileOrACancelledSaveChangesNothingAndTheQuitStillAsks()
    {
        EditorParts.Switch(FilmGrain);
        Dialog(Path.Combine(Folder, "missing.eic"));
        Ui.Click(Open);
        Assert.NotNull(Filter<FilmGrain>());
        Dialog("");
        Ui.Click(Save);
        Assert.Empty(Directory.GetFiles(Folder, "*.eic"));

        Application.Quit();
        Ui.Settle();
        Assert.False(EngineLoop.HasQuit);
        Assert.True(Ui.Shown(Question + "Message"));
    }

    [Fact]
    public void UndoAndRedoStepThroughAFieldEditAFilterSwitchedOnAndATypedColour()
    {
        EditorParts.Switch(FilmGrain);
        EditorParts.Drag(Intensity, 0.8f);
        Ui.Click(StaticTab);
        EditorParts.Switch(ColorTint);
        Ui.Type(Hex, "0000FF");
        Assert.Equal(new Color(0f, 0f, 1f), Filter<ColorTint>().tintColor);

        Ui.Click(Undo);
        Assert.Equal("FF7F00", Field(Hex));
        Assert.Equal(HEXConverter.hexToColor("FF7F00"), Filter<ColorTint>().tintColor);
        Ui.Click(Undo);
        Assert.Null(Filter<ColorTint>());
        Ui.Click(Undo);
        Assert.Equal(0.5f, Filter<FilmGrain>().intensity);
        // Two more undos are needed before Film Grain is gone, five steps in all, which the five
        // redos below replay.
        Ui.Click(Undo);
        Ui.Click(Undo);
        Assert.Null(Filter<FilmGrain>());

        for (int i = 0; i < 5; i++) Ui.Click(Redo);
        Assert.Equal(0.8f, Filter<FilmGrain>().intensity);
        Assert.Equal(new Color(0f, 0f, 1f), Filter<ColorTint>().tintColor);
    }

    [Fact]
    public void ANewEditDropsTheUndoneOnesAndASwitchedOffFilterShowsItsResetValuesUntilUndo()
    {
        EditorParts.Switch(FilmGrain);
        EditorParts.Drag(Intensity, 0.8f);
        // After this undo, dragging to 0.3 is a new edit that drops the undone 0.8, so the Redo
        // below has nothing to redo.
        Ui.Click(Undo);
        EditorParts.Drag(Intensity, 0.3f);
        Ui.Click(Redo);
        Assert.Equal(0.3f, Filter<FilmGrain>().intensity);

        // Switching Film Grain off shows the slider's reset value of 0.5, while the undo brings
        // back 0.3 on both the filter and the slider.
        EditorParts.Switch(FilmGrain);
        Assert.Equal(0.5f, Ui.Find(Intensity).GetComponent<Slider>().value);
        Ui.Click(Undo);
        Assert.Equal(0.3f, Filter<FilmGrain>().intensity);
        Assert.Equal(0.3f, Ui.Find(Intensity).GetComponent<Slider>().value);
    }

    [Fact]
    public void ViewingAChoiceAndOpeningAProjectRecordNothingToUndo()
    {
        Ui.Click(StaticTab);
        EditorParts.Switch(ColorTint);
        Choose(Settings + "EnumCell(Clone)/Dropdown", 1);
        var file = Path.Combine(Folder, "tint.eic");
        SaveFiltersManager.sharedInstane.saveChangesToFile(file);
        ActionsController.ResetChangesCounter();
        // Clicking the cells, not their Installed toggles, only opens their settings, so the
        // change counter stays at zero.
        Ui.Click(Cells + "Grayscale");
        Ui.Click(Cells + "Color Tint");
        Assert.False(ActionsController.HasChangesAfterSave);

        EditorParts.Switch(ColorTint);
        EditorParts.Switch(Cells + "Grayscale/Installed");
        // With the undo stack cleared, opening the project must add nothing to it, so the Undo
        // below keeps the opened state: no Grayscale, and Color Tint in Screen mode.
        ActionsController.Instance.ClearActions();
        Dialog(file);
        Ui.Click(Open);
        Ui.Click(Undo);
        Assert.Null(Filter<Grayscale>());
        Assert.Equal(TintBlendMode.Screen, Filter<ColorTint>().blendMode);
    }

    [Fact]
    public void TabsAndSearchShowTheFiltersAndAnInstalledOneIsOnOnlyInsideItsRange()
    {
        Assert.True(Ui.Shown(Cells + "Film Grain"));
        Assert.False(Ui.Shown(Cells + "Vortex"));
        Assert.False(Ui.Shown(Cells + "Grayscale"));
        Ui.Click(StaticTab);
        Assert.False(Ui.Shown(Cells + "Film Grain"));
        Ui.Type("Canvas/Filters/Search", "tint");
        Assert.False(Ui.Shown(Cells + "Grayscale"));
        Assert.True(Ui.Shown(Cells + "Color Tint"));
        Ui.Type("Canvas/Filters/Search", "");
        Assert.True(Ui.Shown(Cells + "Grayscale"));

        EditorParts.Switch(ColorTint);
        Ui.Click(Settings + "ColorCell(Clone)/Preview");
        Assert.Equal("FF7F00", Field("Canvas/ColorPicker/Panel/Hex"));
        Ui.Click(ShowTimeLine);
        Ui.Type(Row + "/Left", "2");
        Ui.Type(Row + "/Right", "5");
        Assert.False(Filter<ColorTint>().enabled);
        Ui.Click("Canvas/TopBar/Play");
        // The RunFor calls add up: at 1 second the filter is before its range, at 1 + 2 = 3 it is
        // inside 2 to 5, and at 3 + 3 = 6 it is past it.
        EngineLoop.RunFor(1f);
        Assert.False(Filter<ColorTint>().enabled);
        EngineLoop.RunFor(2f);
        Assert.True(Filter<ColorTint>().enabled);
        EngineLoop.RunFor(3f);
        Assert.False(Filter<ColorTint>().enabled);
    }

    [Fact]
    public void TimeLineRowOfAFilterFollowsItsRangeAndTheDuration()
    {
        Assert.True(Ui.Shown(EmptyList));
        EditorParts.Switch(FilmGrain);
        // A newly switched-on filter spans the full default duration of 10 seconds.
        Assert.Equal((0f, 10f), Range("CameraFilters.FilmGrain"));
        Assert.False(Ui.Shown(EmptyList));
        // An end at the old limit follows the duration, also while the rows are hidden; other ends
        // stay, clamped into it.
        Assert.False(Ui.Shown(Row));
        Ui.Type(EditorParts.Duration, "20");
        // The end sat at 10, the old limit, so it moves to 20 with the duration.
        Assert.Equal((0f, 20f), Range("CameraFilters.FilmGrain"));

        Ui.Click(ShowTimeLine);
        Ui.Type(Row + "/Left", "2");
        Ui.Type(Row + "/Right", "5");
        Ui.Type(EditorParts.Duration, "30");
        // 5 is below the old limit of 20, so raising the duration to 30 keeps (2, 5); lowering it
        // to 3 clamps the end to 3 while the start of 2 still fits.
        Assert.Equal((2f, 5f), Range("CameraFilters.FilmGrain"));
        Ui.Type(EditorParts.Duration, "3");
        Assert.Equal((2f, 3f), Range("CameraFilters.FilmGrain"));
        Ui.Type(EditorParts.Duration, "-1");
        // -1 is rejected: the field returns to 3 and the range is unchanged.
        Assert.Equal("3", Field(EditorParts.Duration));
        Assert.Equal((2f, 3f), Range("CameraFilters.FilmGrain"));
        Ui.Click("Canvas/Project/HideTimeLine");
        Assert.False(Ui.Shown(Row));

        EditorParts.Switch(FilmGrain);
        // Switching the filter off removes both its range entry and its timeline row.
        Assert.Null(Range("CameraFilters.FilmGrain"));
        Assert.Null(Ui.Find(Row));
        Assert.True(Ui.Shown(EmptyList));
    }

    [Fact]
    public void BlurFieldsShowTheTimingsInForceTakeNewOnesAndTheBlurFollowsThemInThePreview()
    {
        const string All = "Canvas/Blur/All/";
        Assert.Equal(new[] { "0", "0", "0", "0", "1" }, new[] { "Begin", "BlurTime", "Duration", "ClearTime", "Count" }.Select(f => Field(All + f)));
        foreach (var f in new[] { "Begin", "BlurTime", "Duration", "ClearTime" }) Ui.Type(All + f, "1");
        var blur = CameraController.Instance.AllLayerBlur;
        Assert.Equal(1f, blur.data.blurBeginTime);

        var start = Time.time;
        Ui.Click("Canvas/TopBar/Play");
        // With begin, blur, duration and clear times all at 1, the samples at 1.5 and 3.5 seconds
        // expect a middle size, 2.5 a near-peak one, and 0.5 and 4.5 none, so the blur rises,
        // holds and clears after a 1-second start.
        foreach (var (at, low, high) in new[] { (0.5f, 0f, 0f), (1.5f, 4f, 6f), (2.5f, 9f, 10f), (3.5f, 4f, 6f), (4.5f, 0f, 0f) })
        {
            // Each step runs to an absolute time measured from Play, so overshoot in one RunFor
            // does not build up across the samples.
            EngineLoop.RunFor(start + at - Time.time);
            Assert.InRange(blur.blurSize, low, high);
        }
    }
}
