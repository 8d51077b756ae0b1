/*
 * Holds the single scene-wide controller that ties the logo, the chosen animation, playback and
 * video recording together. A logo texture is extruded by the ZDimCreator into this object's
 * MeshFilter, and Update notices the new mesh a frame later and pushes texture and mesh into the
 * current animation. SetCurrentAnimation swaps the instance under ForAnimationsUse and reads its
 * settings XML. GenerateAnimation then starts preview or, through GenerateAnimationToRecord and
 * StartRecordAfterDelay, a recording that StopRecordAfterDelay and VideoSaved finish. Static
 * helpers keep the last media folder in PlayerPrefs and switch Unity between real-time and
 * fixed-step capture framerates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {
    public const string TEMPORARY_FOLDER_NAME = "/temp/images";
    public const int StandartFramerate = 30;
    public bool UsesMovieLogo = false;
    public bool _needLogoResizeToNativeSize = true;

    private static GameController msInstance;

    public Sprite NotSelectedSprite;

    public Texture2D _currentLogoTexture;

    public List<GameObject> Animations;
    public List<TextAsset> XMLs;

    public GameObject RenderingVideoPopUp;

    public Animator UIAnimator;

    public AnimationsPanelController AnimController;

    public GameObject SphereRotator;

    public BackgroundColorController BackgroundColorSetting;

    public ZDimColor ZDimColor;
    public LogoColor LogoColor;
    public MainSettingsLayoutController MainSettingsLayout;
    public UiController UiController;
    public GameObject AnimationParametersPanel;
    public PushNotificationsController PushController;

    public Anim CurrentSelectedAnimation;

    // For objects containing animations (on empty objects)
    public Transform ForAnimationsUse;

    [Header("Top application buttons")]
    public List<Button> TopAppButtonsList;

    public AnimationSettingsController _animationSettings;
    public GameObject _cameraPivot;
    public XmlFileLoader _xmlFileLoader;

    public GameObject _currentSphereRotator;


    public Mesh _currentLogo3DimMesh;
    public ZDimCreator _zDimCreator;

    public string _currentAnimXmlName;
    private AnimationMain _currentAnimation;
    public string _temporaryImagesFolder;
    public bool _rotationSphereEnable = false;
    public bool _firstAnimStart = false;
    private string openedProjectPath = "";
    private bool savedProjectAnimChange = false;

    // Video rendering or not
    public bool RenderTransparentVideo = false;

    /// <summary>
    /// PlayerPrefs key under which the last chosen media file path survives restarts; lastMediaPath
    /// caches it for this session.
    /// </summary>
    static string LAST_MEDIA_PATH_KEY = "LastMediaPath";
    static string lastMediaPath;
    /// <summary>
    /// Write-only: each assignment updates both the cache and PlayerPrefs, and
    /// GetLastMediaFolderPath reads them back.
    /// </summary>
    public static string LastMediaPath
    {
        set
        {
            lastMediaPath = value;
            PlayerPrefs.SetString(LAST_MEDIA_PATH_KEY, value);
        }
    }

    public static GameController Instance
    {
        get
        {
            return msInstance;
        }
    }


    bool isPlay = false;
    public bool IsPlay
    {
        get { return isPlay; }
        set { isPlay = value; }
    }


    /// <summary>
    /// An empty or null stored path is replaced on read by the Documents folder, so after
    /// ClearOpenedProjectPath the next read yields Documents, not "".
    /// </summary>
    public string CurrentProjectPath
    {
        get
        {
            if (String.IsNullOrEmpty(openedProjectPath))
            {
                openedProjectPath = FileOperations.GetPath(KnownFolder.Documents);
            }
            return openedProjectPath;
        }
        set { openedProjectPath = value; }
    }

    /// <summary>
    /// Only the first instance is stored as Instance, but every instance still runs Initializing.
    /// </summary>
    void Awake()
    {
        if (msInstance == null)
            msInstance = this;

        Initializing();
    }

    /// <summary>
    /// The chosen logo image (ImageLoader, the magic wand's Save) becomes the current logo and is
    /// extruded again; Update hands it on with the new mesh.
    /// </summary>
    public void SetLogo(Texture2D texture)
    {
        _currentLogoTexture = texture;
        _zDimCreator.Create3Dim(_currentLogoTexture, 0.1f, true);
    }

    // The extrusion ends on a later frame in this object's MeshFilter; its mesh is the current
    // logo's, and the current animation gets it with the logo texture.
    void Update()
    {
        // Compared each frame because extrusion finishes later; a different mesh object is taken
        // as a new logo.
        Mesh logoMesh = GetComponent<MeshFilter>().mesh;
        if (logoMesh != _currentLogo3DimMesh)
        {
            _currentLogo3DimMesh = logoMesh;
            SetLogoToAnimation();
        }
    }

    /// <summary>
    /// The current animation, if any, gets the logo texture at its size and the 3D logo at the
    /// depth its settings XML gives.
    /// </summary>
    private void SetLogoToAnimation()
    {
        if (_currentAnimation == null)
            return;
        // The XML is read again on every call so the depth matches the animation named by
        // _currentAnimXmlName.
        AnimationInformation info = _xmlFileLoader.GetAnimationInformationFromXml(GetXml(_currentAnimXmlName));
        _currentAnimation.SetAnimationLogoTexture(_currentLogoTexture);
        _currentAnimation.ResizeLogoToNativeSize(_currentLogoTexture.width, _currentLogoTexture.height, false);
        _currentAnimation.SetLogo3Dim(_currentLogo3DimMesh, info.Logo3Dim.Val);
    }

    /// <summary>
    /// Button handler: re-enables the top bar, then starts a preview rather than a recording.
    /// </summary>
    public void GenerateAnimation()
    {
        SetTopBarButtons(true);
        GenerateAnimation(false);
    }

    public void SetTopBarButtons(bool enabled)
    {
        foreach (var item in TopAppButtonsList)
        {
            item.interactable = enabled;
        }
    }

    /// <summary>
    /// Depth-first over the whole hierarchy, children before parent, setting each material color to
    /// white; an object with no MeshRenderer throws in GetComponent's result and the empty catch
    /// skips it, and one log line is written per object.
    /// </summary>
    private void WarmupAnimationObjectsAlbedo(GameObject animationObject)
    {

        for (int i = 0; i < animationObject.transform.childCount; ++i)
        {
            WarmupAnimationObjectsAlbedo(animationObject.transform.GetChild(i).gameObject);
        }


        try
        {
            animationObject.GetComponent<MeshRenderer>().material.color = Color.white;
        }
        catch 
        {
        }
        Debug.Log("Warming up!");
    }

    /// <summary>
    /// Post-order: the list ends with every descendant placed before its parent, and the root
    /// object last.
    /// </summary>
    private void RecursiveAddObject(ref List<GameObject> toAdd, GameObject adding)
    {
        for (int i = 0; i < adding.transform.childCount; ++i)
        {
            RecursiveAddObject(ref toAdd, adding.transform.GetChild(i).gameObject);
        }

        toAdd.Add(adding);
    }

    /// <summary>
    /// The recording coroutine is started first, then after the current frame ends the animation is
    /// generated in recording mode.
    /// </summary>
    public IEnumerator GenerateAnimationToRecord(string filePath, bool transparentVideo)
    {
        StartCoroutine(StartRecordAfterDelay(0, filePath, transparentVideo));
        yield return new WaitForEndOfFrame();

        GenerateAnimation(true);
    }

    IEnumerator GenerateAnimAfterDelay(float delay, bool recording)
    {
        yield return new WaitForSeconds(delay);
        GenerateAnimation(recording);
    }

    /// <summary>
    /// Clears the field too, so SphereRotatorIsAlive returns false at once.
    /// </summary>
    public void DestroyRotationSphere()
    {
        if (_currentSphereRotator != null)
        {
            Destroy(_currentSphereRotator);
            _currentSphereRotator = null;
        }
    }

    public bool SphereRotatorIsAlive()
    {
        if (_currentSphereRotator != null)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Unlike DestroyRotationSphere the field is kept; it reads as null only once Unity has
    /// finished destroying the object.
    /// </summary>
    public void DestroyRotationSphereFromSettings()
    {
        if (_currentSphereRotator != null)
            Destroy(_currentSphereRotator);
    }

    public void RotateRotationSphere(Vector3 rotation)
    {
        if (_currentSphereRotator != null)
            _currentSphereRotator.transform.rotation = Quaternion.Euler(rotation);
    }

    /// <summary>
    /// Linear search for the first asset whose name matches; a miss shows an error dialog and
    /// returns null, which SetCurrentAnimation checks.
    /// </summary>
    private TextAsset GetXml(string xmlName)
    {
        foreach (var xml in XMLs)
        {
            if (xml.name == xmlName)
            {
                return xml;
            }
        }
        DialogBoxes.CallErrorBox("File loading error!", "Can't load file " + xmlName + ".");
        return null;
    }

    IEnumerator StopBackgroundVideoAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        CameraController.Instance.BackgroundHolder.StopTexture();
        CameraController.Instance.ForegroundVideoHolder.StopTexture();
    }

    /// <summary>
    /// The panel is hidden and the UI told in both cases; only a successful render (true) shows the
    /// popup and notification.
    /// </summary>
    public void VideoSaved(bool renderStatus)
    {
        RecordingPanelController.Instance.Show(false);
        UiController.VideoRendered();

        // On video render
        if (renderStatus)
        {
            ShowVideoRenderingPopUp();
        }
    }

    public void SetBackgroundColor(Color color)
    {
        CameraController.Instance.SetBackgroundColor(color);
        BackgroundColorSetting.SetBackgroundColor(color);
    }

    private void ShowVideoRenderingPopUp()
    {
        // Popup stays up for 10 seconds.
        RenderingVideoPopUp.GetComponent<PopUp>().ShowPopUpForSeconds(10);
        PushNotificationsController.Instance.AddNotification("Rendering notification", "Rendering of your video is finished.\n You can find it in your output folder.");
    }



    /// <summary>
    /// Needs scene objects tagged "CameraPivot" and "XmlFileLoader" and a ZDimCreator on this
    /// object; the starting logo texture is extruded at depth 0.1 and the temporary image folder is
    /// created under persistentDataPath if absent.
    /// </summary>
    private void Initializing()
    {
        _cameraPivot = GameObject.FindGameObjectWithTag("CameraPivot"); // Camera pivot
        _xmlFileLoader = GameObject.FindGameObjectWithTag("XmlFileLoader").GetComponent<XmlFileLoader>(); // XMLFile loader
        _zDimCreator = GetComponent<ZDimCreator>();

        _zDimCreator.Create3Dim(_currentLogoTexture, 0.1f, true);

        _temporaryImagesFolder = Application.persistentDataPath + TEMPORARY_FOLDER_NAME;

        if (!Directory.Exists(_temporaryImagesFolder))
            Directory.CreateDirectory(_temporaryImagesFolder);

        SetTopBarButtons(true);
    }

    /// <summary>
    /// Makes the animation the current one: its instance replaces the previous one under
    /// ForAnimationsUse, its settings XML is read and the user's role settings applied, and it gets
    /// the current logo (when there is one) and its property and light panels. A missing XML keeps
    /// the previous animation.
    /// </summary>
    public void SetCurrentAnimation(GameObject animation, string xmlName)
    {
        TextAsset xml = GetXml(xmlName);
        if (xml == null)
            return;
        AnimationInformation info = _xmlFileLoader.GetAnimationInformationFromXml(xml);

        // Destroy takes effect at the end of the frame, so removing children while iterating the
        // transform does not disturb the loop.
        foreach (Transform previous in ForAnimationsUse)
            Destroy(previous.gameObject);
        GameObject instance = Instantiate(animation, ForAnimationsUse);
        WarmupAnimationObjectsAlbedo(instance);
        _currentAnimation = instance.GetComponent<AnimationMain>();
        _currentAnimXmlName = xmlName;
        _animationSettings.SetRoleVideoSetting(info);

        if (_currentLogoTexture != null)
            SetLogoToAnimation();
        FindObjectOfType<PropertiesController>().ReplaceAnimationParametersOnscreen(instance.GetComponent<PropertiesHolder>());
        FindObjectOfType<LightPropertiesController>().ReplaceAnimationParametersOnscreen(instance.GetComponent<LightPropertiesHolder>());
    }

    /// <summary>
    /// Every child of ForAnimationsUse is disabled first, then only the current animation is
    /// reactivated and started from time 0 for the project's duration.
    /// </summary>
    private void GenerateAnimation(bool recording)
    {
        DisableForAnimationsUseObjects();
        // The current animation is shown again and started with the preview or the render.
        if (_currentAnimation != null)
        {
            _currentAnimation.gameObject.SetActive(true);
            _currentAnimation.StartAnimation(0, ProjectSettingsController.Instance.data.generalVideoSettings.duration);
        }

        // The background holder is switched on only for preview; a recording leaves it as it is.
        if (!recording)
            CameraController.Instance.BackgroundHolder.gameObject.SetActive(true);

        Debug.Log("InGenerateAnim!!!!!!!!");

        CameraController.Instance.Play(recording);

        RecordingPanelController.Instance.AnimationStartPlay();
    }

    private void DisableForAnimationsUseObjects()
    {
        int toDisableCount = ForAnimationsUse.childCount;
        if (toDisableCount > 0)
        {
            for (int i = 0; i < toDisableCount; ++i)
            {
                ForAnimationsUse.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    private void LoadAndPlayAudio(AudioClip clip)
    {
        AudioSource source = CameraController.Instance.AudioSource;
        source.clip = clip;
        source.loop = false;
        source.Play();
    }

    public void ClearAnimAudio()
    {
        AudioSource source = CameraController.Instance.AudioSource;
        source.Stop();
        source.clip = null;
    }

    private void RotateToCameraAngle(float angle, AnimationMain animController)
    {
        // Only the Y angle is taken from the argument; X and Z come from the pivot's current
        // rotation values.
        _cameraPivot.transform.localRotation = Quaternion.Euler(new Vector3(_cameraPivot.transform.rotation.x, angle,  _cameraPivot.transform.rotation.z));
    }

    /// <summary>
    /// Shows the recording panel before waiting, then sizes the progress bar in frames: a 10 s
    /// animation at 30 fps gives 300 steps.
    /// </summary>
    public IEnumerator StartRecordAfterDelay(float delay, string filePath, bool transparentVideo)
    {
        RecordingPanelController.Instance.Show(true);

        yield return new WaitForSeconds(delay);

        float videoFps = RecordingSettingsController.Instance.SeletedFaramerate;
        Vector2 resolution = RecordingSettingsController.Instance.SelectedResolution;

        float animDuration = ProjectSettingsController.Instance.data.generalVideoSettings.duration;
        
        RecordingPanelController.Instance.InitializeRecord(0, animDuration * videoFps, 0);

        CaptureControl controller = CameraController.Instance.Recorder.GetComponent<CaptureControl>();

        // Without a CaptureControl on the recorder the panel stays shown and nothing is recorded.
        if (controller != null)
        {
            // The container, and with it the codec, follows the output file's extension.
            FFMPEG.VideoType videoType;
            // Parsing ignores case, so "clip.MOV" gives "MOV" and matches Mov; an extension that
            // names no VideoType falls back to Mov for transparent output and Mp4 otherwise.
            if (!Enum.TryParse(Path.GetExtension(filePath).TrimStart('.'), true, out videoType))
                videoType = transparentVideo ? FFMPEG.VideoType.Mov : FFMPEG.VideoType.Mp4;
            controller.StartRecord(animDuration, videoFps, filePath, resolution, _temporaryImagesFolder, videoType);
        }
    }

    public void IncrementRecordingProgress()
    {
        RecordingPanelController.Instance.IncrementRecordProgress();
    }

    /// <summary>
    /// Reciprocal of x, with 1 returned directly: 4 gives 0.25.
    /// </summary>
    private float Mapper(float x)
    {
        if (x == 1f)
            return 1f;

        return 1 / x;
    }

    /// <summary>
    /// Audio is stopped before the capture is closed with the animation's audio file path, and the
    /// camera is stopped last.
    /// </summary>
    public IEnumerator StopRecordAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        CameraController.Instance.AudioSource.Stop();
        CaptureControl controller = CameraController.Instance.Recorder.GetComponent<CaptureControl>();

        controller.StopRecord(_animationSettings.GetAudioFilePath());

        CameraController.Instance.Stop();
    }

    /// <summary>
    /// A freshly loaded project starts with its animation-changed flag cleared.
    /// </summary>
    public void SetLoadedProjectPath(string path)
    {
        CurrentProjectPath = path;
        ChangeSavedProjectAnim(false);
    }

    public void ClearOpenedProjectPath()
    {
        CurrentProjectPath = "";
    }

    public void ChangeSavedProjectAnim(bool changed)
    {
        savedProjectAnimChange = changed;
    }

    public bool SavedProjectAnimChanged()
    {
        return savedProjectAnimChange;
    }

    // Not used!!
    private int GetSelectedFramerate(string framerateName)
    {
        return StandartFramerate;
    }

    // Not used!!
    private Vector2 GetSelectedResolution(string resolutionName)
    {
        return new Vector2(Screen.width, Screen.height);
    }

    internal void EnableImportVideoAndPreviewControls(bool enable)
    {
        UiController.EnablePreviewControls(enable);
        CameraController.Instance.EnableImportVideoControls(enable);
    }

    /// <summary>
    /// Setting captureFramerate makes game time advance by exactly 1/framerate per rendered frame,
    /// so capture is frame-accurate regardless of real time.
    /// </summary>
    public static void ChangeApplicationFramerate(int framerate)
    {
        Application.targetFrameRate = framerate;
        Time.captureFramerate = framerate;
    }

    /// <summary>
    /// Returns to a 12 fps target and turns fixed-step capture off (0).
    /// </summary>
    public static void RestoreApplicationFramerate()
    {
        Application.targetFrameRate = 12;
        Time.captureFramerate = 0;
    }

    /// <summary>
    /// The session cache wins over PlayerPrefs; with neither, the given known folder is used.
    /// </summary>
    public static string GetLastMediaFolderPath(KnownFolder defaultKnownFolder)
    {
        string path = string.IsNullOrEmpty(lastMediaPath) ? PlayerPrefs.GetString(LAST_MEDIA_PATH_KEY, string.Empty) : lastMediaPath;
        if (string.IsNullOrEmpty(path))
        {
            path = FileOperations.GetPath(defaultKnownFolder);
        }

        // Cuts off the last path segment: "C:/Media/clip.mp4" gives "clip.mp4" at index 9, leaving
        // "C:/Media/".
        var fileName = Path.GetFileName(path);
        int index = path.LastIndexOf(fileName);
        path = path.Remove(index);

        return path;
    }
}
