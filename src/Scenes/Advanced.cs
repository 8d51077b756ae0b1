/*
 * Builds the whole Advanced editor scene in code. Build creates a World root holding the game
 * controller and a Canvas root, calls one builder per area in a fixed order, and switches both
 * roots on last. Builders pass objects to one another in two ways: by return value, or by finding
 * an object again by its name under the world or the canvas. So a builder that looks up a path
 * must run after the builder that creates that path. Controllers get their parts through public
 * fields, or through SetField by field name, and their events get persistent listeners. Cell and
 * row templates are root objects registered with Resources, and Prefab returns that same object
 * rather than a copy.
 */
using System;
using System.Collections.Generic;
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
    /// timeline, the filter panel, notifications and the editor settings; the animations, their
    /// categories, the preview border and the current animation's property and light panels.
    /// </summary>
    public static class Advanced
    {
        /// <summary>
        /// The call order below is a dependency order. TopBar must come before every builder that
        /// finds "TopBar". Cameras must come before BlurPanels, CrashReport and Screenshot, which
        /// find the cameras and planes. EditorSettings must come before Preferences, Language and
        /// Deactivation. Filters must come before FilterPanel, and Project before TimeLinePanel.
        /// Moving a call ahead of the builder that creates its path makes Find, or Transform.Find
        /// followed by GetComponent, fail on a missing object.
        /// </summary>
        public static void Build()
        {
            Popups.Register();

            var world = Root("World");
            // The loader and the GameController below each carry a tag equal to their own object
            // name.
            Child(world, "XmlFileLoader").AddComponent<XmlFileLoader>().gameObject.tag = "XmlFileLoader";
            var game = Child(world, "GameController");
            game.tag = "GameController";
            game.AddComponent<ZDimCreator>();
            game.AddComponent<MeshFilter>();
            var gameController = game.AddComponent<GameController>();
            // ForAnimationsUse is an empty child of the world, handed to the game controller as a
            // transform. TopAppButtonsList starts as an empty, non-null list, and no builder here
            // adds to it.
            gameController.ForAnimationsUse = Child(world, "ForAnimationsUse").transform;
            gameController.TopAppButtonsList = new List<Button>();
            Child(world, "Actions").AddComponent<ActionsController>();

            // The canvas has to exist before Cameras, because the preview RawImage and the three
            // plane settings panels are placed on it.
            var canvas = Canvas();
            Cameras(world, canvas);
            // Each controller returned here is stored on the game controller as it is built, and
            // later builders read it back from there. TopBar's UiController is later used by Packs
            // and Membership, the animation settings by Soundtrack and AnimationsPanel, and
            // PushController by ProjectFiles and Packs.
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
            Preferences(canvas);
            Language(canvas);
            NotificationsButton(canvas);
            BugReport(canvas);
            CrashReport(world);
            Screenshot(world, canvas);
            Links(canvas);
            Window(world);
            Deactivation(canvas);
            // AnimationsPanel returns the AnimationsController that Categories needs. Logo returns
            // the object that MagicWand puts its open button on. Packs returns the controller that
            // SignIn reads the top bar from.
            var animations = AnimationsPanel(canvas, gameController);
            Categories(canvas, animations);
            PreviewBorder(canvas);
            var logo = Logo(canvas, gameController);
            MagicWand(canvas, gameController, logo);
            TextTool(canvas);
            Background(canvas, gameController);
            Properties(canvas, gameController);
            Lights(canvas);
            var packs = Packs(canvas, gameController);
            SignIn(canvas, packs);
            Membership(canvas, gameController.UiController.gameObject);

            // Activation comes last, after every field and listener above has been assigned.
            world.SetActive(true);
            canvas.SetActive(true);
        }

        /// <summary>
        /// The camera rig has five cameras under Cameras: Recorder, Background, ForegroundVideo,
        /// ForegroundImage and MainLayer. Each gets the component for its role. The three video or
        /// image planes are made here too, and all of them are handed to the CameraController by
        /// field name.
        /// </summary>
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
            // Each string must match a field of CameraController. The compiler does not check
            // these names, so renaming a field breaks the wiring only when the scene is built.
            SetField(cameraController, "recorder", recorder);
            SetField(cameraController, "backgroundCamera", background);
            SetField(cameraController, "foregroundVideoCamera", foregroundVideo);
            SetField(cameraController, "foregroundImageCamera", Add<Camera>(cameras, "ForegroundImage"));
            // The preview RawImage is placed directly on the canvas, not under Cameras.
            SetField(cameraController, "renderImage", Add<RawImage>(canvas, "Preview"));
            SetField(cameraController, "mainLayerBlur", Add<Camera>(cameras, "MainLayer").gameObject.AddComponent<AnimatedBlur>());
            // The all-layer blur goes on the Recorder camera, and the main-layer blur on the
            // MainLayer camera. BlurPanels later hands the CameraController the two panels that
            // edit these blurs.
            SetField(cameraController, "allLayerBlur", recorder.gameObject.AddComponent<AnimatedBlur>());
            SetField(cameraController, "audioSource", cameras.AddComponent<AudioSource>());
            // The plane name serves three purposes: it names the world object, it prefixes the
            // settings panel's name, and it is the value PlanePanel branches on. CrashReport later
            // finds the planes again by these same names.
            SetField(cameraController, "backgroundPlane", Plane(world, canvas, "BackgroundPlane"));
            SetField(cameraController, "foregroundVideoPlane", Plane(world, canvas, "ForegroundVideoPlane"));
            SetField(cameraController, "foregroundImagePlane", Plane(world, canvas, "ForegroundImagePlane"));
        }

        /// <summary>A video plane and its settings panel.</summary>
        static MovieBackgroundHolder Plane(GameObject world, GameObject canvas, string name)
        {
            var plane = Child(world, name);
            // The renderer starts with a Standard material. The holder's own image and video
            // materials are created separately in PlanePanel.
            plane.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
            plane.AddComponent<PlaneScaler>();
            var holder = plane.AddComponent<MovieBackgroundHolder>();
            // HolderPlaneName must be set before PlanePanel runs, because PlanePanel branches on
            // it.
            holder.HolderPlaneName = name;
            holder.settingsController = Add<VideoPlaneSettingsController>(canvas, name + "Settings");
            PlanePanel(holder);
            return holder;
        }

        /// <summary>
        /// A plane's panel: Image and Clear, the offset sliders (centred on 0) and the scale sliders
        /// (10 is the plane's own size). The two video planes also have Video, with their converter,
        /// its "converting" panel and its "set as background" panel; the converted files go to a
        /// folder of each plane's own. The foreground image plane is transparent, and the foreground
        /// video keeps its alpha as a mask on its video material.
        /// </summary>
        static void PlanePanel(MovieBackgroundHolder holder)
        {
            // Every plane gets the opaque and transparent image materials. Only the foreground
            // video plane also gets the transparent video material further down.
            var panel = holder.settingsController;
            holder.NonTransparentImageOrVideo = new Material(Shader.Find("Unlit/Texture"));
            holder.TransparentImage = new Material(Shader.Find("Unlit/Transparent"));
            panel.imageButton = PanelButton(panel.gameObject, "Image");
            panel.clearButton = PanelButton(panel.gameObject, "Clear");
            // The offset sliders span -100 to 100 and the scale sliders span 1 to 20. SetScale
            // then places both scales at 10, which is the middle of that range.
            panel.planeOffsetX = Slider(panel.gameObject, "OffsetX", -100, 100);
            panel.planeOffsetY = Slider(panel.gameObject, "OffsetY", -100, 100);
            panel.planeScaleX = Slider(panel.gameObject, "ScaleX", 1, 20);
            panel.planeScaleY = Slider(panel.gameObject, "ScaleY", 1, 20);
            panel.SetScale(10, 10);
            // The foreground image plane stops here, with only Image, Clear and the sliders. It
            // has no Video button, no converter and no converter panels. The other two planes
            // continue.
            if (holder.HolderPlaneName == "ForegroundImagePlane")
            {
                holder.UsesAlpha = true;
                return;
            }

            panel.videoButton = PanelButton(panel.gameObject, "Video");
            // The MovieConverter and the ffmpeg VideoConverter sit side by side on the plane
            // object itself, not on its settings panel.
            var converter = holder.gameObject.AddComponent<MovieConverter>();
            holder.gameObject.AddComponent<FFMPEG.VideoConverter>();
            // The "converting" and "set as background" panels are children of the settings panel.
            // Set is the only button wired on them here.
            converter.VideoConvertingPanel = Child(panel.gameObject, "Converting", false);
            Label(converter.VideoConvertingPanel, "Text", "Converting the video...");
            converter.SetConvertedVideoAsBackgroundPanel = Child(panel.gameObject, "SetAs", false);
            Label(converter.SetConvertedVideoAsBackgroundPanel, "Text", "The video is converted.");
            Button(converter.SetConvertedVideoAsBackgroundPanel, "Set", "Set as background", converter.SetBackgroundVideo);
            if (holder.HolderPlaneName == "ForegroundVideoPlane")
            {
                // The chained assignment sets UsesAlpha on both the holder and its converter. The
                // background plane skips this block and keeps the converter's own result paths.
                holder.UsesAlpha = converter.UsesAlpha = true;
                holder.TransparentVideo = new Material(Shader.Find("Custom/TransparentVideo"));
                converter.RESULT_VIDEO_PATH = "/ForegroundVideo/ForegroundVideo.ogg";
                converter.RESULT_ALPHA_VIDEO_PATH = "/ForegroundVideo/ForegroundVideo_alpha.ogg";
                converter.RESULT_AUDIO_PATH = "/ForegroundVideo/ForegroundAudioTrack.ogg";
            }
        }

        /// <summary>A button that the code wires itself (MovieBackgroundHolder.InitSettingsController).</summary>
        static Button PanelButton(GameObject panel, string name)
        {
            // The button's label text is its own name, for example "Video". No listener is added
            // here.
            var button = Add<Button>(panel, name);
            Label(button.gameObject, "Text", name);
            return button;
        }

        static UiController TopBar(GameObject canvas)
        {
            // Play, Pause, Stop and Render are wired here. The bar's other buttons (Save, Undo,
            // Settings, Snapshot and the rest) are added later by builders that find "TopBar" by
            // name.
            var bar = Child(canvas, "TopBar");
            var ui = bar.AddComponent<UiController>();
            SetField(ui, "playButton", Button(bar, "Play", "Play", ui.PlayBtnClick));
            SetField(ui, "pauseButton", Button(bar, "Pause", "Pause", ui.PauseBtnClick));
            SetField(ui, "stopButton", Button(bar, "Stop", "Stop", ui.StopBtnClick));
            SetField(ui, "renderButton", Button(bar, "Render", "Render", ui.RenderBtnClick));

            // The Transparent button calls SwitchClick. Its label starts as "off", and the
            // Animator's Activate and Deactivate triggers rewrite the label to match the state.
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
            // Soundtrack adds to the AnimationSettings object that AnimationSettings returned
            // earlier. It therefore has to run after AnimationSettings, which Build ensures.
            settings.gameObject.AddComponent<FFMPEG.AudioConverter>();
            Button(settings.gameObject, "SelectAudio", "Select audio", settings.SelectAudioFile);
            Button(settings.gameObject, "ClearAudio", "Clear audio", settings.ClearAudioFile);
        }

        static AnimationSettingsController AnimationSettings(GameObject canvas)
        {
            // The AudioSettingsController is added first and gets an empty AudioFile label for the
            // loaded file's name. The AnimationSettingsController on the same object is what the
            // method returns.
            var settings = Child(canvas, "AnimationSettings");
            var audio = settings.AddComponent<AudioSettingsController>();
            SetField(audio, "loadedAudioFileField", Label(settings, "AudioFile", ""));
            return settings.AddComponent<AnimationSettingsController>();
        }

        /// <summary>The "rendering finished" popup: Enter shows its window, Hide hides it.</summary>
        static GameObject RenderingPopUp(GameObject canvas)
        {
            // The popup object itself stays on, while its Window starts hidden. The Enter and Hide
            // animator triggers show and hide only that window.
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

        /// <summary>The notifications list (its second child's first child holds the items, each with its close button) and the unread mark.</summary>
        static PushNotificationsController Notifications(GameObject canvas)
        {
            var notifications = Child(canvas, "Notifications");
            var controller = notifications.AddComponent<PushNotificationsController>();
            // The notification template is a root object, not a child of the canvas. The same
            // object is registered under "Prefabs/UI/Notification" and also set as
            // NotificationPrefab. Its Close button calls Destroy on the item.
            var item = Root("Notification").AddComponent<PushNotification>();
            item.Title = Label(item.gameObject, "Title", "");
            item.Text = Label(item.gameObject, "Text", "");
            item.Timestamp = Label(item.gameObject, "Timestamp", "");
            item.Indicator = Add<Image>(item.gameObject, "Indicator", false);
            Button(item.gameObject, "Close", "Close", item.Destroy);
            Resources.Register("Prefabs/UI/Notification", item.gameObject);
            controller.NotificationPrefab = item.gameObject;
            // Title is created first and List second. This puts List at child index 1, with
            // Content as List's child 0, which is the path the summary gives. It also makes Title
            // the first Text under Layout, which is the Text that NotificationsButton later finds
            // and localizes.
            var layout = Child(notifications, "Layout", false);
            Label(layout, "Title", "Notifications");
            Child(Child(layout, "List"), "Content");
            controller.NotificationsLayout = layout;
            // The unread mark is an image with a "new" label, built with false alongside the
            // closed layout.
            controller.HasNotification = Add<Image>(notifications, "Unread", false);
            Label(controller.HasNotification.gameObject, "Text", "new");
            return controller;
        }

        static void RecordingSettings(GameObject canvas)
        {
            // The object is created with false and switched on only after both dropdowns are set.
            // Whatever runs when the controller becomes active therefore finds its fields already
            // in place.
            var settings = Child(canvas, "RecordingSettings", false);
            var controller = settings.AddComponent<RecordingSettingsController>();
            SetField(controller, "framerateDropdown", Add<Dropdown>(settings, "Framerate"));
            SetField(controller, "resolutionDropdown", Add<Dropdown>(settings, "Resolution"));
            settings.SetActive(true);
        }

        static void RecordingPanel(GameObject canvas)
        {
            // The progress slider spans 0 to 1, and the Percent label starts empty. Both sit in
            // the Panel created with false, which the controller gets by field name.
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
            // The Panel is left active here. Preferences hides it later, and Language and
            // Deactivation add their controls into it by finding "Panel" under EditorSettings.
            var settings = Child(canvas, "EditorSettings");
            var controller = settings.AddComponent<EditorSettingsController>();
            var panel = Child(settings, "Panel");
            var quality = Add<Dropdown>(panel, "Quality");
            // The dropdown's caption is an empty label on the dropdown's own object. This quality
            // dropdown is handed over as the controller's GSDropdown field.
            quality.captionText = Label(quality.gameObject, "Caption", "");
            SetField(controller, "panel", panel);
            SetField(controller, "GSDropdown", quality);
            SetField(controller, "LoopPreviewToggle", Toggle(panel, "LoopPreview", "Loop Preview", null));
        }

        static void ColorPicker(GameObject canvas)
        {
            // The tag marks the picker object. Properties later reaches its Panel by the path
            // "ColorPicker/Panel".
            var picker = Child(canvas, "ColorPicker");
            picker.tag = "ColorPicker";
            var pickerController = picker.AddComponent<ColorPickerController>();
            // The first child is the panel that a colour field shows.
            var panel = Child(picker, "Panel", false);
            Add<uCPf.ColorPicker>(panel, "Picker");
            // Finishing an edit in the hex field calls SetHEX. The Exit button only gets a label
            // here, with no listener.
            pickerController.HEXText = Input(panel, "Hex");
            pickerController.HEXText.onEndEdit.AddPersistentListener(pickerController.SetHEX);
            pickerController.ExitButton = Add<Button>(panel, "Exit");
            Label(pickerController.ExitButton.gameObject, "Text", "Exit");
        }

        static void Project(GameObject canvas)
        {
            // The duration field is wired two ways: its end-edit event calls DurationEndEdit, and
            // the field is also handed to the duration controller by name. The duration controller
            // then becomes the project's general video settings.
            var project = Child(canvas, "Project").AddComponent<ProjectSettingsController>();
            var duration = Child(project.gameObject, "Duration").AddComponent<GeneralVideoSettingsController>();
            var durationField = Input(duration.gameObject, "Field");
            durationField.onEndEdit.AddPersistentListener(duration.DurationEndEdit);
            SetField(duration, "durationField", durationField);
            project.generalVideoSettingsController = duration;

            // The timeline row template has a name label, a two-handle range slider, and left and
            // right inputs. Both inputs go through RangeTyped, which drops the typed text and
            // calls onInputChange.
            var row = Root("TimeLineRow").AddComponent<SliderWithTwoHandleAndInputFields>();
            row.nameLabel = Label(row.gameObject, "Name", "");
            row.slider = Add<SliderWithTwoHandler>(row.gameObject, "Range");
            row.slider.onValueChanged.AddPersistentListener(row.onSliderChange);
            row.leftText = Input(row.gameObject, "Left");
            row.rightText = Input(row.gameObject, "Right");
            row.leftText.onEndEdit.AddPersistentListener(Call<SliderWithTwoHandleAndInputFields, string>(row, RangeTyped));
            row.rightText.onEndEdit.AddPersistentListener(Call<SliderWithTwoHandleAndInputFields, string>(row, RangeTyped));

            // The timeline list scrolls its Content child and gets the row template as cellPrefab.
            // Its "No filters" label object is the holder shown for an empty list. TimeLinePanel
            // later reuses that Content as the panel it shows and hides.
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
            // Filter settings get six cell templates: float, int, boolean, colour, enum and
            // Vector2. Each is a root object registered through Prefab and stored on the settings
            // controller, which then creates its cells from them.
            var settings = Child(canvas, "FilterSettings").AddComponent<FilterSettingsController>();
            settings.scrollContent = Child(settings.gameObject, "Content");
            // The float and int cells share one slider template builder. The lambda picks the
            // cell's own onValueChanged as the handler, so a slider change reaches the cell
            // through SliderWithInput.onChange.
            settings.floatPrefab = SliderCell<FilterSettingsFloatCell>("FloatCell", c => c.onValueChanged);
            settings.int32Prefab = SliderCell<FilterSettingsIntCell>("IntCell", c => c.onValueChanged);

            var boolean = Root("BooleanCell").AddComponent<FilterSettingsBooleanCell>();
            boolean.fieldName = Label(boolean.gameObject, "Name", "");
            boolean.toggle = Add<Button>(boolean.gameObject, "Toggle");
            // The boolean cell's toggle is a Button with an Animator beside it, and a click calls
            // OnClick. No animator triggers are set up here.
            boolean.toggle.gameObject.AddComponent<Animator>();
            boolean.toggle.onClick.AddPersistentListener(boolean.OnClick);
            settings.booleanPrefab = Prefab(boolean.gameObject);

            var color = Root("ColorCell").AddComponent<FilterSettingsColorCell>();
            color.fieldName = Label(color.gameObject, "Name", "");
            color.preview = Add<Image>(color.gameObject, "Preview");
            color.hexField = Input(color.gameObject, "Hex");
            // The hex field goes through HexTyped, which drops the text and calls onInputChanged.
            // A click on the colour preview is wired later, in FilterPanel.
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
            // Both coordinate fields go through VectorTyped, which drops the text and calls
            // onInputEndEdit on the cell.
            vector.xField.onEndEdit.AddPersistentListener(Call<FilterSettingsVector2Cell, string>(vector, VectorTyped));
            vector.yField.onEndEdit.AddPersistentListener(Call<FilterSettingsVector2Cell, string>(vector, VectorTyped));
            settings.vector2Prefab = Prefab(vector.gameObject);

            // A click anywhere on the whole filter cell calls onItemClick. The Installed toggle
            // calls onInstalledChanged. The Selected mark is an active child object.
            var cell = Root("FilterCell").AddComponent<FilterCell>();
            cell.gameObject.AddComponent<Button>().onClick.AddPersistentListener(cell.onItemClick);
            cell.filterName = Label(cell.gameObject, "Name", "");
            cell.installedToggle = Toggle(cell.gameObject, "Installed", "", cell.onInstalledChanged);
            cell.selectedMark = Child(cell.gameObject, "Selected");

            // The filter panel gets the settings controller, a search field, the Static and
            // Animated tabs, and a scrolling List. Its buttons and the search listener are added
            // later, in FilterPanel.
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
                // FilterDataContainer.sharedInstance must already hold its list when Build runs,
                // and an empty list leaves the panel with no cells. Each clone is placed under
                // Content and renamed to the filter's display name. For example, a list of three
                // filters gives three cells in Content and three entries in cellList.
                var instance = UnityEngine.Object.Instantiate(panel.filterItemPrefab, content.transform);
                instance.name = data.displayName;
                panel.cellList.Add(instance.GetComponent<FilterCell>());
            }
        }

        /// <summary>
        /// The cell component C and a SliderWithInput share one root object. The slider spans 0 to
        /// 1. Three listeners are added: moving the slider calls onSliderChange, typing calls
        /// onInputChange, and ending an edit calls onInputEndEdit. Each one drops the event's
        /// value. The SliderWithInput is then handed to the cell by the field name "slider".
        /// </summary>
        static GameObject SliderCell<C>(string name, Func<C, UnityAction<float>> changed) where C : BaseFilterSettingsCell
        {
            var cell = Root(name).AddComponent<C>();
            var slider = cell.gameObject.AddComponent<SliderWithInput>();
            slider.nameLabel = Label(cell.gameObject, "Name", "");
            slider.slider = Slider(cell.gameObject, "Slider", 0, 1);
            slider.text = Input(cell.gameObject, "Input");
            slider.slider.onValueChanged.AddPersistentListener(Call<SliderWithInput, float>(slider, SliderMoved));
            slider.text.onValueChanged.AddPersistentListener(Call<SliderWithInput, string>(slider, SliderTyped));
            slider.text.onEndEdit.AddPersistentListener(Call<SliderWithInput, string>(slider, SliderTypingEnded));
            slider.onChange.AddPersistentListener(changed(cell));
            SetField(cell, "slider", slider);
            return Prefab(cell.gameObject);
        }

        /// <summary>
        /// The animations: the tiles of the built-in animations and the catalogue in List, those of
        /// the bundle loader in Bundles, both shown or hidden by Open ("Opened"), and the bundles'
        /// loading bar. The role settings of an animation reach the animation settings.
        /// </summary>
        static AnimationsController AnimationsPanel(GameObject canvas, GameController gameController)
        {
            // Scenes.Animations.Register receives the game controller. What it returns is added
            // below to StartAnimations. The SettingsActivatorController goes on the animation
            // settings object that AnimationSettings created.
            var builtIn = Scenes.Animations.Register(gameController);
            gameController._animationSettings.gameObject.AddComponent<SettingsActivatorController>();
            var panel = Child(canvas, "Animations");
            var controller = gameController.AnimController = panel.AddComponent<AnimationsPanelController>();
            Button(panel, "Open", "Animations", controller.OpenBtnClick);
            var list = Child(panel, "List");
            list.AddComponent<AnimationsSelectController>();
            controller.Scaler = list.AddComponent<UIAnimationsLayoutScaler>();
            var bundles = Child(panel, "Bundles");
            bundles.AddComponent<AnimationsSelectController>();
            // The "Opened" bool switches List and Bundles on or off together. Set to false, it
            // hides both the built-in tiles and the bundle tiles.
            panel.AddComponent<Animator>().OnBool("Opened", opened => { list.SetActive(opened); bundles.SetActive(opened); });

            var animations = panel.AddComponent<AnimationsController>();
            animations.GameController = gameController;
            animations.StartAnimations.Add(builtIn);
            // The UIAnimSpawner is placed on List, the same object that holds the built-in tiles'
            // select controller and the layout scaler.
            animations.UIAnimSpawner = list.AddComponent<UIAnimSpawner>();

            // The bundle loader lives on its own Loading child. Its tiles go under Bundles, and
            // its progress is shown by a 0 to 1 bar plus an image whose child label starts empty.
            var loader = controller.AssetBundleLoader = Add<AssetBundlesLoader>(panel, "Loading");
            loader.UiAnimationsParent = bundles;
            loader.AnimPanel = controller;
            loader.LoadingSlider = Slider(loader.gameObject, "Bar", 0, 1);
            loader.LoadingImage = Add<Image>(loader.gameObject, "Image");
            loader.LoadingText = Label(loader.LoadingImage.gameObject, "Text", "");
            return animations;
        }

        /// <summary>
        /// The categories of categories.xml: Open shows them; a category lists its animations (a
        /// click plays one) and Delete removes it; New makes one of a name, an info, a colour and
        /// animations that are in no category.
        /// </summary>
        static void Categories(GameObject canvas, AnimationsController animations)
        {
            // The CategoriesHolder and the CategoriesController share the Categories object. The
            // holder switches between three panels, List, Bundles and Create, which sit under one
            // Panel. The whole Panel is shown by Open and hidden by Close.
            var categories = Child(canvas, "Categories");
            var holder = categories.AddComponent<CategoriesHolder>();
            var controller = categories.AddComponent<CategoriesController>();
            controller.AnimationsController = animations;
            controller.Palette = new List<Color> { new Color(0.9f, 0.22f, 0.27f), new Color(0.27f, 0.48f, 0.62f), new Color(0.16f, 0.62f, 0.56f) };
            var panel = controller.CategoriesUIPanel = Child(categories, "Panel", false);
            Button(categories, "Open", "Categories", () => panel.SetActive(true));
            Button(panel, "Close", "Close", () => panel.SetActive(false));

            holder.CategoriesPanel = Child(panel, "List");
            holder.CategoriesPanel.AddComponent<Animator>();
            controller.CategoryParent = Child(holder.CategoriesPanel, "Content").transform;
            // New sits inside the list itself and calls GotoCreationPanel on the holder.
            Button(holder.CategoriesPanel, "New", "New category", holder.GotoCreationPanel);
            // A click anywhere on the category item calls OnClick. The item also has an empty
            // label and an image.
            var item = Root("Category").AddComponent<CategoryPanelEvents>();
            item.gameObject.AddComponent<Button>().onClick.AddPersistentListener(item.OnClick);
            Label(item.gameObject, "Text", "");
            Add<Image>(item.gameObject, "Image");
            controller.CategoryPanel = Prefab(item.gameObject);

            holder.CategoryBundlesPanel = Child(panel, "Bundles", false);
            controller.BundlesPanel = Child(holder.CategoryBundlesPanel, "Content").transform;
            holder.DeleteCategory = Add<Button>(holder.CategoryBundlesPanel, "Delete");
            Label(holder.DeleteCategory.gameObject, "Text", "Delete");
            Button(holder.CategoryBundlesPanel, "Return", "Return", holder.GoToCategoriesPanelFromCategory);
            // The bundle template gets an Image, a Button and an empty label, with no listener.
            // The same object serves as BundlePrefab for both the controller and the creator.
            var bundle = Root("Bundle").AddComponent<CategoryBundleInfo>();
            bundle.gameObject.AddComponent<Image>();
            bundle.gameObject.AddComponent<Button>();
            Label(bundle.gameObject, "Text", "");
            controller.BundlePrefab = Prefab(bundle.gameObject);

            // The creator is linked to the categories controller, the animations and the holder.
            // Finishing an edit in the name or info field calls NameChanged or InfoChanged.
            var create = holder.CreateNewPanel = Child(panel, "Create", false);
            var creator = controller.creator = create.AddComponent<CategoryCreateController>();
            creator.CategoriesController = controller;
            creator.AnimationsController = animations;
            creator.CategoriesHolder = holder;
            creator.NameField = Input(create, "Name");
            creator.NameField.onEndEdit.AddPersistentListener(creator.NameChanged);
            creator.InfoField = Input(create, "Info");
            creator.InfoField.onEndEdit.AddPersistentListener(creator.InfoChanged);
            creator.ColorsPanel = Child(create, "Colors").transform;
            // Each colour swatch template is just an Image and a Button registered as a template.
            // No listener is added here.
            var swatch = Root("Color");
            swatch.AddComponent<Image>();
            swatch.AddComponent<Button>();
            creator.ColorsPrefab = Prefab(swatch);
            creator.BundlesPanel = Child(create, "Animations").transform;
            creator.BundlePrefab = controller.BundlePrefab;
            creator.CategoryPreview = Child(create, "Preview");
            creator.CategoryPreview_image = creator.CategoryPreview.AddComponent<Image>();
            creator.CategoryPreview_text = Label(creator.CategoryPreview, "Text", "Category");
            creator.SaveButton = Button(create, "Save", "Save", creator.Save);
            // Save starts out non-interactable. Nothing in this builder enables it again.
            creator.SaveButton.interactable = false;
            Button(create, "Return", "Return", holder.GotoCategoriesPanel);
        }

        /// <summary>The preview border by aspect, as the preview settings' dropdown picks it.</summary>
        static void PreviewBorder(GameObject canvas)
        {
            // The border field is an EnumField: a name label and a dropdown whose change calls
            // OnDropdownChanged. It is handed to the preview settings by field name.
            var settings = Child(canvas, "PreviewSettings").AddComponent<PreviewSettingsController>();
            var field = Child(settings.gameObject, "Border").AddComponent<EnumField>();
            field.fieldName = Label(field.gameObject, "Name", "");
            field.dropdownMenu = Add<Dropdown>(field.gameObject, "Dropdown");
            field.dropdownMenu.onValueChanged.AddPersistentListener(field.OnDropdownChanged);
            SetField(settings, "previewBorderField", field);

            var border = Child(canvas, "PreviewBorder").AddComponent<PreviewBorderController>();
            // The three border labels are created in this order, so Landscape is child 0, Portrait
            // child 1 and Square child 2 of the border object.
            SetField(border, "landscapeBorder", Label(border.gameObject, "Landscape", "16:9 border").gameObject);
            SetField(border, "portraitBorder", Label(border.gameObject, "Portrait", "9:16 border").gameObject);
            SetField(border, "squareBorder", Label(border.gameObject, "Square", "1:1 border").gameObject);
            // Children 1 and 2 are turned off, so only the 16:9 border is visible at start. Adding
            // another child before these three would shift the indices, and the wrong borders
            // would be hidden.
            border.transform.GetChild(1).gameObject.SetActive(false);
            border.transform.GetChild(2).gameObject.SetActive(false);
            SetField(border, "settingsController", settings);
        }

        /// <summary>Save, Save As and Open on the top bar; the quit question.</summary>
        static void ProjectFiles(GameObject canvas, PushNotificationsController push)
        {
            var files = Child(canvas, "ProjectFiles");
            var saveLoad = files.AddComponent<SaveLoad>();
            // All three save panels start created with false. SaveProjectBeforeExit on the same
            // object is given this SaveLoad.
            saveLoad.Panel = Child(files, "Panel", false);
            saveLoad.PanelAs = Child(files, "PanelAs", false);
            saveLoad.PanelWithClose = Child(files, "PanelWithClose", false);
            saveLoad.PushController = push;
            files.AddComponent<SaveProjectBeforeExit>().ProjectSaveLoad = saveLoad;
            var bar = Find(canvas, "TopBar");
            // The file actions are called from lambdas, not passed as method groups. They find
            // "TopBar" by name, so TopBar must already exist.
            Button(bar, "Save", "Save", () => saveLoad.SaveProject());
            Button(bar, "SaveAs", "Save As", () => saveLoad.SaveAsProject());
            Button(bar, "Open", "Open", () => saveLoad.LoadProject());
        }

        static void UndoRedo(GameObject world, GameObject canvas)
        {
            // Undo and Redo are bound to the ActionsController that Build put on the world's
            // Actions child before the canvas existed.
            var actions = world.transform.Find("Actions").GetComponent<ActionsController>();
            var bar = Find(canvas, "TopBar");
            Button(bar, "Undo", "Undo", actions.Undo);
            Button(bar, "Redo", "Redo", actions.Redo);
        }

        /// <summary>The filter panel's tabs, search, open and clear-all buttons and the colour cells' preview.</summary>
        static void FilterPanel(GameObject canvas)
        {
            // This builder needs Filters to have run first, because it fetches that panel's
            // controller. A failed Find here returns null, and GetComponent then throws.
            var panel = canvas.transform.Find("Filters").GetComponent<FilterPanelController>();
            panel.gameObject.AddComponent<Animator>();
            Button(panel.gameObject, "Open", "Filters", panel.OpenBtnClick);
            Button(panel.gameObject, "ClearAll", "Clear all", panel.ClearAllEffect);
            var tabs = panel.animatedOrStaticTabController;
            Button(tabs.gameObject, "Static", "Static", tabs.StaticTabClick);
            Button(tabs.gameObject, "Animated", "Animated", tabs.AnimatedTabClick);
            // The search field's value change calls searchChanged with the text on each keystroke.
            panel.searchField.onValueChanged.AddPersistentListener(panel.searchChanged);
            // colorPrefab is the same object that Prefab registered, not a copy. The Button added
            // to its preview here is therefore part of the template from now on.
            var color = panel.settingsController.colorPrefab.GetComponent<FilterSettingsColorCell>();
            color.preview.gameObject.AddComponent<Button>().onClick.AddPersistentListener(color.onColorClick);
        }

        /// <summary>The timeline's rows are hidden at start; its buttons show and hide them.</summary>
        static void TimeLinePanel(GameObject canvas)
        {
            var project = Find(canvas, "Project");
            var controller = project.AddComponent<TimeLinePanelController>();
            // The panel that Show and Hide toggle is the Content of the timeline's ScrollRect,
            // which Project created.
            var list = project.GetComponent<ProjectSettingsController>().timeLineListController;
            SetField(controller, "panel", list.GetComponent<ScrollRect>().content.gameObject);
            SetField(controller, "listController", list);
            Button(project, "ShowTimeLine", "Timeline", controller.Show);
            Button(project, "HideTimeLine", "Hide timeline", controller.Hide);
        }

        static void BlurPanels(GameObject world, GameObject canvas)
        {
            // Both blur panels are placed under one Blur object on the canvas. They are handed to
            // the CameraController built in Cameras, one for the main-layer blur and one for the
            // all-layer blur.
            var cameraController = world.transform.Find("Cameras").GetComponent<CameraController>();
            var blur = Child(canvas, "Blur");
            SetField(cameraController, "blurMainLayerSettingsController", BlurPanel(blur, "Main"));
            SetField(cameraController, "blurAllLayerSettingsController", BlurPanel(blur, "All"));
        }

        /// <summary>Blur start, ramp up, hold, ramp down (seconds) and the number of cycles.</summary>
        static AnimatedBlurPanelController BlurPanel(GameObject parent, string name)
        {
            // The five input fields only get references here; none of them gets a listener.
            var panel = Add<AnimatedBlurPanelController>(parent, name);
            panel.blurBeginTimeField = Input(panel.gameObject, "Begin");
            panel.blurTimeField = Input(panel.gameObject, "BlurTime");
            panel.blurDurationField = Input(panel.gameObject, "Duration");
            panel.clearTimeField = Input(panel.gameObject, "ClearTime");
            panel.countField = Input(panel.gameObject, "Count");
            return panel;
        }

        /// <summary>
        /// The packs: PacksController with the local data beside it, its own tiles, the free
        /// animations, and the panel that asks which pack a render of a pack animation charges.
        /// </summary>
        static PacksController Packs(GameObject canvas, GameController gameController)
        {
            var go = Child(canvas, "Packs");
            // The LocalDataController shares the Packs object with the PacksController, which gets
            // its own tile spawner on the Tiles child.
            go.AddComponent<LocalDataController>();
            var packs = go.AddComponent<PacksController>();
            packs.UIAnimSpawner = Add<UIAnimSpawner>(go, "Tiles");
            // The tiles of the placeholder animations that the pack bundles name ("packtiles/NAME");
            // the built-in SpinLogo is also the free animation.
            foreach (var name in new[] { "SpinLogo", "GlowLogo" })
            {
                // Each tile is a root template with a Button, an AnimationUIController and a name
                // label, registered under "packtiles/" plus its name. For example, "GlowLogo" is
                // registered as "packtiles/GlowLogo".
                var tile = Root(name);
                tile.AddComponent<Button>();
                tile.AddComponent<AnimationUIController>();
                Label(tile, "Name", name);
                Resources.Register("packtiles/" + name, tile);
            }
            // This list must come after the loop above, because its Resources.Load of
            // "packtiles/SpinLogo" reads the tile that the loop registered. The single free entry
            // has the Id "free-SpinLogo" and Version 1.
            packs.FreeAnimationsData = new List<FreeAnimData>
            {
                new FreeAnimData { Id = "free-SpinLogo", Version = 1, Name = "SpinLogo", AnimGameObject = Resources.Load<GameObject>("animprefabs/SpinLogo"),
                    UIGameObject = Resources.Load<GameObject>("packtiles/SpinLogo"), SettingsXml = Resources.Load<TextAsset>("Animations/SpinLogo") }
            };
            packs.PushController = gameController.PushController;
            packs.GameController = gameController;
            packs.UIController = gameController.UiController;
            // TemplateClub is a labelled child placed inside the top bar.
            packs.TemplateClubButtons = Child(gameController.UiController.gameObject, "TemplateClub");
            Label(packs.TemplateClubButtons, "Text", "Template Club");
            // The pack selection panel is created with false. Render calls RenderWithSelectedPack,
            // and Cancel only hides the panel.
            var panel = Child(canvas, "PackSelect", false);
            Label(panel, "Title", "Which pack pays for this render?");
            packs.PacksDropdown = Add<Dropdown>(panel, "Packs");
            Button(panel, "Render", "Render", packs.RenderWithSelectedPack);
            Button(panel, "Cancel", "Cancel", () => panel.SetActive(false));
            packs.PackSelectPanel = panel;
            // The UiController gets the packs controller by field name, which links the top bar
            // back to the packs.
            SetField(gameController.UiController, "packsController", packs);
            return packs;
        }

        /// <summary>
        /// The sign-in to the asset service: Login / Logout in the top bar, the panel with its
        /// fields, and the signed-in user on the object tagged AuthenticationInfo. The controllers
        /// are active at start, when the saved sign-in is tried again.
        /// </summary>
        static void SignIn(GameObject canvas, PacksController packs)
        {
            var info = Child(canvas, "AuthenticationInfo");
            // The AuthenticationInfo object carries its tag and, further down, the
            // AuthenticationData component that the UI controller keeps as UserAuthGO.
            info.tag = "AuthenticationInfo";
            var auth = Child(canvas, "Authentication");
            var controller = auth.AddComponent<AuthenticationController>();
            var ui = auth.AddComponent<AuthenticationUIController>();
            var panel = Child(auth, "Panel", false);
            Label(panel, "Title", "Sign in");
            controller.AuthenticationPanel = panel;
            controller.Login = Input(panel, "Login");
            controller.Password = Input(panel, "Password");
            // The membership-account toggle is created with no listener.
            controller.Amember = Toggle(panel, "Membership", "Membership account", null);
            controller.Loader = Label(panel, "Loader", "Signing in...").gameObject;
            // The "Signing in..." loader label is switched off as soon as it is built.
            controller.Loader.SetActive(false);
            Button(panel, "SignIn", "Sign in", ui.Authenticate);
            Button(panel, "Cancel", "Cancel", ui.HidelAuthenticationPanel);
            ui.AuthenticationController = controller;
            ui.UserAuthGO = info.AddComponent<AuthenticationData>();
            ui.AuthenticationPanel = (RectTransform)panel.transform;
            ui.PacksController = packs;
            // The Login and Logout buttons go into the top bar taken from packs.UIController, so
            // SignIn depends on Packs having run.
            var topBar = packs.UIController.gameObject;
            ui.LoginBtn = Button(topBar, "Login", "Login", ui.OpenAuthenticationPanel);
            ui.LogoutBtn = Button(topBar, "Logout", "Logout", auth.AddComponent<LogoutController>().Logout);
            // LogoutSuccess is added after Logout, so a click runs Logout first and LogoutSuccess
            // second.
            ui.LogoutBtn.onClick.AddPersistentListener(ui.LogoutSuccess);
        }

        /// <summary>The membership login: its window, and Log in / Log out in the top bar.</summary>
        static void Membership(GameObject canvas, GameObject topBar)
        {
            var go = Child(canvas, "Membership");
            var controller = go.AddComponent<ZalroTor.AmemberProduct.AmemberAuthController>();
            // The window and its loader label both start hidden, and the controller gets them
            // through private field names. The top bar's login and logout buttons are handed over
            // as GameObjects, not as Buttons.
            var window = Child(go, "Window", false);
            Label(window, "Title", "Membership login");
            SetField(controller, "authWindow", window);
            SetField(controller, "loginInputField", Input(window, "Login"));
            SetField(controller, "passwordInputField", Input(window, "Password"));
            Button(window, "Auth", "Log in", controller.OnAuthButtonClick);
            Button(window, "Cancel", "Cancel", controller.OnCancelButtonClick);
            var loader = Label(window, "Loader", "Checking...").gameObject;
            loader.SetActive(false);
            SetField(controller, "loader", loader);
            SetField(controller, "_loginButton", Button(topBar, "MemberLogin", "Membership login", controller.OnLogInButtonClick).gameObject);
            SetField(controller, "_logoutButton", Button(topBar, "MemberLogout", "Membership logout", controller.OnLogOutButtonClick).gameObject);
        }

        /// <summary>The logo image button; the logo starts as the default placeholder image.</summary>
        static GameObject Logo(GameObject canvas, GameController gameController)
        {
            // The game controller's current logo texture is loaded from "DefaultLogo" before the
            // logo objects are created.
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
            // The wand's Image child is sized to 300 by 300 on the next line. Its Image component
            // is added afterwards and assigned to the controller.
            var wand = Add<MagicWandController>(panel, "Image");
            ((RectTransform)wand.transform).sizeDelta = new Vector2(300, 300);
            wand.Image = wand.gameObject.AddComponent<Image>();
            wand.MagicWandPanel = panel;
            wand.GameController = gameController;
            wand.ToleranceSlider = Slider(panel, "Tolerance", 0, 100);
            // ToleranceMoved and GlobalSwitched drop the slider value and the toggle state. The
            // controller's change methods take no argument.
            wand.ToleranceSlider.onValueChanged.AddPersistentListener(Call<MagicWandController, float>(wand, ToleranceMoved));
            Toggle(panel, "Global", "Global", Call<MagicWandController, bool>(wand, GlobalSwitched));
            Button(panel, "Restore", "Restore", wand.RestoreDefault);
            Button(panel, "Save", "Save", wand.SaveTexture);
            // The Magic wand button goes on the logo object, and it only shows the panel.
            Button(logo, "MagicWand", "Magic wand", () => panel.SetActive(true));
        }

        /// <summary>The text tool: its input, size and font, the letters (and their large copies) and the colour swatch.</summary>
        static void TextTool(GameObject canvas)
        {
            // The letter template has a Text, an Image created with false, and three pointer
            // triggers: down, enter and up. Each trigger calls the element's own selection
            // handler.
            var letter = Root("SampleTextElement").AddComponent<TextElementBehaviour>();
            Add<Text>(letter.gameObject, "Text");
            Add<Image>(letter.gameObject, "Image", false);
            var trigger = letter.gameObject.AddComponent<EventTrigger>();
            Trigger(trigger, EventTriggerType.PointerDown, letter.SelectTextOnViewportObDown);
            Trigger(trigger, EventTriggerType.PointerEnter, letter.SelectTextOnViewportObEnter);
            Trigger(trigger, EventTriggerType.PointerUp, letter.SelectTextOnViewportObUp);

            var tool = Child(canvas, "TextTool").AddComponent<TextToolHolder>();
            tool.SampleTextElement = Prefab(letter.gameObject);
            // A Font is created from the name "SignPainter" and stored as the tool's StandartFont.
            tool.StandartFont = new Font("SignPainter");
            tool.TextInput = Input(tool.gameObject, "Input");
            tool.TextInput.onValueChanged.AddPersistentListener(Call<TextToolHolder, string>(tool, TextTyped));
            tool.TextInput.onEndEdit.AddPersistentListener(Call<TextToolHolder, string>(tool, TextEnded));
            tool.TextFontSizeInput = Add<Dropdown>(tool.gameObject, "Size");
            // Dropdown.onValueChanged passes the option's index, not its text. Picking "56"
            // therefore calls ChangeFontSize with 3, and picking "24" with 0.
            tool.TextFontSizeInput.AddOptions(new List<string> { "24", "32", "44", "56", "72", "96" });
            tool.TextFontSizeInput.onValueChanged.AddPersistentListener(tool.ChangeFontSize);
            tool.FontDropdown = Add<Dropdown>(tool.gameObject, "Font");
            tool.FontDropdown.captionText = Label(tool.FontDropdown.gameObject, "Caption", "");
            tool.FontDropdown.onValueChanged.AddPersistentListener(tool.ChangeFontStyle);
            // Letters is sized to 600 by 100 on the next line. CanvasLetters is a second, separate
            // holder.
            tool.TextHolder = Child(tool.gameObject, "Letters");
            ((RectTransform)tool.TextHolder.transform).sizeDelta = new Vector2(600, 100);
            tool.CanvasTextHolder = Child(tool.gameObject, "CanvasLetters");
            tool.ColorChangeImage = Add<Image>(tool.gameObject, "Color");
            tool.ColorChangeImage.gameObject.AddComponent<Button>().onClick.AddPersistentListener(tool.ChooseTextColorEvent);
        }

        static void Trigger(EventTrigger trigger, EventTriggerType type, UnityAction<BaseEventData> call)
        {
            // A new entry carries one event type and one persistent listener, and is appended to
            // the trigger's list. Calling this once per type gives one entry per type.
            var entry = new EventTrigger.Entry { eventID = type };
            entry.callback.AddPersistentListener(call);
            trigger.triggers.Add(entry);
        }

        /// <summary>The background colour swatch: a click opens the picker on it.</summary>
        static void Background(GameObject canvas, GameController gameController)
        {
            var background = Child(canvas, "Background");
            // A click on the whole Background object calls ChooseColorEvent. The colour preview
            // image is handed over by field name, and the controller becomes the game controller's
            // BackgroundColorSetting.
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
            // Properties needs ColorPicker to have run, because it looks up "ColorPicker/Panel" by
            // path.
            controller.ColorPickerObject = Find(canvas, "ColorPicker/Panel");
            gameController.AnimationParametersPanel = properties;

            var color = Root("ColorProperty").AddComponent<ColorProperty>();
            Label(color.gameObject, "Text", "");
            // The colour, text and texture property templates are all root objects registered
            // through Prefab. The controller creates its panels under PanelContainer, which is the
            // Properties object itself.
            color.ColorImage = Swatch(color.gameObject, color.Click);
            color.HEXField = Input(color.gameObject, "Hex");
            color.HEXField.onEndEdit.AddPersistentListener(color.SetHEX);
            controller.ColorProperty = Prefab(color.gameObject);

            var text = Root("TextProperty").AddComponent<TextProperty>();
            Label(text.gameObject, "Text", "");
            Input(text.gameObject, "Input").onEndEdit.AddPersistentListener(text.TextEndEdit);
            text.FontSize = Input(text.gameObject, "FontSize");
            // The font size field goes through FontSizeTyped, which drops the text and calls
            // SetFontSize.
            text.FontSize.onEndEdit.AddPersistentListener(Call<TextProperty, string>(text, FontSizeTyped));
            text.ColorImage = Swatch(text.gameObject, text.ColorClick);
            controller.TextProperty = Prefab(text.gameObject);

            var texture = Root("TextureProperty").AddComponent<TextureProperty>();
            Label(texture.gameObject, "Text", "");
            // The texture panel shows the chosen image and an OptimalSize label that starts empty.
            // Open calls OpenTextureClick.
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

            // The two light templates share the swatch, intensity slider and on toggle. Only the
            // point light adds a Range input, whose end-edit calls ChangeRange.
            var directional = Root("Directional").AddComponent<DirectionalLightProperty>();
            Label(directional.gameObject, "Text", "Directional light");
            directional.ColorImage = Swatch(directional.gameObject, directional.Click);
            LightSlider(directional.gameObject, directional.ChangeIntencity);
            LightToggle(directional.gameObject, directional.ChangeEnabled);
            controller.DirectionalProperty = Prefab(directional.gameObject);

            var point = Root("Point").AddComponent<PointLightProperty>();
            Label(point.gameObject, "Text", "Point light");
            point.ColorImage = Swatch(point.gameObject, point.Click);
            LightSlider(point.gameObject, point.ChangeIntencity);
            LightToggle(point.gameObject, point.ChangeEnabled);
            Input(point.gameObject, "Range").onEndEdit.AddPersistentListener(point.ChangeRange);
            controller.PointProperty = Prefab(point.gameObject);
        }

        static Image Swatch(GameObject parent, UnityAction onClick)
        {
            // The swatch is an Image named "Color", with a Button on the same object that calls
            // onClick.
            var swatch = Add<Image>(parent, "Color");
            swatch.gameObject.AddComponent<Button>().onClick.AddPersistentListener(onClick);
            return swatch;
        }

        // Shown at 1, a light's intensity; the listener comes after, so that setting it changes no light.
        static void LightSlider(GameObject parent, UnityAction<float> onChange)
        {
            // The slider spans 0 to 8.
            var slider = Slider(parent, "Intensity", 0, 8);
            slider.value = 1;
            slider.onValueChanged.AddPersistentListener(onChange);
        }

        // Shown on, as a light is; the listener comes after, so that setting it changes no light.
        static void LightToggle(GameObject parent, UnityAction<bool> onChange)
        {
            var toggle = Toggle(parent, "Enabled", "On", null);
            toggle.isOn = true;
            toggle.onValueChanged.AddPersistentListener(onChange);
        }

        /// <summary>
        /// These adapters drop the event's value and call a parameterless method on the target, so
        /// an event that carries a value can drive a method that takes none.
        /// </summary>
        static void ToleranceMoved(MagicWandController wand, float value) { wand.ToleranceSliderChange(); }
        static void GlobalSwitched(MagicWandController wand, bool on) { wand.GlobalToggleChange(); }
        static void TextTyped(TextToolHolder tool, string text) { tool.TextChanged(); }
        static void TextEnded(TextToolHolder tool, string text) { tool.EndEdit(); }
        static void FontSizeTyped(TextProperty property, string text) { property.SetFontSize(); }

        /// <summary>The language dropdown of the editor settings; the controller fills it and sets the registered texts.</summary>
        static void Language(GameObject canvas)
        {
            // Language runs after Preferences has hidden the Panel. Transform.Find still finds the
            // inactive Panel, so the language controls are added into it.
            var settings = Find(canvas, "EditorSettings");
            var panel = Find(settings, "Panel");
            var controller = settings.AddComponent<LocalizationController>();
            // The caption gets a LocalizationOther component keyed with EditorLanguageCaption. The
            // LocalizationController goes on the EditorSettings object itself.
            Localized<LocalizationOther>(Label(panel, "LanguageCaption", "Language"), Other.EditorLanguageCaption);
            controller.LanguageDropdown = Add<Dropdown>(panel, "Language");
            controller.LanguageDropdown.onValueChanged.AddPersistentListener(controller.ChooseLanguage);
        }

        /// <summary>The editor settings panel, hidden until the Settings button shows it, with its captions.</summary>
        static void Preferences(GameObject canvas)
        {
            var controller = canvas.transform.Find("EditorSettings").GetComponent<EditorSettingsController>();
            var panel = Find(controller.gameObject, "Panel");
            // The Panel that EditorSettings left active is hidden here. It becomes visible only
            // through the Settings button, and Close hides it again.
            panel.SetActive(false);
            Localized<LocalizationOther>(Label(panel, "Title", "Editor settings"), Other.EditorSettingsCaption);
            Localized<LocalizationOther>(Label(panel, "QualityCaption", "Graphics quality"), Other.EditorGraphicsPresetCaption);
            Localized<LocalizationOther>(Label(panel, "PreviewCaption", "Preview"), Other.EditorPreviewSettingsCaption);
            Button(panel, "Close", "Close", () => controller.Show(false));
            // Localized finds the Settings button's label Text and gives it the SettingsTooltip
            // key.
            Localized<LocalizationTopBar>(Button(Find(canvas, "TopBar"), "Settings", "Settings", () => controller.Show(true)), TopAppBarSection.SettingsTooltip);
        }

        static void NotificationsButton(GameObject canvas)
        {
            var controller = canvas.transform.Find("Notifications").GetComponent<PushNotificationsController>();
            // The true argument lets the search reach into the Layout that was created with false.
            // The first Text found there is the Notifications title, because Title was created
            // before List.
            Localized<LocalizationOther>(controller.NotificationsLayout.GetComponentInChildren<Text>(true), Other.NotificationsCaption);
            Localized<LocalizationTopBar>(Button(Find(canvas, "TopBar"), "Notifications", "Notifications", controller.OpenNotifications), TopAppBarSection.ToggleNotificationsTooltip);
        }

        /// <summary>The bug report: an active reporter, its hidden panel and the Report button.</summary>
        static void BugReport(GameObject canvas)
        {
            var reporter = Child(canvas, "BugReporter").AddComponent<BugReporter>();
            // The reporter object stays active, while its Panel is created with false. The Panel
            // is given to the reporter as its GameObject.
            var panel = Child(reporter.gameObject, "Panel", false);
            Localized<LocalizationBugReporter>(Label(panel, "Title", "Send a bug report"), BugReporterSection.SendBugReportTitle);
            Localized<LocalizationBugReporter>(Label(panel, "SubjectCaption", "Report subject"), BugReporterSection.ReportSubjectCaption);
            reporter.SubjectField = Input(panel, "Subject");
            Localized<LocalizationBugReporter>(Label(panel, "MessageCaption", "Describe the bug"), BugReporterSection.DescribeBugCaption);
            reporter.MessageField = Input(panel, "Message");
            reporter.SendScreenshotToggle = Toggle(panel, "Screenshot", "Send a screenshot", null);
            // Both toggles are set to on while they have no listener, so nothing runs when isOn
            // changes here.
            reporter.SendScreenshotToggle.isOn = true;
            Localized<LocalizationBugReporter>(reporter.SendScreenshotToggle, BugReporterSection.SendDisplayScreenCaption);
            reporter.SendCharacteristicsToggle = Toggle(panel, "Characteristics", "Send system information", null);
            reporter.SendCharacteristicsToggle.isOn = true;
            Localized<LocalizationBugReporter>(reporter.SendCharacteristicsToggle, BugReporterSection.SendCharacteristicsCaption);
            reporter.ErrorTextField = Label(panel, "Error", "");
            Localized<LocalizationBugReporter>(Button(panel, "Send", "Send", reporter.SendBugReport), BugReporterSection.SendBugReportButton);
            Button(panel, "Close", "Close", reporter.CloseBugReporter);
            reporter.GameObject = panel;
            // The Report a bug button in the top bar calls OpenBugReporter. Close inside the panel
            // calls CloseBugReporter.
            Localized<LocalizationOther>(Button(Find(canvas, "TopBar"), "ReportBug", "Report a bug", reporter.OpenBugReporter), Other.ReportBugButton);
        }

        /// <summary>The crash reporter and the scene reset it asks of the LogoutController beside it.</summary>
        static void CrashReport(GameObject world)
        {
            var reporter = Child(world, "CrashReporter").AddComponent<CrashReporter>();
            // The LogoutController goes on the same CrashReporter object.
            reporter.gameObject.AddComponent<LogoutController>();
            // The true argument also searches inactive children of the world, so the
            // GameController is found even when its object is switched off.
            reporter.GController = world.GetComponentInChildren<GameController>(true);
            // The three planes are found by the names that Cameras gave them. Each Find fails if
            // Cameras has not run.
            reporter.DefaultBackground = Find(world, "BackgroundPlane").GetComponent<MovieBackgroundHolder>();
            reporter.TransparentImageBackground = Find(world, "ForegroundImagePlane").GetComponent<MovieBackgroundHolder>();
            reporter.TransparentVideoBackground = Find(world, "ForegroundVideoPlane").GetComponent<MovieBackgroundHolder>();
        }

        static void Screenshot(GameObject world, GameObject canvas)
        {
            // A sixth camera, Screenshot, is added under Cameras, and the CameraScreener goes on
            // it. The Snapshot button only sets the screener's take-screenshot flag to true.
            var screener = Add<Camera>(Find(world, "Cameras"), "Screenshot").gameObject.AddComponent<CameraScreener>();
            Localized<LocalizationTopBar>(Button(Find(canvas, "TopBar"), "Snapshot", "Snapshot", () => screener.SetTakeScreenshot(true)), TopAppBarSection.SnapshotTooltip);
        }

        /// <summary>The web link of the top bar (the training page).</summary>
        static void Links(GameObject canvas)
        {
            var bar = Find(canvas, "TopBar");
            // OpenUrl is added to the top bar object itself, and the Training button opens the
            // training page through it.
            var link = bar.AddComponent<OpenUrl>();
            Localized<LocalizationTopBar>(Button(bar, "Training", "Training", () => link.Open("https://training.example/")), TopAppBarSection.TrainingTooltip);
        }

        /// <summary>The window's title and resolution keeper; full screen is off (its Windows calls don't run here).</summary>
        static void Window(GameObject world)
        {
            Child(world, "WindowTitle").AddComponent<WindowTitleSet>();
            var resolution = Child(world, "Resolution");
            // ResolutionSet gets IsFullScreen set to false, and the WindowsFullScreen component
            // goes on the same object.
            resolution.AddComponent<ResolutionSet>().IsFullScreen = false;
            resolution.AddComponent<WindowsFullScreen>();
        }

        /// <summary>The editor's two licence deactivation entries: the top bar's and the editor settings'.</summary>
        static void Deactivation(GameObject canvas)
        {
            var settings = canvas.transform.Find("EditorSettings").GetComponent<EditorSettingsController>();
            // The loading canvas template has a mode label and a 0 to 1 progress slider. It is
            // handed to the editor settings as loadingCanvasPrefab, next to a LicenseController on
            // the same object.
            var loading = Root("LoadingCanvas").AddComponent<LoadingPanel>();
            loading.ModeText = Label(loading.gameObject, "Mode", "");
            loading.LoadingSlider = Slider(loading.gameObject, "Progress", 0, 1);
            SetField(settings, "licenseControler", settings.gameObject.AddComponent<LicenseController>());
            SetField(settings, "loadingCanvasPrefab", Prefab(loading.gameObject));
            // Both deactivation buttons, the one in the settings panel and the one in the top bar,
            // use the DeactivateLicense localization key.
            Localized<LocalizationTopBar>(Button(Find(settings.gameObject, "Panel"), "DeactivateLicense", "Deactivate license", settings.DeactivateLicense), TopAppBarSection.DeactivateLicense);

            var bar = Find(canvas, "TopBar");
            // The top bar's deactivation controller gets the LicenseManager added beside it
            // through its private "_manager" field.
            var deactivate = bar.AddComponent<ZalroTor.License.DeactivateLicenseController>();
            SetField(deactivate, "_manager", bar.AddComponent<ZalroTor.License.LicenseManager>());
            Localized<LocalizationTopBar>(Button(bar, "DeactivateLicense", "Deactivate license", deactivate.ShowDeactivateRequest), TopAppBarSection.DeactivateLicense);
        }

        /// <summary>
        /// Transform.Find returns null when the path does not match, and reading gameObject then
        /// throws. Every lookup therefore depends on the path having been built earlier. Inactive
        /// objects along the path are still found.
        /// </summary>
        static GameObject Find(GameObject parent, string path) { return parent.transform.Find(path).gameObject; }

        /// <summary>A Localization component beside the text (or the control's label) that it names.</summary>
        static void Localized<T>(Component control, object key) where T : Component
        {
            // A Text control is used as it is. Otherwise, the first Text under the control is
            // used, including inactive ones. A control with no Text at all leaves text null, and
            // the AddComponent call throws. The component of type T goes on the Text's own object,
            // and it gets the key through its KeyValue field.
            var text = control as Text ?? control.GetComponentInChildren<Text>(true);
            SetField(text.gameObject.AddComponent<T>(), "KeyValue", key);
        }

        /// <summary>
        /// Each adapter drops its event's value, whether typed text or a slider position, and calls
        /// the matching parameterless handler on the target.
        /// </summary>
        static void RangeTyped(SliderWithTwoHandleAndInputFields row, string text) { row.onInputChange(); }
        static void SliderMoved(SliderWithInput slider, float value) { slider.onSliderChange(); }
        static void SliderTyped(SliderWithInput slider, string text) { slider.onInputChange(); }
        static void SliderTypingEnded(SliderWithInput slider, string text) { slider.onInputEndEdit(); }
        static void HexTyped(FilterSettingsColorCell cell, string text) { cell.onInputChanged(); }
        static void VectorTyped(FilterSettingsVector2Cell cell, string text) { cell.onInputEndEdit(); }

        /// <summary>
        /// The object is registered under "Prefabs/Editor/" plus its current name, and the same
        /// object is returned. A later change to the returned object is therefore also a change to
        /// the registered template.
        /// </summary>
        static GameObject Prefab(GameObject go)
        {
            Resources.Register("Prefabs/Editor/" + go.name, go);
            return go;
        }
    }
}
