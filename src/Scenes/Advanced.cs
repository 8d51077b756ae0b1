using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Scenes.SceneBuilder;

namespace Scenes
{
    /// <summary>
    /// The Advanced editor: the game controller and the cameras with their planes, the top bar
    /// (preview and render), the recording settings and progress, the project settings with the
    /// timeline, the filter panel, notifications and the editor settings.
    /// </summary>
    public static class Advanced
    {
        public static void Build()
        {
            Popups.Register();

            var world = Root("World");
            Child(world, "XmlFileLoader").AddComponent<XmlFileLoader>().gameObject.tag = "XmlFileLoader";
            var game = Child(world, "GameController");
            game.tag = "GameController";
            game.AddComponent<ZDimCreator>();
            game.AddComponent<MeshFilter>();
            var gameController = game.AddComponent<GameController>();
            gameController.ForAnimationsUse = Child(world, "ForAnimationsUse").transform;
            gameController.TopAppButtonsList = new System.Collections.Generic.List<Button>();
            Child(world, "Actions").AddComponent<ActionsController>();

            var canvas = Canvas();
            Cameras(world, canvas);
            gameController.UiController = TopBar(canvas);
            gameController._animationSettings = AnimationSettings(canvas);
            Soundtrack(gameController._animationSettings);
            gameController.RenderingVideoPopUp = RenderingPopUp(canvas);
            gameController.PushController = Notifications(canvas);
            RecordingSettings(canvas);
            RecordingPanel(canvas);
            EditorSettings(canvas);
            ColorPicker(canvas);
            Project(canvas);
            Filters(canvas);
            ProjectFiles(canvas, gameController.PushController);
            UndoRedo(world, canvas);
            FilterPanel(canvas);
            TimeLinePanel(canvas);
            BlurPanels(world, canvas);
            var logo = Logo(canvas, gameController);
            MagicWand(canvas, gameController, logo);
            TextTool(canvas);
            Background(canvas, gameController);
            Properties(canvas, gameController);
            Lights(canvas);

            world.SetActive(true);
            canvas.SetActive(true);
        }

        static void Cameras(GameObject world, GameObject canvas)
        {
            var cameras = Child(world, "Cameras");
            var cameraController = cameras.AddComponent<CameraController>();
            var recorder = Add<Camera>(cameras, "Recorder");
            recorder.gameObject.AddComponent<CaptureControl>();
            recorder.gameObject.AddComponent<VideoRecorderController>();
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
            SetField(cameraController, "audioSource", cameras.AddComponent<AudioSource>());
            SetField(cameraController, "backgroundPlane", Plane(world, canvas, "BackgroundPlane"));
            SetField(cameraController, "foregroundVideoPlane", Plane(world, canvas, "ForegroundVideoPlane"));
            SetField(cameraController, "foregroundImagePlane", Plane(world, canvas, "ForegroundImagePlane"));
        }

        /// <summary>A video plane and its settings panel.</summary>
        static MovieBackgroundHolder Plane(GameObject world, GameObject canvas, string name)
        {
            var plane = Child(world, name);
            plane.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
            plane.AddComponent<PlaneScaler>();
            var holder = plane.AddComponent<MovieBackgroundHolder>();
            holder.HolderPlaneName = name;
            holder.settingsController = Add<VideoPlaneSettingsController>(canvas, name + "Settings");
            PlanePanel(holder);
            return holder;
        }

        /// <summary>
        /// A plane's panel: Image and Clear, the offset sliders (centred on 0) and the scale sliders
        /// (10 is the plane's own size). The two video planes also have Video, with their converter,
        /// its "converting" panel and its "set as background" panel; the converted files go to a
        /// folder of each plane's own. The foreground video keeps its alpha as a mask.
        /// </summary>
        static void PlanePanel(MovieBackgroundHolder holder)
        {
            var panel = holder.settingsController;
            holder.NonTransparentImageOrVideo = new Material(Shader.Find("Unlit/Texture"));
            holder.TransparentImage = new Material(Shader.Find("Unlit/Transparent"));
            panel.imageButton = PanelButton(panel.gameObject, "Image");
            panel.clearButton = PanelButton(panel.gameObject, "Clear");
            panel.planeOffsetX = Slider(panel.gameObject, "OffsetX", -100, 100);
            panel.planeOffsetY = Slider(panel.gameObject, "OffsetY", -100, 100);
            panel.planeScaleX = Slider(panel.gameObject, "ScaleX", 1, 20);
            panel.planeScaleY = Slider(panel.gameObject, "ScaleY", 1, 20);
            panel.SetScale(10, 10);
            if (holder.HolderPlaneName == "ForegroundImagePlane")
                return;

            panel.videoButton = PanelButton(panel.gameObject, "Video");
            var converter = holder.gameObject.AddComponent<MovieConverter>();
            holder.gameObject.AddComponent<FFMPEG.VideoConverter>();
            converter.VideoConvertingPanel = Child(panel.gameObject, "Converting", false);
            Label(converter.VideoConvertingPanel, "Text", "Converting the video...");
            converter.SetConvertedVideoAsBackgroundPanel = Child(panel.gameObject, "SetAs", false);
            Label(converter.SetConvertedVideoAsBackgroundPanel, "Text", "The video is converted.");
            Button(converter.SetConvertedVideoAsBackgroundPanel, "Set", "Set as background", converter.SetBackgroundVideo);
            if (holder.HolderPlaneName == "ForegroundVideoPlane")
            {
                holder.UsesAlpha = converter.UsesAlpha = true;
                converter.RESULT_VIDEO_PATH = "/ForegroundVideo/ForegroundVideo.ogg";
                converter.RESULT_ALPHA_VIDEO_PATH = "/ForegroundVideo/ForegroundVideo_alpha.ogg";
                converter.RESULT_AUDIO_PATH = "/ForegroundVideo/ForegroundAudioTrack.ogg";
            }
        }

        /// <summary>A button that the code wires itself (MovieBackgroundHolder.InitSettingsController).</summary>
        static Button PanelButton(GameObject panel, string name)
        {
            var button = Add<Button>(panel, name);
            Label(button.gameObject, "Text", name);
            return button;
        }

        static UiController TopBar(GameObject canvas)
        {
            var bar = Child(canvas, "TopBar");
            var ui = bar.AddComponent<UiController>();
            SetField(ui, "playButton", Button(bar, "Play", "Play", ui.PlayBtnClick));
            SetField(ui, "pauseButton", Button(bar, "Pause", "Pause", ui.PauseBtnClick));
            SetField(ui, "stopButton", Button(bar, "Stop", "Stop", ui.StopBtnClick));
            SetField(ui, "renderButton", Button(bar, "Render", "Render", ui.RenderBtnClick));

            var transparent = Add<Button>(bar, "Transparent");
            var transparentSwitch = transparent.gameObject.AddComponent<TransparentVideoSwitchController>();
            transparent.onClick.AddPersistentListener(transparentSwitch.SwitchClick);
            var state = Label(transparent.gameObject, "Text", "Transparent video: off");
            var animator = transparent.gameObject.AddComponent<Animator>();
            animator.OnTrigger("Activate", () => state.text = "Transparent video: on");
            animator.OnTrigger("Deactivate", () => state.text = "Transparent video: off");
            SetField(ui, "transparentVideoSwitch", transparentSwitch);
            return ui;
        }

        /// <summary>The soundtrack: Select (copied, or converted to ogg by ffmpeg) and Clear, beside the file's name.</summary>
        static void Soundtrack(AnimationSettingsController settings)
        {
            settings.gameObject.AddComponent<FFMPEG.AudioConverter>();
            Button(settings.gameObject, "SelectAudio", "Select audio", settings.SelectAudioFile);
            Button(settings.gameObject, "ClearAudio", "Clear audio", settings.ClearAudioFile);
        }

        static AnimationSettingsController AnimationSettings(GameObject canvas)
        {
            var settings = Child(canvas, "AnimationSettings");
            var audio = settings.AddComponent<AudioSettingsController>();
            SetField(audio, "loadedAudioFileField", Label(settings, "AudioFile", ""));
            return settings.AddComponent<AnimationSettingsController>();
        }

        /// <summary>The "rendering finished" popup: Enter shows its window, Hide hides it.</summary>
        static GameObject RenderingPopUp(GameObject canvas)
        {
            var popUp = Child(canvas, "RenderingPopUp");
            var view = popUp.AddComponent<PopUp>();
            var window = Child(popUp, "Window", false);
            Label(window, "Text", "Rendering of your video is finished.");
            Button(window, "Ok", "OK", view.PopUpClick);
            var animator = popUp.AddComponent<Animator>();
            animator.OnTrigger("Enter", () => window.SetActive(true));
            animator.OnTrigger("Hide", () => window.SetActive(false));
            return popUp;
        }

        /// <summary>The notifications list (its second child's first child holds the items) and the unread mark.</summary>
        static PushNotificationsController Notifications(GameObject canvas)
        {
            var notifications = Child(canvas, "Notifications");
            var controller = notifications.AddComponent<PushNotificationsController>();
            var item = Root("Notification").AddComponent<PushNotification>();
            item.Title = Label(item.gameObject, "Title", "");
            item.Text = Label(item.gameObject, "Text", "");
            item.Timestamp = Label(item.gameObject, "Timestamp", "");
            item.Indicator = Add<Image>(item.gameObject, "Indicator", false);
            Resources.Register("Prefabs/UI/Notification", item.gameObject);
            controller.NotificationPrefab = item.gameObject;
            var layout = Child(notifications, "Layout", false);
            Label(layout, "Title", "Notifications");
            Child(Child(layout, "List"), "Content");
            controller.NotificationsLayout = layout;
            controller.HasNotification = Add<Image>(notifications, "Unread", false);
            Label(controller.HasNotification.gameObject, "Text", "new");
            return controller;
        }

        static void RecordingSettings(GameObject canvas)
        {
            var settings = Child(canvas, "RecordingSettings", false);
            var controller = settings.AddComponent<RecordingSettingsController>();
            SetField(controller, "framerateDropdown", Add<Dropdown>(settings, "Framerate"));
            SetField(controller, "resolutionDropdown", Add<Dropdown>(settings, "Resolution"));
            settings.SetActive(true);
        }

        static void RecordingPanel(GameObject canvas)
        {
            var recording = Child(canvas, "Recording");
            var controller = recording.AddComponent<RecordingPanelController>();
            var panel = Child(recording, "Panel", false);
            Label(panel, "Title", "Rendering");
            SetField(controller, "panel", panel);
            SetField(controller, "progressSlider", Slider(panel, "Progress", 0, 1));
            SetField(controller, "progressText", Label(panel, "Percent", ""));
        }

        static void EditorSettings(GameObject canvas)
        {
            var settings = Child(canvas, "EditorSettings");
            var controller = settings.AddComponent<EditorSettingsController>();
            var panel = Child(settings, "Panel");
            var quality = Add<Dropdown>(panel, "Quality");
            quality.captionText = Label(quality.gameObject, "Caption", "");
            SetField(controller, "panel", panel);
            SetField(controller, "GSDropdown", quality);
            SetField(controller, "LoopPreviewToggle", Toggle(panel, "LoopPreview", "Loop Preview", null));
        }

        static void ColorPicker(GameObject canvas)
        {
            var picker = Child(canvas, "ColorPicker");
            picker.tag = "ColorPicker";
            var pickerController = picker.AddComponent<ColorPickerController>();
            // The first child is the panel that a colour field shows.
            var panel = Child(picker, "Panel", false);
            Add<uCPf.ColorPicker>(panel, "Picker");
            pickerController.HEXText = Input(panel, "Hex");
            pickerController.HEXText.onEndEdit.AddPersistentListener(pickerController.SetHEX);
            pickerController.ExitButton = Add<Button>(panel, "Exit");
            Label(pickerController.ExitButton.gameObject, "Text", "Exit");
        }

        static void Project(GameObject canvas)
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

        static void Filters(GameObject canvas)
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

        /// <summary>Save, Save As and Open on the top bar; the quit question.</summary>
        static void ProjectFiles(GameObject canvas, PushNotificationsController push)
        {
            var files = Child(canvas, "ProjectFiles");
            var saveLoad = files.AddComponent<SaveLoad>();
            saveLoad.Panel = Child(files, "Panel", false);
            saveLoad.PanelAs = Child(files, "PanelAs", false);
            saveLoad.PanelWithClose = Child(files, "PanelWithClose", false);
            saveLoad.PushController = push;
            files.AddComponent<SaveProjectBeforeExit>().ProjectSaveLoad = saveLoad;
            var bar = canvas.transform.Find("TopBar").gameObject;
            Button(bar, "Save", "Save", () => saveLoad.SaveProject());
            Button(bar, "SaveAs", "Save As", () => saveLoad.SaveAsProject());
            Button(bar, "Open", "Open", () => saveLoad.LoadProject());
        }

        static void UndoRedo(GameObject world, GameObject canvas)
        {
            var actions = world.transform.Find("Actions").GetComponent<ActionsController>();
            var bar = canvas.transform.Find("TopBar").gameObject;
            Button(bar, "Undo", "Undo", actions.Undo);
            Button(bar, "Redo", "Redo", actions.Redo);
        }

        /// <summary>The filter panel's tabs, search, open and clear-all buttons and the colour cells' preview.</summary>
        static void FilterPanel(GameObject canvas)
        {
            var panel = canvas.transform.Find("Filters").GetComponent<FilterPanelController>();
            panel.gameObject.AddComponent<Animator>();
            Button(panel.gameObject, "Open", "Filters", panel.OpenBtnClick);
            Button(panel.gameObject, "ClearAll", "Clear all", panel.ClearAllEffect);
            var tabs = panel.animatedOrStaticTabController;
            Button(tabs.gameObject, "Static", "Static", tabs.StaticTabClick);
            Button(tabs.gameObject, "Animated", "Animated", tabs.AnimatedTabClick);
            panel.searchField.onValueChanged.AddPersistentListener(panel.searchChanged);
            var color = panel.settingsController.colorPrefab.GetComponent<FilterSettingsColorCell>();
            color.preview.gameObject.AddComponent<Button>().onClick.AddPersistentListener(color.onColorClick);
        }

        /// <summary>The timeline's rows are hidden at start; its buttons show and hide them.</summary>
        static void TimeLinePanel(GameObject canvas)
        {
            var project = canvas.transform.Find("Project").gameObject;
            var controller = project.AddComponent<TimeLinePanelController>();
            var list = project.GetComponent<ProjectSettingsController>().timeLineListController;
            SetField(controller, "panel", list.GetComponent<ScrollRect>().content.gameObject);
            SetField(controller, "listController", list);
            Button(project, "ShowTimeLine", "Timeline", controller.Show);
            Button(project, "HideTimeLine", "Hide timeline", controller.Hide);
        }

        static void BlurPanels(GameObject world, GameObject canvas)
        {
            var cameraController = world.transform.Find("Cameras").GetComponent<CameraController>();
            var blur = Child(canvas, "Blur");
            SetField(cameraController, "blurMainLayerSettingsController", BlurPanel(blur, "Main"));
            SetField(cameraController, "blurAllLayerSettingsController", BlurPanel(blur, "All"));
        }

        /// <summary>Blur start, ramp up, hold, ramp down (seconds) and the number of cycles.</summary>
        static AnimatedBlurPanelController BlurPanel(GameObject parent, string name)
        {
            var panel = Add<AnimatedBlurPanelController>(parent, name);
            panel.blurBeginTimeField = Input(panel.gameObject, "Begin");
            panel.blurTimeField = Input(panel.gameObject, "BlurTime");
            panel.blurDurationField = Input(panel.gameObject, "Duration");
            panel.clearTimeField = Input(panel.gameObject, "ClearTime");
            panel.countField = Input(panel.gameObject, "Count");
            return panel;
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

        /// <summary>The logo image button; the logo starts as the default placeholder image.</summary>
        static GameObject Logo(GameObject canvas, GameController gameController)
        {
            gameController._currentLogoTexture = Resources.Load<Texture2D>("DefaultLogo");
            var logo = Child(canvas, "Logo");
            var loader = logo.AddComponent<ImageLoader>();
            Button(logo, "Open", "Logo image", loader.OpenLogoClick);
            return logo;
        }

        /// <summary>The magic wand panel, opened from the logo panel; clicks are mapped over its image's rect.</summary>
        static void MagicWand(GameObject canvas, GameController gameController, GameObject logo)
        {
            var panel = Child(canvas, "MagicWand", false);
            var wand = Add<MagicWandController>(panel, "Image");
            ((RectTransform)wand.transform).sizeDelta = new Vector2(300, 300);
            wand.Image = wand.gameObject.AddComponent<Image>();
            wand.MagicWandPanel = panel;
            wand.GameController = gameController;
            wand.ToleranceSlider = Slider(panel, "Tolerance", 0, 100);
            wand.ToleranceSlider.onValueChanged.AddPersistentListener(Call<MagicWandController, float>(wand, ToleranceMoved));
            Toggle(panel, "Global", "Global", Call<MagicWandController, bool>(wand, GlobalSwitched));
            Button(panel, "Restore", "Restore", wand.RestoreDefault);
            Button(panel, "Save", "Save", wand.SaveTexture);
            Button(logo, "MagicWand", "Magic wand", () => panel.SetActive(true));
        }

        /// <summary>The text tool: its input, size and font, the letters (and their large copies) and the colour swatch.</summary>
        static void TextTool(GameObject canvas)
        {
            var letter = Root("SampleTextElement").AddComponent<TextElementBehaviour>();
            Add<Text>(letter.gameObject, "Text");
            Add<Image>(letter.gameObject, "Image", false);
            var trigger = letter.gameObject.AddComponent<EventTrigger>();
            Trigger(trigger, EventTriggerType.PointerDown, letter.SelectTextOnViewportObDown);
            Trigger(trigger, EventTriggerType.PointerEnter, letter.SelectTextOnViewportObEnter);
            Trigger(trigger, EventTriggerType.PointerUp, letter.SelectTextOnViewportObUp);

            var tool = Child(canvas, "TextTool").AddComponent<TextToolHolder>();
            tool.SampleTextElement = Prefab(letter.gameObject);
            tool.StandartFont = new Font("SignPainter");
            tool.TextInput = Input(tool.gameObject, "Input");
            tool.TextInput.onValueChanged.AddPersistentListener(Call<TextToolHolder, string>(tool, TextTyped));
            tool.TextInput.onEndEdit.AddPersistentListener(Call<TextToolHolder, string>(tool, TextEnded));
            tool.TextFontSizeInput = Add<Dropdown>(tool.gameObject, "Size");
            tool.TextFontSizeInput.AddOptions(new System.Collections.Generic.List<string> { "24", "32", "44", "56", "72", "96" });
            tool.TextFontSizeInput.onValueChanged.AddPersistentListener(tool.ChangeFontSize);
            tool.FontDropdown = Add<Dropdown>(tool.gameObject, "Font");
            tool.FontDropdown.captionText = Label(tool.FontDropdown.gameObject, "Caption", "");
            tool.FontDropdown.onValueChanged.AddPersistentListener(tool.ChangeFontStyle);
            tool.TextHolder = Child(tool.gameObject, "Letters");
            ((RectTransform)tool.TextHolder.transform).sizeDelta = new Vector2(600, 100);
            tool.CanvasTextHolder = Child(tool.gameObject, "CanvasLetters");
            tool.ColorChangeImage = Add<Image>(tool.gameObject, "Color");
            tool.ColorChangeImage.gameObject.AddComponent<Button>().onClick.AddPersistentListener(tool.ChooseTextColorEvent);
        }

        static void Trigger(EventTrigger trigger, EventTriggerType type, UnityAction<BaseEventData> call)
        {
            var entry = new EventTrigger.Entry { eventID = type };
            entry.callback.AddPersistentListener(call);
            trigger.triggers.Add(entry);
        }

        /// <summary>The background colour swatch: a click opens the picker on it.</summary>
        static void Background(GameObject canvas, GameController gameController)
        {
            var background = Child(canvas, "Background");
            var controller = background.AddComponent<BackgroundColorController>();
            background.AddComponent<Button>().onClick.AddPersistentListener(controller.ChooseColorEvent);
            Label(background, "Text", "Background colour");
            SetField(controller, "preview", Add<Image>(background, "Preview"));
            gameController.BackgroundColorSetting = controller;
        }

        /// <summary>The current animation's colour, text and texture properties, a panel each.</summary>
        static void Properties(GameObject canvas, GameController gameController)
        {
            var properties = Child(canvas, "Properties");
            var controller = properties.AddComponent<PropertiesController>();
            controller.PanelContainer = properties;
            controller.ColorPickerObject = canvas.transform.Find("ColorPicker/Panel").gameObject;
            gameController.AnimationParametersPanel = properties;

            var color = Root("ColorProperty").AddComponent<ColorProperty>();
            Label(color.gameObject, "Text", "");
            color.ColorImage = Swatch(color.gameObject, color.Click);
            color.HEXField = Input(color.gameObject, "Hex");
            color.HEXField.onEndEdit.AddPersistentListener(color.SetHEX);
            controller.ColorProperty = Prefab(color.gameObject);

            var text = Root("TextProperty").AddComponent<TextProperty>();
            Label(text.gameObject, "Text", "");
            Input(text.gameObject, "Input").onEndEdit.AddPersistentListener(text.TextEndEdit);
            text.FontSize = Input(text.gameObject, "FontSize");
            text.FontSize.onEndEdit.AddPersistentListener(Call<TextProperty, string>(text, FontSizeTyped));
            text.ColorImage = Swatch(text.gameObject, text.ColorClick);
            controller.TextProperty = Prefab(text.gameObject);

            var texture = Root("TextureProperty").AddComponent<TextureProperty>();
            Label(texture.gameObject, "Text", "");
            texture.PropertyImage = Add<Image>(texture.gameObject, "Image");
            texture.OptimalSizeText = Label(texture.gameObject, "OptimalSize", "");
            Button(texture.gameObject, "Open", "Open", texture.OpenTextureClick);
            controller.TextureProperty = Prefab(texture.gameObject);
        }

        /// <summary>The current animation's lights: a directional and a point light panel.</summary>
        static void Lights(GameObject canvas)
        {
            var lights = Child(canvas, "Lights");
            var controller = lights.AddComponent<LightPropertiesController>();
            controller.PanelContainer = lights;

            var directional = Root("Directional").AddComponent<DirectionalLightProperty>();
            Label(directional.gameObject, "Text", "Directional light");
            directional.ColorImage = Swatch(directional.gameObject, directional.Click);
            Slider(directional.gameObject, "Intensity", 0, 8).onValueChanged.AddPersistentListener(directional.ChangeIntencity);
            LightToggle(directional.gameObject, directional.ChangeEnabled);
            controller.DirectionalProperty = Prefab(directional.gameObject);

            var point = Root("Point").AddComponent<PointLightProperty>();
            Label(point.gameObject, "Text", "Point light");
            point.ColorImage = Swatch(point.gameObject, point.Click);
            Slider(point.gameObject, "Intensity", 0, 8).onValueChanged.AddPersistentListener(point.ChangeIntencity);
            LightToggle(point.gameObject, point.ChangeEnabled);
            Input(point.gameObject, "Range").onEndEdit.AddPersistentListener(point.ChangeRange);
            controller.PointProperty = Prefab(point.gameObject);
        }

        static Image Swatch(GameObject parent, UnityAction onClick)
        {
            var swatch = Add<Image>(parent, "Color");
            swatch.gameObject.AddComponent<Button>().onClick.AddPersistentListener(onClick);
            return swatch;
        }

        // Shown on, as a light is; the listener comes after, so that setting it changes no light.
        static void LightToggle(GameObject parent, UnityAction<bool> onChange)
        {
            var toggle = Toggle(parent, "Enabled", "On", null);
            toggle.isOn = true;
            toggle.onValueChanged.AddPersistentListener(onChange);
        }

        static void ToleranceMoved(MagicWandController wand, float value) { wand.ToleranceSliderChange(); }
        static void GlobalSwitched(MagicWandController wand, bool on) { wand.GlobalToggleChange(); }
        static void TextTyped(TextToolHolder tool, string text) { tool.TextChanged(); }
        static void TextEnded(TextToolHolder tool, string text) { tool.EndEdit(); }
        static void FontSizeTyped(TextProperty property, string text) { property.SetFontSize(); }

        static void RangeTyped(SliderWithTwoHandleAndInputFields row, string text) { row.onInputChange(); }
        static void SliderMoved(SliderWithInput slider, float value) { slider.onSliderChange(); }
        static void SliderTyped(SliderWithInput slider, string text) { slider.onInputChange(); }
        static void HexTyped(FilterSettingsColorCell cell, string text) { cell.onInputChanged(); }
        static void VectorTyped(FilterSettingsVector2Cell cell, string text) { cell.onInputEndEdit(); }

        static GameObject Prefab(GameObject go)
        {
            Resources.Register("Prefabs/Editor/" + go.name, go);
            return go;
        }
    }
}
