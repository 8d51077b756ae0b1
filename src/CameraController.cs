/*
 * Singleton MonoBehaviour that holds the cameras, movie planes, audio and blur effects of a
 * layered video composition and drives its preview playback. Setting TextureToRender points every
 * layer camera, the recorder and the preview images at one RenderTexture and remembers the
 * previous one so it can be restored. Play, Pause and Stop fan out to the background and
 * foreground video holders, the audio source and Time.timeScale. A timer started by Play is
 * checked in Update, which ends a non-recording preview when its duration runs out and restarts it
 * when looping. LateUpdate passes the elapsed preview time to the filter controller every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CameraController : MonoBehaviour 
{
    /// <summary>
    /// Size of the RenderTexture created in Start.
    /// </summary>
    public static Vector2 DEFAULT_RESOLUTION = new Vector2(1920, 1080);

    [SerializeField]
    private Camera recorder;
    [SerializeField]
    private Camera backgroundCamera;
    [SerializeField]
    private Camera blendCamera;
    [SerializeField]
    private Camera foregroundVideoCamera;
    [SerializeField]
    private Camera foregroundImageCamera;
    [SerializeField]
    private MovieBackgroundHolder backgroundPlane;
    [SerializeField]
    private MovieBackgroundHolder foregroundVideoPlane;
    [SerializeField]
    private MovieBackgroundHolder foregroundImagePlane;
    [SerializeField]
    private RawImage renderImage;
    [SerializeField]
    private RawImage secondRenderImage;
    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private AnimatedBlur mainLayerBlur;
    [SerializeField]
    private AnimatedBlur allLayerBlur;
    [SerializeField]
    private AnimatedBlurPanelController blurMainLayerSettingsController;
    [SerializeField]
    private AnimatedBlurPanelController blurAllLayerSettingsController;

    /// <summary>
    /// Set by the first instance to run Awake; later instances leave it alone, so Instance keeps
    /// returning the first one.
    /// </summary>
    private static CameraController msInstance = null;

    private RenderTexture renderTexture;
    /// <summary>
    /// Only one step of history: each TextureToRender set overwrites it with the texture being
    /// replaced.
    /// </summary>
    private RenderTexture prevRenderTexture;

    private bool isRecording = false;
    private float startPlayTime = 0f;
    private float timeToPlay = 0f;
    /// <summary>
    /// True from StartTimer until ResetTimer; Pause leaves it set, so a later Play resumes the same
    /// timer.
    /// </summary>
    private bool isPlay = false;
    private bool isPlayPreviewAfterVideoEnd = false;
    private bool isLoopPreview = true;
    /// <summary>
    /// Only exposed through TimeToRecord here; UpdateTimeToPlay reads RecordingSettingsController's
    /// value, not this field.
    /// </summary>
    private float timeToRecord = 1f;

    public static CameraController Instance
    {
        get { return CameraController.msInstance; }
    }

    public Camera Recorder
    {
        get { return recorder; }
    }

    public Camera BackgroundCamera
    {
        get { return backgroundCamera; }
    }

    public Camera ForegroundVideoCamera
    {
        get { return foregroundVideoCamera; }
    }

    public Camera ForegroundImageCamera
    {
        get { return foregroundImageCamera; }
    }

    public MovieBackgroundHolder BackgroundHolder
    {
        get
        {
            return backgroundPlane;
        }
    }

    public MovieBackgroundHolder ForegroundImageHolder
    {
        get
        {
            return foregroundImagePlane;
        }
    }

    public MovieBackgroundHolder ForegroundVideoHolder
    {
        get
        {
            return foregroundVideoPlane;
        }
    }

    public Camera BlendCamera
    {
        get
        {
            return blendCamera;
        }
    }

    public AudioSource AudioSource
    {
        get { return audioSource; }
    }

    public bool LoopPreview
    {
        get
        {
            return isLoopPreview;
        }
        set
        {
            isLoopPreview = value;
        }
    }

    public AnimatedBlur MainLayerBlur
    {
        get { return mainLayerBlur; }
    }

    public AnimatedBlur AllLayerBlur
    {
        get { return allLayerBlur; }
    }

    public RenderTexture TextureToRender
    {
        get { return renderTexture; }
        // The old texture is saved before it is overwritten, which is what lets
        // RevertTextureToRender go back. The value must be non-null, because its width and height
        // are read at the end.
        set
        {
            prevRenderTexture = renderTexture;
            renderTexture = value;
            backgroundCamera.targetTexture = renderTexture;
            foregroundVideoCamera.targetTexture = renderTexture;
            foregroundImageCamera.targetTexture = renderTexture;
            recorder.targetTexture = renderTexture;
            renderImage.texture = renderTexture;
            if (secondRenderImage != null)
            {
                secondRenderImage.texture = renderTexture;
            }
            // Makes this texture Unity's current render target for reads such as ReadPixels.
            RenderTexture.active = renderTexture;
            //Gag: render resolution to mask videos
            this.ForegroundVideoCamera.GetComponent<FrontVideoMasking>().SetRenderTexture(renderTexture.width, renderTexture.height);
        }
    }

    public float TimeToRecord
    {
        get { return timeToRecord; }
        set
        {
            timeToRecord = value;
        }
    }

    void Awake()
    {
        if (CameraController.msInstance == null)
        {
            CameraController.msInstance = this;
        }
    }

    void Start()
    {
        // A 24-bit depth buffer and 8-bit-per-channel ARGB colour.
        TextureToRender = new RenderTexture((int)DEFAULT_RESOLUTION.x, (int)DEFAULT_RESOLUTION.y, 24, RenderTextureFormat.ARGB32);
        InitBlurSettingsController(blurMainLayerSettingsController, mainLayerBlur);
        InitBlurSettingsController(blurAllLayerSettingsController, allLayerBlur);
    }

    /// <summary>
    /// Hooks the panel's text fields so each edit writes straight into effect.data, then fills the
    /// panel with the effect's current values. A null controller only logs an error, and the effect
    /// keeps its values.
    /// </summary>
    void InitBlurSettingsController(AnimatedBlurPanelController controller, AnimatedBlur effect)
    {
        if (controller != null)
        {
            controller.SetBlurBeginTimeChangingAction((string amount) =>
            {
                // Parsed in the current culture, as SetValues shows the values; empty or malformed
                // input leaves the effect value unchanged.
                float value;
                if (float.TryParse(amount, out value)) effect.data.blurBeginTime = value;
            });
            controller.SetBlurTimeChangingAction((string amount) =>
            {
                float value;
                if (float.TryParse(amount, out value)) effect.data.blurTime = value;
            });
            controller.SetBlurDurationChangingAction((string amount) =>
            {
                float value;
                if (float.TryParse(amount, out value)) effect.data.blurDuration = value;
            });
            controller.SetClearTimeChangingAction((string amount) =>
            {
                float value;
                if (float.TryParse(amount, out value)) effect.data.unblurTime = value;
            });
            // The count is parsed as uint, unlike the float fields above.
            controller.SetCountChangingAction((string amount) =>
            {
                // A negative count is malformed too.
                uint value;
                if (uint.TryParse(amount, out value)) effect.data.count = value;
            });
            controller.SetValues(effect.data.blurBeginTime, effect.data.blurTime, effect.data.blurDuration, effect.data.unblurTime, effect.data.count);
        }
        else
        {
            Debug.LogError("AnimatedBlurPanelController not ussigned for " + gameObject.name);
        }
    }

    /// <summary>
    /// Audio only plays during preview, not recording. The timer starts only when not already
    /// playing, so resuming after Pause keeps the original start time.
    /// </summary>
    public void Play(bool recording = false)
    {
        GameController.ChangeApplicationFramerate(26);
        
        if (!isPlay)
        {
            StartTimer(recording);
        }
        
        BackgroundHolder.PlayTexture(recording);
        ForegroundVideoHolder.PlayTexture(recording);

        if (AudioSource != null && !recording)
        {
            AudioSource.Play();
        }
        // Undoes the zero time scale that Pause sets.
        Time.timeScale = 1f;
        MainLayerBlur.enabled = true;
        AllLayerBlur.enabled = true;
    }

    /// <summary>
    /// Setting timeScale to 0 also freezes Time.time, which is scaled, so preview time does not
    /// advance while paused and Update cannot end the preview.
    /// </summary>
    public void Pause()
    {
        GameController.RestoreApplicationFramerate();
        BackgroundHolder.PauseTexture();
        ForegroundVideoHolder.PauseTexture();
        if (AudioSource != null)
        {
            AudioSource.Pause();
        }
        Time.timeScale = 0f;
    }

    /// <summary>
    /// ResetTimer clears startPlayTime, so the next Play reloads the duration from the project
    /// settings.
    /// </summary>
    public void Stop()
    {
        GameController.RestoreApplicationFramerate();
        BackgroundHolder.StopTexture();
        ForegroundVideoHolder.StopTexture();
        if (AudioSource != null)
        {
            AudioSource.Stop();
        }
        Time.timeScale = 1f;

        CameraFilterController.sharedInstance.CheckFilterVisibility(-1f);
        MainLayerBlur.enabled = false;
        AllLayerBlur.enabled = false;

        ResetTimer();
    }

    public void SetBackgroundColor(Color color)
    {
        BackgroundCamera.backgroundColor = color;
        CameraFilterController.sharedInstance.SetBlendCameraColor(color);
    }

    /// <summary>
    /// The duration is loaded only when startPlayTime is zero, that is on the first start after a
    /// reset; a value set by UpdateTimeToPlay holds until then.
    /// </summary>
    private void StartTimer(bool isRecord)
    {
        isPlay = true;
        isRecording = isRecord;
        if (startPlayTime == 0)
        {
            timeToPlay = ProjectSettingsController.Instance.data.generalVideoSettings.duration;
        }

        startPlayTime = Time.time;
    }

    private void ResetTimer()
    {
        startPlayTime = 0f;
        timeToPlay = 0f;
        isRecording = false;
        isPlay = false;
    }


    /// <summary>
    /// Example: with a duration of 10 and a start at Time.time 5, playTime reaches 10 at Time.time
    /// 15, so stop is clicked and, if LoopPreview is true, play is clicked again. Recording runs
    /// are not timed here.
    /// </summary>
    void Update()
    {
        if (isPlay && !isRecording)
        {
            float playTime = Time.time - startPlayTime;
            if (playTime >= timeToPlay)
            {
                GameController.Instance.UiController.StopBtnClick();
                if (LoopPreview)
                {
                    GameController.Instance.UiController.PlayBtnClick();
                }
            }
        }
    }

    /// <summary>
    /// Runs after every Update, so the filter controller sees the elapsed time of the frame that
    /// was just processed.
    /// </summary>
    private void LateUpdate()
    {
        if (isPlay && !isRecording)
        {
            float playTime = Time.time - startPlayTime;
            CameraFilterController.sharedInstance.CheckFilterVisibility(playTime);
        }
    }

    internal void EnableImportVideoControls(bool enable)
    {
        backgroundPlane.EnableSettingsControls(enable);
        foregroundVideoPlane.EnableSettingsControls(enable);
        foregroundImagePlane.EnableSettingsControls(enable);
    }

    /// <summary>
    /// Since the setter saves the current texture as the previous one, two calls in a row switch
    /// back and forth between the same two textures.
    /// </summary>
    internal void RevertTextureToRender()
    {
        TextureToRender = prevRenderTexture;
    }

    /// <summary>
    /// Zero falls back to RecordingSettingsController's TimeToRecord, so 0 gives that value and 12
    /// gives 12 seconds. It changes only the running timer.
    /// </summary>
    internal void UpdateTimeToPlay(float value)
    {
        timeToPlay = value == 0 ? RecordingSettingsController.Instance.TimeToRecord : value;
    }
}
