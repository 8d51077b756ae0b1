/*
 * Renders a camera frame by frame into numbered PNG files in a temporary folder, then has
 * VideoCreator encode them into a video. StartRecord checks the folder and calls SetInitialValues,
 * which clears old frames, passes the recording rate to GameController and starts FrameAddingLoop.
 * That coroutine writes one PNG after each frame ends, until it reaches the frame count or
 * recording stops, then asks GameController to stop. StopRecord ends capture, runs the encoder,
 * waits for it and deletes the frames. ExitRecord deletes the frames without encoding.
 */
using FFMPEG;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;

public class VideoRecorderController : MonoBehaviour
{
    /// <summary>
    /// The encoder reads img000000.png, img000001.png and so on, so this pattern must match the
    /// names FrameAddingLoop writes and the img*.png filter used when deleting.
    /// </summary>
    private const string IMAGES_FORMAT = "img%06d.png";

    private bool _recording = false;

    private UnityEngine.Camera _recordCamera;

    private float _framerate;

    private string _temporaryImagesDirectory;

    private int _width;
    private int _height;

    private int _frameNum = 0;
    /// <summary>
    /// _frameNum is the next frame to write; _frameCount is time × framerate rounded, so 10 s at 30
    /// fps gives 300.
    /// </summary>
    private int _frameCount = 0;

    private RenderTexture _rt;
    private Texture2D _tex;

    private GameController _gameController;

    private Coroutine _videoRenderCoroutine;
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Returns false and changes nothing if a recording is already running or the folder does not
    /// exist; otherwise the camera controller renders into a new ARGB32 texture and capture starts.
    /// </summary>
    public bool StartRecord(UnityEngine.Camera recordCamera,
        float time,
        float framerate,
        string temporaryImagesDirectory,
        int videoWidth, int videoHeight, GameController gc)
    {

        if (!_recording && Directory.Exists(temporaryImagesDirectory))
        {

            _rt = new RenderTexture(videoWidth, videoHeight, 24, RenderTextureFormat.ARGB32);
            CameraController.Instance.TextureToRender = _rt;
            _gameController = gc;
            SetInitialValues(
               recordCamera,
               time,
               framerate,
               temporaryImagesDirectory,
               videoWidth,
               videoHeight);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true only when the encoder reports Ok; a call made while not recording returns
    /// false. Unlike ExitRecord, it does not restore the application frame rate.
    /// </summary>
    public bool StopRecord(string outVideoFolder, string outVideoName, VideoType type, string audioPath)
    {
        if (_recording)
        {
            _recording = false;
            CameraController.Instance.RevertTextureToRender();
           
            if (_videoRenderCoroutine != null)
            {
                this.StopCoroutine(_videoRenderCoroutine);
                _videoRenderCoroutine = null;
            }
            
            CreateVideoParams param = new CreateVideoParams();
            param.imagesPath = _temporaryImagesDirectory;
            param.imagesFormat = IMAGES_FORMAT;
            param.framerate = _framerate;
            param.outVideoFolder = outVideoFolder;
            param.outVideoName = outVideoName;
            param.videoType = type;
            param.backAudioPath = CameraController.Instance.BackgroundHolder.MovieAudioPath;
            param.frontAudioPath = CameraController.Instance.ForegroundVideoHolder.MovieAudioPath;
            param.audioPath = audioPath;
            param.duration = ProjectSettingsController.Instance.data.generalVideoSettings.duration;

            // This call blocks until the encoder exits; the frames are then deleted whether
            // encoding worked or not.
            string result = VideoCreator.CreateVideoFromImages(param);  
            DeleteAllImagesFromTemporaryDirectory();

            if (result == "Ok")
            {
                return true;
            }
        }
        _recording = false;
        return false;
    }

    /// <summary>
    /// Cancels capture without encoding: the frames are deleted and GameController restores the
    /// application frame rate.
    /// </summary>
    public void ExitRecord()
    {
        _recording = false;

        if (_videoRenderCoroutine != null)
        {
            this.StopCoroutine(_videoRenderCoroutine);
            _videoRenderCoroutine = null;
        }

        DeleteAllImagesFromTemporaryDirectory();
        GameController.RestoreApplicationFramerate();
        // The render texture of SetInitialValues is never rendered to; it is released here.
        if (_rt != null)
        {
            Destroy(_rt);
        }
    }

    IEnumerator FrameAddingLoop(UnityEngine.Camera camera)
    {
        
        // The bound is inclusive, so frames 0 through _frameCount are written: 301 files for a
        // count of 300.
        while (_frameNum <= _frameCount)
        {
            // Maps the frame to project time; with a 10 s duration and 300 frames, frame 150 is at
            // 5.0 s. Filter visibility is set before the frame is rendered.
            float currentTime = _frameNum * (ProjectSettingsController.Instance.data.generalVideoSettings.duration / _frameCount);
            CameraFilterController.sharedInstance.CheckFilterVisibility(currentTime);

            yield return new WaitForEndOfFrame();

            if (_recording)
            {
                // Frame 7 is written as img000007.png; _frameNum advances only when a frame is
                // saved.
                string framePath = _temporaryImagesDirectory + "/" + string.Format("img{0,6:000000}.png", _frameNum++);
                AddFrame(camera, framePath);
                _gameController.IncrementRecordingProgress();
            }
            else
            {
                break;
            }

        }

        StartCoroutine(GameController.Instance.StopRecordAfterDelay(0));
    }

    private void AddFrame(UnityEngine.Camera camera, string path)
    {
        // Renders on demand into the camera's target texture and makes it active so ReadPixels
        // reads from it. It then copies _width × _height pixels from the bottom-left corner,
        // uploads them and saves the PNG on the main thread.
        camera.Render();
        RenderTexture.active = camera.targetTexture;
        _tex.ReadPixels(new Rect(0.0f, 0.0f, _width, _height), 0, 0, false);
        _tex.Apply();
        File.WriteAllBytes(path, _tex.EncodeToPNG());
    }

    private void SetInitialValues(
        UnityEngine.Camera recordCamera,
        float time,
        float framerate,
        string temporaryImagesDirectory,
        int videoWidth, int videoHeight)
    {

        _recordCamera = recordCamera;
        _framerate = framerate;
        _temporaryImagesDirectory = temporaryImagesDirectory;
        _width = videoWidth;
        _height = videoHeight;
        _recording = true;

        _frameNum = 0;
        _frameCount = Mathf.RoundToInt(time * framerate);

        _rt = new RenderTexture(_width, _height, 24);
        // The texture from an earlier recording is destroyed before a new one replaces it, so
        // repeated recordings do not pile up textures.
        if (_tex != null)
        {
            Destroy(_tex);
        }
        _tex = new Texture2D(_width, _height, TextureFormat.ARGB32, false);
        // Old frames are removed first so that the encoder, which reads the numbered sequence,
        // finds only this recording's files.
        DeleteAllImagesFromTemporaryDirectory();
        GameController.ChangeApplicationFramerate(Mathf.RoundToInt(_framerate));
        _videoRenderCoroutine = StartCoroutine(FrameAddingLoop(_recordCamera));
    }

    private void DeleteAllImagesFromTemporaryDirectory()
    {
        var pngs = Directory.GetFiles(_temporaryImagesDirectory, "img*.png");
        foreach (var png in pngs)
        {
            File.Delete(png);
        }
    }

    /// <summary>
    /// Starts the encoder without waiting for it; WaitForExit only polls HasExited once per frame.
    /// Because -framerate comes before -i, it sets the rate of the input images.
    /// </summary>
    void RecordVideo(string imagesPath, string imagesFormat, float framerate, string outVideoFolder, string outVideoName, VideoType videoType)
    {
        string videoFormat = VideoCreator.GetVideoName(outVideoFolder, outVideoName, videoType);

        string dataSettings = " -framerate " + framerate + " -i " + VideoCreator.QuoteArgument(imagesPath + "/" + imagesFormat) + " ";

        string settings = dataSettings + videoFormat;

        UnityEngine.Debug.Log("Parameters " + settings);

        try
        {
            String file_name = Application.dataPath + "/ffmpegVideoCreator/Plugins/OSX/ffmpeg";

            Process process = new Process();
            process.StartInfo.FileName = file_name;
            process.StartInfo.Arguments = settings;
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.Verb = "runas";
            process.Start();

            StartCoroutine(WaitForExit(process));

            UnityEngine.Debug.Log("Exit Rendering!!!!!!!!");
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.Log("ERROR " + ex.Message);
        }
    }

    IEnumerator WaitForExit(Process process)
    {
        UnityEngine.Debug.Log("In Exit " + process.HasExited);
        while (!process.HasExited)
        {
            yield return null;
        }

        UnityEngine.Debug.Log("EXIT RENDERING!!!!!!!");
    }

    /// <summary>
    /// Restores the application frame rate, then starts an asynchronous Webm encode through
    /// RecordVideo.
    /// </summary>
    private bool GenerateVideoAfterRecord(string outVideoFolder, string outVideoName)
    {
        GameController.RestoreApplicationFramerate();
        string result = "Ok";
        RecordVideo(_temporaryImagesDirectory, IMAGES_FORMAT, _framerate, outVideoFolder, outVideoName, VideoType.Webm);
        DeleteAllImagesFromTemporaryDirectory();

        if (result != "Ok")
        {
            UnityEngine.Debug.Log("Error On Video Create - " + result);
            return false;
        }

        return true;
    }

}
