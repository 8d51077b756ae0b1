using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using static Scenes.SceneBuilder;

// The parts of the Advanced scene that the filter, timeline and project-file jobs join, built as
// the scene holds them until the scene itself is written: the project settings with the duration
// and the timeline list, the filter panel and its settings, the cameras and the undo history.
static class EditorParts
{
    public const string Cells = "Canvas/Filters/List/Content/", Settings = "Canvas/FilterSettings/Content/",
        Duration = "Canvas/Project/Duration/Field", Rows = "Canvas/Project/TimeLine/Content/";

    public static void Build()
    {
        // A new run loads the filter lists again; the containers keep them in statics.
        foreach (var type in new[] { typeof(FilterDataContainer), typeof(FilterSettingsContainer) })
            type.GetField("msSharedInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

        var world = Root("World");
        Child(world, "XmlFileLoader").AddComponent<XmlFileLoader>().gameObject.tag = "XmlFileLoader";
        var game = Child(world, "GameController");
        game.tag = "GameController";
        game.AddComponent<ZDimCreator>();
        game.AddComponent<GameController>();
        Child(world, "Actions").AddComponent<ActionsController>();

        var canvas = Canvas();
        var cameras = Child(world, "Cameras");
        var cameraController = cameras.AddComponent<CameraController>();
        var recorder = Add<Camera>(cameras, "Recorder");
        var background = Add<Camera>(cameras, "Background");
        background.gameObject.AddComponent<CameraFilterController>();
        var foregroundVideo = Add<Camera>(cameras, "ForegroundVideo");
        foregroundVideo.gameObject.AddComponent<FrontVideoMasking>();
        SetField(cameraController, "recorder", recorder);
        SetField(cameraController, "backgroundCamera", background);
        SetField(cameraController, "foregroundVideoCamera", foregroundVideo);
        SetField(cameraController, "foregroundImageCamera", Add<Camera>(cameras, "ForegroundImage"));
        SetField(cameraController, "renderImage", Add<RawImage>(canvas, "Preview"));
        SetField(cameraController, "mainLayerBlur", Add<Camera>(cameras, "MainLayer").gameObject.AddComponent<AnimatedBlur>());
        SetField(cameraController, "allLayerBlur", recorder.gameObject.AddComponent<AnimatedBlur>());
        // The video planes stay hidden until a video or image is set on them.
        SetField(cameraController, "backgroundPlane", Add<MovieBackgroundHolder>(world, "BackgroundPlane", false));
        SetField(cameraController, "foregroundVideoPlane", Add<MovieBackgroundHolder>(world, "ForegroundVideoPlane", false));

        var picker = Child(canvas, "ColorPicker");
        var pickerController = picker.AddComponent<ColorPickerController>();
        Add<uCPf.ColorPicker>(picker, "Picker");
        pickerController.ExitButton = Add<Button>(picker, "Exit");

        BuildProject(canvas);
        BuildFilters(canvas);
        world.SetActive(true);
        canvas.SetActive(true);
        Ui.Settle();
    }

    static void BuildProject(GameObject canvas)
    {
        var project = Child(canvas, "Project").AddComponent<ProjectSettingsController>();
        var duration = Child(project.gameObject, "Duration").AddComponent<GeneralVideoSettingsController>();
        var durationField = Input(duration.gameObject, "Field");
        durationField.onEndEdit.AddPersistentListener(duration.DurationEndEdit);
        SetField(duration, "durationField", durationField);
        project.generalVideoSettingsController = duration;

        var row = Root("TimeLineRow").AddComponent<SliderWithTwoHandleAndInputFields>();
        row.nameLabel = Label(row.gameObject, "Name", "");
        row.slider = Add<SliderWithTwoHandler>(row.gameObject, "Range");
        row.slider.onValueChanged.AddPersistentListener(row.onSliderChange);
        row.leftText = Input(row.gameObject, "Left");
        row.rightText = Input(row.gameObject, "Right");
        row.leftText.onEndEdit.AddPersistentListener(Call<SliderWithTwoHandleAndInputFields, string>(row, RangeTyped));
        row.rightText.onEndEdit.AddPersistentListener(Call<SliderWithTwoHandleAndInputFields, string>(row, RangeTyped));

        var timeLine = Child(project.gameObject, "TimeLine").AddComponent<TimeLineListController>();
        var scroll = timeLine.gameObject.AddComponent<ScrollRect>();
        scroll.content = (RectTransform)Child(timeLine.gameObject, "Content").transform;
        SetField(timeLine, "cellPrefab", Prefab(row.gameObject));
        SetField(timeLine, "scrollRect", scroll);
        SetField(timeLine, "emptyListTextHolder", Label(timeLine.gameObject, "Empty", "No filters").gameObject);
        project.timeLineListController = timeLine;
    }

    static void BuildFilters(GameObject canvas)
    {
        var settings = Child(canvas, "FilterSettings").AddComponent<FilterSettingsController>();
        settings.scrollContent = Child(settings.gameObject, "Content");
        settings.floatPrefab = SliderCell<FilterSettingsFloatCell>("FloatCell", c => c.onValueChanged);
        settings.int32Prefab = SliderCell<FilterSettingsIntCell>("IntCell", c => c.onValueChanged);

        var boolean = Root("BooleanCell").AddComponent<FilterSettingsBooleanCell>();
        boolean.fieldName = Label(boolean.gameObject, "Name", "");
        boolean.toggle = Add<Button>(boolean.gameObject, "Toggle");
        boolean.toggle.gameObject.AddComponent<Animator>();
        boolean.toggle.onClick.AddPersistentListener(boolean.OnClick);
        settings.booleanPrefab = Prefab(boolean.gameObject);

        var color = Root("ColorCell").AddComponent<FilterSettingsColorCell>();
        color.fieldName = Label(color.gameObject, "Name", "");
        color.preview = Add<Image>(color.gameObject, "Preview");
        color.hexField = Input(color.gameObject, "Hex");
        color.hexField.onEndEdit.AddPersistentListener(Call<FilterSettingsColorCell, string>(color, HexTyped));
        settings.colorPrefab = Prefab(color.gameObject);

        var choice = Root("EnumCell").AddComponent<FilterSettingsEnumCell>();
        choice.fieldName = Label(choice.gameObject, "Name", "");
        choice.dropdownMenu = Add<Dropdown>(choice.gameObject, "Dropdown");
        choice.dropdownMenu.onValueChanged.AddPersistentListener(choice.onDropdownChanged);
        settings.enumPrefab = Prefab(choice.gameObject);

        var vector = Root("Vector2Cell").AddComponent<FilterSettingsVector2Cell>();
        vector.fieldName = Label(vector.gameObject, "Name", "");
        vector.xField = Input(vector.gameObject, "X");
        vector.yField = Input(vector.gameObject, "Y");
        vector.xField.onEndEdit.AddPersistentListener(Call<FilterSettingsVector2Cell, string>(vector, VectorTyped));
        vector.yField.onEndEdit.AddPersistentListener(Call<FilterSettingsVector2Cell, string>(vector, VectorTyped));
        settings.vector2Prefab = Prefab(vector.gameObject);

        var cell = Root("FilterCell").AddComponent<FilterCell>();
        cell.gameObject.AddComponent<Button>().onClick.AddPersistentListener(cell.onItemClick);
        cell.filterName = Label(cell.gameObject, "Name", "");
        cell.installedToggle = Toggle(cell.gameObject, "Installed", "", cell.onInstalledChanged);
        cell.selectedMark = Child(cell.gameObject, "Selected");

        var panel = Child(canvas, "Filters").AddComponent<FilterPanelController>();
        panel.settingsController = settings;
        panel.searchField = Input(panel.gameObject, "Search");
        panel.animatedOrStaticTabController = Add<AnimatedOrStaticTabController>(panel.gameObject, "Tabs");
        panel.scroll = Add<ScrollRect>(panel.gameObject, "List");
        var content = Child(panel.scroll.gameObject, "Content");
        panel.scroll.content = (RectTransform)content.transform;
        panel.filterItemPrefab = Prefab(cell.gameObject);
        // The panel's cells are instances of the cell prefab, one for each filter of the list, in its order.
        foreach (var data in FilterDataContainer.sharedInstance.fullFilterList)
        {
            var instance = UnityEngine.Object.Instantiate(panel.filterItemPrefab, content.transform);
            instance.name = data.displayName;
            panel.cellList.Add(instance.GetComponent<FilterCell>());
        }
    }

    static GameObject SliderCell<C>(string name, Func<C, UnityAction<float>> changed) where C : BaseFilterSettingsCell
    {
        var cell = Root(name).AddComponent<C>();
        var slider = cell.gameObject.AddComponent<SliderWithInput>();
        slider.nameLabel = Label(cell.gameObject, "Name", "");
        slider.slider = Slider(cell.gameObject, "Slider", 0, 1);
        slider.text = Input(cell.gameObject, "Input");
        slider.slider.onValueChanged.AddPersistentListener(Call<SliderWithInput, float>(slider, SliderMoved));
        slider.text.onValueChanged.AddPersistentListener(Call<SliderWithInput, string>(slider, SliderTyped));
        slider.onChange.AddPersistentListener(changed(cell));
        SetField(cell, "slider", slider);
        return Prefab(cell.gameObject);
    }

    static void RangeTyped(SliderWithTwoHandleAndInputFields row, string text) { row.onInputChange(); }
    static void SliderMoved(SliderWithInput slider, float value) { slider.onSliderChange(); }
    static void SliderTyped(SliderWithInput slider, string text) { slider.onInputChange(); }
    static void HexTyped(FilterSettingsColorCell cell, string text) { cell.onInputChanged(); }
    static void VectorTyped(FilterSettingsVector2Cell cell, string text) { cell.onInputEndEdit(); }

    static GameObject Prefab(GameObject go)
    {
        Resources.Register("EditorParts/" + go.name, go);
        return go;
    }

    // A listener bound to the component (so Instantiate points it at the copy) that drops the
    // event's argument, as the inspector wires a method without parameters to an event with one.
    // The method must be static.
    static UnityAction<T> Call<C, T>(C target, Action<C, T> method)
    {
        return (UnityAction<T>)Delegate.CreateDelegate(typeof(UnityAction<T>), target, method.Method);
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
