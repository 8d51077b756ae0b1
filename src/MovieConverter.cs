/*
 * Drives the background-video import: the user picks a file, VideoConverter probes it, and a
 * conversion into fixed files under the persistent data folder follows unless the same source was
 * already converted. Results come back through callbacks that hide the progress panel, offer to
 * use the video, and re-enable the import controls on every outcome. The last source path is kept
 * so that a repeated pick reuses the existing output, and it is cleared on each failure so that
 * the next pick converts again.
 */
using UnityEngine;
using UnityEngine.Events;

using FFMPEG;
using System.IO;

public class MovieConverter : MonoBehaviour {

    public GameObject VideoConvertingPanel;
    public GameObject SetConvertedVideoAsBackgroundPanel;

    private VideoConverter _ffmpegVideoConverter;

    private string _lastBackgroundPath;
    private string _renderedVideoPath;

    /// <summary>
    /// Copied into the sibling VideoConverter on Start, where it decides whether the alpha pass
    /// runs.
    /// </summary>
    public bool UsesAlpha;

    /// <summary>
    /// Relative to persistentDataPath; every conversion writes to the same names, so a new one
    /// replaces the previous output.
    /// </summary>
    public string RESULT_VIDEO_PATH = "/BackgroundVideo/BackgroundVideo.ogg";
    public string RESULT_ALPHA_VIDEO_PATH = "/BackgroundVideo/BackgroundVideo_alpha.ogg";
    public string RESULT_AUDIO_PATH = "/BackgroundVideo/BackgroundAudioTrack.ogg";

    public string LastBackgroundPath {
        get { return _lastBackgroundPath; }
        set { _lastBackgroundPath = value; }
    }

    void Start()
    {
        // Requires a VideoConverter on the same GameObject.
        _ffmpegVideoConverter = GetComponent<VideoConverter>();
        _ffmpegVideoConverter.UsesAlpha = UsesAlpha;
    }

    public void OpenBackgroundVideo()
    {
        string path = FileOperations.Open("Select Video", GameController.GetLastMediaFolderPath(KnownFolder.Documents), FileType.Videos);

        // Controls are disabled only when a real file was chosen; a cancelled dialog leaves them
        // as they are.
        if(!string.IsNullOrEmpty(path) && File.Exists(path))
        {
            GameController.LastMediaPath = path;
            GameController.Instance.EnableImportVideoAndPreviewControls(false);
            ConvertVideoFromPath(path);
        }
    }

    private void ConvertVideoFromPath(string path)
    {
        _ffmpegVideoConverter.RequestVideoProbe(path, RequestProbeSuccessful, RequestProbeError);
    }

    private void RequestProbeSuccessful(ProbeInfo info)
    {
        ConvertVideoData data = new ConvertVideoData();
        data.info = info;
        data.resVideoPath = GetResultVideoName();
        data.resAlphaVideoPath = GetResultAlphaVideoName();
        data.resAudioPath = GetResultAudioName();

        Debug.Log("LastPath = " + LastBackgroundPath);
        Debug.Log("NewPath = " + info.format.filename);

        // Reuse case: the source path is the same and the output still exists, so the info stored
        // on the holder stands in for a new conversion.
        if (LastBackgroundPath == info.format.filename && File.Exists(data.resVideoPath))
        {
            VideoConverted(data.resVideoPath, GetComponent<MovieBackgroundHolder>().bkpVideoInfo);
        }
        else
        {
            // Removing the old outputs first means that VideoConverted's File.Exists check cannot
            // pass on a leftover file, and a silent source leaves no stale audio track behind.
            DeletePrevFile(data.resVideoPath);
            DeletePrevFile(data.resAlphaVideoPath);
            DeletePrevFile(data.resAudioPath);

            LastBackgroundPath = info.format.filename;
            // Shown first, as a failed start hides it again at once.
            VideoConvertingPanel.SetActive(true);
            _ffmpegVideoConverter.ConvertVideo(data, VideoConverted, ConvertingError);
        }
    }

    void RequestProbeError(string message)
    {
        GameController.Instance.EnableImportVideoAndPreviewControls(true);
        Debug.LogError(message);
    }

    void VideoConverted(string path, ProbeInfo info)
    {
        VideoConvertingPanel.SetActive(false);

        // A missing output counts as failure and clears LastBackgroundPath, so the same source is
        // converted again next time.
        if(File.Exists(path))
        {
            SetConvertedVideoAsBackgroundPanel.SetActive(true);

            _renderedVideoPath = path;

            MovieBackgroundHolder holder = GetComponent<MovieBackgroundHolder>();
            holder.videoInfo = info;
            // The backup info is what the reuse path in RequestProbeSuccessful hands back later.
            holder.bkpVideoInfo = info;
        }
        else
        {
            LastBackgroundPath = "";
            DialogBoxes.CallErrorBox("Background Video Converting Error!", "Video was not converted. Please try again.");
        }

        GameController.Instance.EnableImportVideoAndPreviewControls(true);
    }

    public void SetBackgroundVideo()
    {
        SetConvertedVideoAsBackgroundPanel.SetActive(false);

        MovieBackgroundHolder holder = GetComponent<MovieBackgroundHolder>();
        holder.OpenVideoFile(_renderedVideoPath, RESULT_ALPHA_VIDEO_PATH, RESULT_AUDIO_PATH);
    }

    void ConvertingError(string msg)
    {
        VideoConvertingPanel.SetActive(false);
        LastBackgroundPath = "";
        GameController.Instance.EnableImportVideoAndPreviewControls(true);
        DialogBoxes.CallErrorBox("Background Video Converting Error!", msg);
    }

    string GetResultVideoName()
    {
        // For example, a persistentDataPath of /data gives
        // /data/BackgroundVideo/BackgroundVideo.ogg, with the folder created if it is absent.
        string path = UnityEngine.Application.persistentDataPath + RESULT_VIDEO_PATH;
        CheckDirectory(path);
        return path;
    }

    string GetResultAlphaVideoName()
    {
        string path = UnityEngine.Application.persistentDataPath + RESULT_ALPHA_VIDEO_PATH;
        CheckDirectory(path);
        return path;
    }

    string GetResultAudioName()
    {
        string path = UnityEngine.Application.persistentDataPath + RESULT_AUDIO_PATH;
        CheckDirectory(path);
        return path;
    }

    void DeletePrevFile(string path)
    {
        if(File.Exists(path)) { File.Delete(path); }
    }

    /// <summary>
    /// Creates the parent folder of the given file path when needed, so that ffmpeg can write its
    /// output there.
    /// </summary>
    void CheckDirectory(string path)
    {
        string directoryPath = Path.GetDirectoryName(path);

        if(!Directory.Exists(directoryPath))
        {
            Directory.CreateDirectory(directoryPath);
        }
    }
}
