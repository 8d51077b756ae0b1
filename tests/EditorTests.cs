using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J9 project files, J10 undo / redo, J11 camera filters and their timeline rows, in the editor's
// parts (EditorParts). Film Grain is a filter of the Animated tab, which the panel opens on.
public class EditorTests : Fresh
{
    const string Installed = EditorParts.Cells + "Film Grain/Installed";
    const string Intensity = EditorParts.Settings + "FloatCell(Clone)/Slider";
    const string Row = EditorParts.Rows + "TimeLineRow(Clone)";
    const string EmptyList = "Canvas/Project/TimeLine/Empty";

    public EditorTests()
    {
        EditorParts.Build();
    }

    static CameraFilters.FilmGrain Filter
    {
        get { return CameraController.Instance.BackgroundCamera.GetComponent<CameraFilters.FilmGrain>(); }
    }

    static (float, float)? Range()
    {
        RangeOfTwoValue range;
        if (!ProjectSettingsController.Instance.data.effectTimeLines.TryGetValue("CameraFilters.FilmGrain", out range)) return null;
        return (range.minValue, range.maxValue);
    }

    static string Field(string path) { return Ui.Find(path).GetComponent<InputField>().text; }

    [Fact]
    public void ProjectFileBringsBackTheDurationTheFiltersTheirValuesAndRanges()
    {
        Ui.Type(EditorParts.Duration, "12");
        EditorParts.Switch(Installed);
        EditorParts.Drag(Intensity, 0.8f);
        Ui.Type(Row + "/Left", "2");
        Ui.Type(Row + "/Right", "6");
        var file = Path.Combine(Folder, "project.eic");
        SaveFiltersManager.sharedInstane.saveChangesToFile(file);

        EngineLoop.Reset();
        EditorParts.Build();
        Assert.Null(Filter);
        SaveFiltersManager.sharedInstane.loadChangesFromFile(file);
        Ui.Settle();

        Assert.Equal("12", Field(EditorParts.Duration));
        Assert.True(Ui.Find(Installed).GetComponent<Toggle>().isOn);
        Assert.Equal(0.8f, Filter.intensity);
        Assert.Equal((2f, 6f), Range());
        Assert.Equal(("2", "6"), (Field(Row + "/Left"), Field(Row + "/Right")));
    }

    [Theory]
    [InlineData("{\"filterData\":{}}", 10f, false)]
    [InlineData("{\"projectData\":{}}", 12f, true)]
    public void WithoutProjectDataTheSettingsResetWithoutFilterDataTheFiltersStay(string json, float duration, bool filterStays)
    {
        Ui.Type(EditorParts.Duration, "12");
        EditorParts.Switch(Installed);
        SaveFiltersManager.sharedInstane.ApplyReceivedChanges(json);
        Ui.Settle();
        Assert.Equal(duration, ProjectSettingsController.Instance.data.generalVideoSettings.duration);
        Assert.Equal(filterStays, Filter != null);
        Assert.Equal(filterStays, Range() != null);
    }

    [Fact]
    public void TimeLineRowOfAFilterFollowsItsRangeAndTheDuration()
    {
        Assert.True(Ui.Shown(EmptyList));
        EditorParts.Switch(Installed);
        Assert.Equal((0f, 10f), Range());
        Assert.False(Ui.Shown(EmptyList));

        Ui.Type(Row + "/Left", "2");
        Assert.Equal((2f, 10f), Range());
        // An end at the old limit follows the duration; other ends stay, clamped into it.
        Ui.Type(EditorParts.Duration, "20");
        Assert.Equal((2f, 20f), Range());
        Ui.Type(Row + "/Right", "5");
        Ui.Type(EditorParts.Duration, "30");
        Assert.Equal((2f, 5f), Range());
        Ui.Type(EditorParts.Duration, "3");
        Assert.Equal((2f, 3f), Range());
        Ui.Type(EditorParts.Duration, "-1");
        Assert.Equal("3", Field(EditorParts.Duration));
        Assert.Equal((2f, 3f), Range());

        EditorParts.Switch(Installed);
        Assert.Null(Range());
        Assert.Null(Ui.Find(Row));
        Assert.True(Ui.Shown(EmptyList));
    }

    [Fact]
    public void UndoAndRedoReplayTheEditsInOrderAndCountTheChangesSinceSave()
    {
        var actions = ActionsController.Instance;
        EditorParts.Switch(Installed);
        EditorParts.Drag(Intensity, 0.8f);
        Assert.Equal(0.8f, Filter.intensity);
        Assert.True(ActionsController.HasChangesAfterSave);
        ActionsController.ResetChangesCounter();
        Assert.False(ActionsController.HasChangesAfterSave);

        actions.Undo();
        Assert.Equal(0.5f, Filter.intensity);
        Assert.True(ActionsController.HasChangesAfterSave);
        actions.Undo();
        Ui.Settle();
        Assert.Null(Filter);
        Assert.False(Ui.Find(Installed).GetComponent<Toggle>().isOn);
        actions.Redo();
        Ui.Settle();
        Assert.Equal(0.5f, Filter.intensity);

        // A new edit drops the one left to redo: undo goes back past it to the install.
        EditorParts.Drag(Intensity, 0.3f);
        actions.Redo();
        Assert.Equal(0.3f, Filter.intensity);
        actions.Undo();
        actions.Undo();
        Ui.Settle();
        Assert.Null(Filter);

        // Switching a filter off resets its values; undo brings them back with the filter.
        actions.Redo();
        actions.Redo();
        Ui.Settle();
        Assert.Equal(0.3f, Filter.intensity);
        EditorParts.Switch(Installed);
        Assert.Null(Filter);
        actions.Undo();
        Ui.Settle();
        Assert.Equal(0.3f, Filter.intensity);
    }

    [Fact]
    public void FilterIsEnabledOnlyInsideItsTimeRangeDuringPreview()
    {
        EditorParts.Switch(Installed);
        Ui.Type(Row + "/Left", "2");
        Ui.Type(Row + "/Right", "5");
        Assert.False(Filter.enabled);

        CameraController.Instance.Play();
        EngineLoop.RunFor(1f);
        Assert.False(Filter.enabled);
        EngineLoop.RunFor(2f);
        Assert.True(Filter.enabled);
        EngineLoop.RunFor(3f);
        Assert.False(Filter.enabled);
    }
}
