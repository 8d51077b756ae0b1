/*
 * Holds a background plane's media, either a movie with an optional mask movie and audio track or
 * a still image, and drives its playback, looping and on-screen size and offset. OpenVideoFile
 * cancels earlier loads and starts ProcessVideoFileOpen, which runs the movie, mask and audio WWW
 * loads in parallel. When loadMovie assigns MovTexture, OnVideoChanged fires and the Start
 * listener waits for the whole load before SetUseVideo binds the textures. Assigning a movie or an
 * image rescales the plane through PlaneScaler and captures base rates that the scale sliders
 * multiply. After PlayTexture, Update counts passes of TimeToPlay to replay or stop according to
 * LoopCount.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class MovieBackgroundHolder : MonoBehaviour
{
    public string HolderPlaneName;

    [Header("Resource path")]
    public string MoviePath;
    public string MovieAlphaPath;
    public string MovieAudioPath;
    /// <summary>
    /// Stored already prefixed by FormatPath, so LoadTexture passes it to WWW unchanged.
    /// </summary>
    public string TexturePath;

    /// <summary>
    /// Passed to settingsController.SetScale whenever a movie or image is assigned.
    /// </summary>
    const float defaultXScale = 10f;
    const float defaultYScale = 10f;
    /// <summary>
    /// Time.time of the last start; zero means not started, which switches off loop tracking in
    /// Update.
    /// </summary>
    private float timeOfStartPlay = 0f;
    /// <summary>
    /// Number of passes to play; zero or less means unlimited in Update and counts as 999 in
    /// PlayWithLoop.
    /// </summary>
    private float loopCount = 0f;
    /// <summary>
    /// Index of the pass that last triggered a replay, so each pass boundary replays once.
    /// </summary>
    private float lastLoop = 0;
    /// <summary>
    /// While true, play and replay leave audio silent.
    /// </summary>
    private bool isRecording = false;
    /// <summary>
    /// Duration comes from format and plane size from streams[0]; it is cleared when the movie is
    /// removed.
    /// </summary>
    public ProbeInfo videoInfo;
    public ProbeInfo bkpVideoInfo;
    public VideoPlaneSettingsController settingsController;

    [Header("Available materials")]
    public Material NonTransparentImageOrVideo;
    public Material TransparentImage;
    public Material TransparentVideo;
    [Header("Alpha option")]
    public bool UsesAlpha;
    /// <summary>
    /// Base values that the scale and move handlers build on; Start seeds them from the transform,
    /// and the texture setters replace the scale bases with PlaneScaler rates.
    /// </summary>
    public float _initialScaleX;
    public float _initialScaleY;
    public float _initialLocationX;
    public float _initialLocationY;

    [Header("Panel objects")]
    public float MoveRatio = 1;
    public float ScaleRatio = 1;
    public MovieTexture movTexture = null;
    public MovieTexture movAlphaTexture = null;
    Texture2D defTexture = null;
    /// <summary>
    /// Gates PlayTexture, StopTexture and PauseTexture; set by SetUseVideo and cleared by
    /// RestoreDefault.
    /// </summary>
    public bool _videoLoaded = false;

    public float MovieDuration
    {
        get
        {
            return videoInfo == null ? 0 : videoInfo.format.Duration;
        }
    }

    /// <summary>
    /// Length of one pass in seconds; Update divides elapsed time by it.
    /// </summary>
    private float timeToPlay = 0f;
		private AudioSource audioSource;
    public MovieTextureChangedEvent OnVideoChanged;

    /// <summary>
    /// Order matters: videoInfo is cleared before timeToPlay reads it, so removing the movie gives
    /// a zero duration, and the event fires last so listeners see the new scale. With a 1920x1080
    /// stream the plane scales to 1920 by 1080; with none it falls back to the camera default.
    /// </summary>
    public MovieTexture MovTexture
    {
        get { return movTexture; }
        set
        {
            movTexture = value;
            if (settingsController != null)
                settingsController.SetScale(defaultXScale, defaultYScale);

            if (movTexture == null)
            {
                videoInfo = null;
            }
            else
            {
                defTexture = null;
            }

            timeToPlay = videoInfo == null ? 0 : videoInfo.format.Duration;

            if (videoInfo == null)
            {
                PlaneScalerGet.Scale(CameraController.DEFAULT_RESOLUTION.x, CameraController.DEFAULT_RESOLUTION.y);
            }
            else
            {
                PlaneScalerGet.Scale(videoInfo.streams[0].width, videoInfo.streams[0].height);
            }
            // Captured after scaling so the sliders work relative to the media's fitted size.
            _initialScaleX = PlaneScalerGet.WidthRate;
            _initialScaleY = PlaneScalerGet.HeightRate;

            if (OnVideoChanged != null)
            {
                OnVideoChanged.Invoke(value);
            }
        }
    }

    public MovieTexture MovAlphaTexture
    {
        get { return movAlphaTexture; }
        set { movAlphaTexture = value; }
    }

    /// <summary>
    /// Writes the movTexture field directly, so removing the movie here raises no OnVideoChanged
    /// and keeps videoInfo.
    /// </summary>
    public Texture2D DefTexture
    {
        get { return defTexture; }
        set
        {
            defTexture = value;
            settingsController.SetScale(defaultXScale, defaultYScale);

            if (value == null)
            {
                PlaneScalerGet.Scale(CameraController.DEFAULT_RESOLUTION.x, CameraController.DEFAULT_RESOLUTION.y);
            }
            else
            {
                movTexture = null;
                PlaneScalerGet.Scale(value.width, value.height);
            }
            _initialScaleX = PlaneScalerGet.WidthRate;
            _initialScaleY = PlaneScalerGet.HeightRate;
        }
    }

    /// <summary>
    /// Each change notifies CameraController with zero.
    /// </summary>
    public float TimeToPlay
    {
        get
        {
            return timeToPlay;
        }
        set
        {
            timeToPlay = value;
            CameraController.Instance.UpdateTimeToPlay(0);
        }
    }

    public float LoopCount
    {
        get
        {
            return loopCount;
        }
        set
        {
            loopCount = value;
            CameraController.Instance.UpdateTimeToPlay(0);
        }
    }

    /// <summary>
    /// Total play time; with TimeToPlay 12 and LoopCount 3 it is 36, with LoopCount 0 it is 12 *
    /// 999 = 11988.
    /// </summary>
    public float PlayWithLoop
    {
        get
        {
            return TimeToPlay * (LoopCount > 0 ? LoopCount : 999);
        }
    }

    MeshRenderer planeRenderer;
    public MeshRenderer Renderer
    {
        get
        {
            if (planeRenderer == null)
            {
                planeRenderer = this.GetComponent<MeshRenderer>();
            }

            return planeRenderer;
        }
    }

    PlaneScaler planeScaler;
    /// <summary>
    /// Cached on first use from this GameObject.
    /// </summary>
    PlaneScaler PlaneScalerGet
    {
        get
        {
            if (planeScaler == null)
            {
                planeScaler = this.gameObject.GetComponent<PlaneScaler>();
            }

            return planeScaler;
        }
    }

    /// <summary>
    /// Created on first access on the recorder's GameObject, not on this plane; loop stays off
    /// because Update handles repeats.
    /// </summary>
    public AudioSource AudioSource
    {
        get
        {
            if (audioSource == null)
            {
                audioSource = CameraController.Instance.Recorder.gameObject.AddComponent<AudioSource>();
                audioSource.loop = false;
                audioSource.playOnAwake = true;
            }

            return audioSource;
        }

        set
        {
            audioSource = value;
        }
    }

    void Start()
    {
        // A new movie becomes the plane's texture and starts the preview once its mask and sound
        // have loaded too; none (here and on Clear) changes nothing.
        OnVideoChanged.AddListener(delegate (MovieTexture movie)
        {
            if (movie != null)
            {
                StartCoroutine(SetUseVideoWhenLoaded());
            }
        });
        // Goes through the setter, so the listener above sees any movie already on the material;
        // both properties take the same main texture.
        MovTexture = this.GetComponent<Renderer>().material.mainTexture as MovieTexture;
        MovAlphaTexture = this.GetComponent<Renderer>().material.mainTexture as MovieTexture;
        InitSettingsController();

        #region transform
        // Overwrites the scale bases the setter just captured; the Y base comes from the z axis of
        // local scale.
        _initialScaleX = this.gameObject.transform.localScale.x;
        _initialScaleY = this.gameObject.transform.localScale.z;

        _initialLocationX = this.gameObject.transform.localPosition.x;
        _initialLocationY = this.gameObject.transform.localPosition.y;

        #endregion
    }

    /// <summary>
    /// The setters run first, which resets scale and raises OnVideoChanged with null, ignored by
    /// the listener; the audio field, not the property, is destroyed so no new source is created
    /// here.
    /// </summary>
    public void RestoreDefault()
    {      
        MoviePath = "";
        MovieAlphaPath = "";
        MovieAudioPath = "";
        TexturePath = "";
        MovTexture = null;
        MovAlphaTexture = null;
        DefTexture = null;      
        Destroy(audioSource);
        audioSource = null;

        Renderer renderer = this.GetComponent<Renderer>();

        // The alpha material clears its mask and sets transparency to 1; the other material clears
        // its albedo map.
        if (UsesAlpha)
        {
            renderer.material.SetTexture("_Mask", null);
            renderer.material.SetFloat("_Transparency", 1);
        }
        else
        {
            renderer.material.SetTexture("_Albedo", null);
        }

        // Zero alpha hides the plane until SetUseVideo or SetUseTexture raises it again.
        if (renderer.material.HasProperty("_Color"))
        {
            Color c = renderer.material.GetColor("_Color");
            c.a = 0f;
            renderer.material.SetColor("_Color", c);
        }

        renderer.material.SetTexture("_MainTex", null);
        renderer.material.mainTexture = null;
        // From here play, stop and pause do nothing until a video is set again.
        _videoLoaded = false;
    }

    /// <summary>
    /// Marks the video loaded and then presses the UI play button, so playback starts as soon as
    /// textures are bound.
    /// </summary>
    public void SetUseVideo()
    {
        Renderer renderer = this.GetComponent<Renderer>();

        if (UsesAlpha)
        {
            // An image may have swapped in the image material before.
            renderer.material = TransparentVideo;
            renderer.material.SetTexture("_MainTex", MovTexture);
            renderer.material.SetTexture("_Mask", MovAlphaTexture);
            renderer.material.SetFloat("_Transparency", 1);
            _videoLoaded = true;

            GameController.Instance.UiController.PlayBtnClick();
        }
        else
        {
            // Keeps the current material and raises the _Color alpha that RestoreDefault zeroed.
            Color c = renderer.material.GetColor("_Color");
            c.a = 1f;

            renderer.material.mainTexture = MovTexture;
            renderer.material.SetColor("_Color", c);
            _videoLoaded = true;

            GameController.Instance.UiController.PlayBtnClick();
        }
    }

    /// <summary>
    /// Swaps in the image material for the plane's alpha mode and shows the image at full alpha.
    /// </summary>
    public void SetUseTexture()
    {
        Renderer renderer = this.GetComponent<Renderer>();
        Color c = renderer.material.GetColor("_Color");
        c.a = 1f;

        if (UsesAlpha)
        {
            renderer.material = TransparentImage;
            renderer.material.mainTexture = DefTexture;
            // With no image the transparent plane stays hidden.
            if (DefTexture == null)
                c.a = 0f;
            renderer.material.SetColor("_Color", c);
        }
        else
        {
            renderer.material = NonTransparentImageOrVideo;
            renderer.material.mainTexture = DefTexture;
            renderer.material.SetColor("_Color", c);
        }

    }

    /// <summary>
    /// A cancelled or empty choice does nothing; otherwise the raw path is saved as the last media
    /// location before it is prefixed.
    /// </summary>
    internal void OpenTextureFile()
    {
        TexturePath = FileOperations.Open("Select Background Texture", GameController.GetLastMediaFolderPath(KnownFolder.Pictures), FileType.Images);

        if (!string.IsNullOrEmpty(TexturePath))
        {
            GameController.LastMediaPath = TexturePath;
            TexturePath = FormatPath(TexturePath);
            // SetUseTexture runs even when the load fails, because LoadTexture invokes its
            // callback regardless.
            StartCoroutine(LoadTexture(() =>
            {
                SetUseTexture();
            }));
        }
    }

    /// <summary>
    /// A slider value of 10 reproduces the base rate: base 2, amount 10, ScaleRatio 1 gives 2 * 10
    /// / 10 = 2, and amount 20 doubles it.
    /// </summary>
    internal void ScaleThisPlaneX(float amount)
    {
        PlaneScalerGet.WidthRate = _initialScaleX * amount / 10 * ScaleRatio;
        PlaneScalerGet.Scale();
    }

    internal void ScaleThisPlaneY(float amount)
    {
        PlaneScalerGet.HeightRate = _initialScaleY * amount / 10 * ScaleRatio;
        PlaneScalerGet.Scale();
    }

    /// <summary>
    /// Adds an offset to the base position: base 0.5, amount 50, MoveRatio 1 gives 0.5 + 0.5 = 1.0.
    /// </summary>
    internal void MoveThisPlaneX(float amount)
    {
        PlaneScalerGet.WidthMoveRate = _initialLocationX + amount / 100 * MoveRatio;
        PlaneScalerGet.Move();
    }

    internal void MoveThisPlaneY(float amount)
    {
        PlaneScalerGet.HeightMoveRate = _initialLocationY + amount / 100 * MoveRatio;
        PlaneScalerGet.Move();
    }

    string FormatPath(string path)
    {
        return "file:///" + path;
    }

    /// <summary>
    /// Stopping every running load first keeps an older load from assigning its texture or clip
    /// after a newer one.
    /// </summary>
    public void OpenVideoFile(string path, string alpha_path, string audio_path)
    {
        if (loadVideoCoroutine != null)
        {
            StopCoroutine(loadVideoCoroutine);
        }

        if (loadVideoMaskCoroutine != null)
        {
            StopCoroutine(loadVideoMaskCoroutine);
        }

				if (loadAudioCoroutine != null)
				{
					StopCoroutine(loadAudioCoroutine);
				}

			if (processVideoFileOpenCoroutine != null)
            {
                StopCoroutine(processVideoFileOpenCoroutine);
            }

        MoviePath = path;

        // Concatenated directly, so any separator must come with the argument.
        MovieAlphaPath = Application.persistentDataPath + alpha_path ;

        MovieAudioPath = Application.persistentDataPath + audio_path;

        processVideoFileOpenCoroutine = StartCoroutine(ProcessVideoFileOpen());
    }

    Coroutine loadVideoCoroutine;
    Coroutine loadVideoMaskCoroutine;
    Coroutine loadAudioCoroutine;
    Coroutine processVideoFileOpenCoroutine;

    /// <summary>
    /// The three loads start in the same frame and run in parallel; yielding each in turn finishes
    /// only when all three are done, and this coroutine's handle is what SetUseVideoWhenLoaded
    /// waits on.
    /// </summary>
    IEnumerator ProcessVideoFileOpen()
    {
        List<Coroutine> coroutines = new List<Coroutine>();
        coroutines.Add(loadVideoCoroutine = StartCoroutine(loadMovie()));
        coroutines.Add(loadVideoMaskCoroutine = StartCoroutine(loadAlpha()));
        coroutines.Add(loadAudioCoroutine = StartCoroutine(loadAudio()));

        foreach (Coroutine c in coroutines)
        {
            yield return c;
        }

        yield return null;
    }

    /// <summary>
    /// Started from the listener while ProcessVideoFileOpen is still running, so waiting on it
    /// delays binding until the mask and audio have loaded.
    /// </summary>
    IEnumerator SetUseVideoWhenLoaded()
    {
        yield return processVideoFileOpenCoroutine;
        SetUseVideo();
    }

    /// <summary>
    /// On error it only logs, so the previous movie stays, OnVideoChanged is not raised and
    /// SetUseVideo never runs for this load.
    /// </summary>
    IEnumerator loadMovie()
    {
        WWW www = new WWW(FormatPath(MoviePath));
        yield return www;

        if (www.error != null)
        {
            Debug.LogError(www.error);
        }
        else
        {
            MovieTexture mov = www.movie;
            // Copies the recording length into the project's video settings before the movie is
            // assigned.
            ProjectSettingsController.Instance.data.generalVideoSettings.duration = RecordingSettingsController.Instance.TimeToRecord;
            MovTexture = mov;

        }
    }

    IEnumerator loadAlpha()
    {
        WWW www = new WWW(FormatPath(MovieAlphaPath));
        yield return www;

        if (www.error != null)
        {
            Debug.LogError(www.error);
        }
        else
        {
            MovAlphaTexture = www.movie;
        }
    }

    IEnumerator loadAudio()
    {
        WWW www = new WWW( FormatPath(MovieAudioPath));
        yield return www;

        if (www.error != null)
        {
            Debug.LogError(www.error);
        }
        else
        {
            // Reading AudioSource creates the source if none exists.
            AudioSource.clip = www.audioClip;
        }
    }

    /// <summary>
    /// A failed load leaves DefTexture unchanged, but the action still runs.
    /// </summary>
    public IEnumerator LoadTexture(UnityEngine.Events.UnityAction action)
    {
        WWW www = new WWW(TexturePath);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            DefTexture = www.texture;
        }

        action.Invoke();
    }

    /// <summary>
    /// Waits for the end of the current frame before starting.
    /// </summary>
    IEnumerator PlayTextureInNextFrame(bool recording = false)
    {
				yield return new WaitForEndOfFrame();
        PlayTextureNow(recording);
    }

    /// <summary>
    /// The recording flag is remembered so later replays also keep audio off.
    /// </summary>
    void PlayTextureNow(bool recording = false)
    {
        if (_videoLoaded)
        {
            isRecording = recording;
            if (MovTexture != null)
                MovTexture.Play();
            if (UsesAlpha && MovAlphaTexture != null)
                MovAlphaTexture.Play();
            if (AudioSource.clip != null && !recording)
                AudioSource.Play();
        }

        // The start time is set even when nothing is loaded, so Update may begin loop tracking
        // without media. Passes are counted again from this start.
        timeOfStartPlay = Time.time;
        lastLoop = 0;
    }

    /// <summary>
    /// Because of this check, the start time is recorded only when a video is loaded.
    /// </summary>
    public void PlayTexture(bool recording = false)
    {
        if (_videoLoaded)
        {
            PlayTextureNow(recording);
        }
    }

    /// <summary>
    /// Zeroing the start time switches off Update's loop tracking.
    /// </summary>
    public void StopTexture()
    {
        if (_videoLoaded)
        {
            if ((MovTexture != null) && (MovTexture.isReadyToPlay))
                MovTexture.Stop();
            if (UsesAlpha && MovAlphaTexture != null)
                MovAlphaTexture.Stop();
            AudioSource.Stop();
            lastLoop = 0;
            timeOfStartPlay = 0f;
            isRecording = false; //From loopcount
        }
    }

    /// <summary>
    /// The start time is kept, so Update keeps counting elapsed time while paused.
    /// </summary>
    public void PauseTexture()
    {
        if (_videoLoaded)
        {
            if ((MovTexture != null) && (MovTexture.isReadyToPlay))
                MovTexture.Pause();
            if (UsesAlpha && MovAlphaTexture != null)
                MovAlphaTexture.Pause();
            AudioSource.Pause();
        }
    }

    /// <summary>
    /// Wires the settings panel to this plane; the video button is bound only when a MovieConverter
    /// sits on the same GameObject.
    /// </summary>
    void InitSettingsController()
    {
        if (settingsController != null)
        {
            settingsController.SetRestoreButtonAction(RestoreDefault);
            settingsController.SetImageButtonAction(OpenTextureFile);

            var converter = GetComponent<MovieConverter>();
            if (converter != null)
            {
                settingsController.SetVideoButtonAction(converter.OpenBackgroundVideo);
            }

            settingsController.SetOffsetXChangingAction(MoveThisPlaneX);
            settingsController.SetOffsetYChangingAction(MoveThisPlaneY);

            settingsController.SetScaleXChangingAction(ScaleThisPlaneX);
            settingsController.SetScaleYChangingAction(ScaleThisPlaneY);
        }
        else
        {
            Debug.LogError("SettingsController not ussigned for " + gameObject.name);
        }
    }

    internal void EnableSettingsControls(bool enable)
    {
        settingsController.EnableControls(enable);
    }

    void Update()
    {
        #region LoopCount / Stop

        // Tracks passes only after a start and while no image is shown.
        if (timeOfStartPlay > 0 && defTexture == null)
        {
            bool replay = false, stop = false;

            float timeSinceStart = Time.time - timeOfStartPlay;
            // With TimeToPlay 10, LoopCount 3 and 25 s elapsed, loop is 2; since 2 > lastLoop 1
            // the streams replay and lastLoop becomes 2, and at 30 s loop is 3 >= 3, so playback
            // stops.
            int loop = Mathf.FloorToInt(timeSinceStart / TimeToPlay);

            if (LoopCount > 0)
            {
                if (loop < LoopCount && loop > lastLoop)
                {
                    replay = true;
                }
                else
                    if (loop >= LoopCount)
                {
                    stop = true;
                }
            }
            else
                if (loop > lastLoop)
            {
                replay = true;
            }

            if (stop)
            {
                StopTexture();
            }
            else if (replay)
            {
                lastLoop = loop;
                RePlay();
            }
        }

        #endregion
    }

    /// <summary>
    /// Restarts each stream from the beginning by stopping then playing; the stop uses the audio
    /// field so no source is created, while playing goes through the property.
    /// </summary>
    void RePlay()
    {
        if ((MovTexture != null) && (MovTexture.isReadyToPlay))
            MovTexture.Stop();
        if (UsesAlpha && MovAlphaTexture != null)
            MovAlphaTexture.Stop();
        if (audioSource != null)
            audioSource.Stop();

        if ((MovTexture != null) && (MovTexture.isReadyToPlay))
            MovTexture.Play();
        if (UsesAlpha && MovAlphaTexture != null)
            MovAlphaTexture.Play();
        if (!isRecording)
            AudioSource.Play();
    }
}
