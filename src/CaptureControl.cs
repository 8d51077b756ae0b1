/*
 * Runs video recording through the recorder component on the same object, raising the quality
 * level while it records and restoring the earlier level when it ends. StartRecord stores the
 * output path and video type. StopRecord later splits that path into a directory and a file name
 * for the render step. It shows an error box if rendering fails, resets state through ExitRecord
 * and reports the result to the game controller. Start must run first, because it looks up the
 * controller, camera and recorder that the other methods use.
 */
using System;
using System.IO;
using UnityEngine;

public class CaptureControl : MonoBehaviour
{
    private static string    _filePath;
    private float     _startRecord;
    private float     _stopRecord;
    private DateTime _startRecordRealTime;
    private FFMPEG.VideoType _videoType;

    private GameController _gameController;
	private Camera _recCamera;

    private int _prevQualityLevel = 0;

	private VideoRecorderController _videoRecord;
	private int _qualityLevelBeforeRender;

    void Start()
    {
        // Seeds the saved level so that RestoreQuality has a value even if SetMaxQuality never
        // ran.
        _qualityLevelBeforeRender = QualitySettings.GetQualityLevel();
        _gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		_recCamera = GetComponent<Camera>();
		_videoRecord = GetComponent<VideoRecorderController>();
    }

    public void StartRecord(float time, float framerate, string filePath, Vector2 resolution, string temporaryFilesPath, FFMPEG.VideoType type)
    {
        _filePath = filePath;
        _videoType = type;
        
		bool rec = _videoRecord.StartRecord(_recCamera, time, framerate, temporaryFilesPath, 
			Mathf.RoundToInt(resolution.x), Mathf.RoundToInt(resolution.y), _gameController);

		// Quality is raised only when the recorder reports that recording began; on false the
		// current level stays as it is.
		if(rec)
		{			
			SetMaxQuality();
		}
    }

    public void StopRecord(string audioPath)
    {
		Debug.Log("StopRecord");
		string dirName = Path.GetDirectoryName(_filePath);
		string videoName = Path.GetFileName(_filePath);

		bool renderRes = _videoRecord.StopRecord(dirName, videoName, _videoType, audioPath);
		if(!renderRes)
		{
			DialogBoxes.CallErrorBox("Render Error", "Error on video rendering. Try again.");
		}
		// Runs whether or not rendering succeeded, so quality and the recorder are reset before
		// the controller hears the result.
		ExitRecord();
		_gameController.VideoSaved(renderRes);
    }

    public void ExitRecord()
    {
		Debug.Log("Exit Record");
		RestoreQuality();
		_videoRecord.ExitRecord();
    }

    public void SetMaxQuality()
    {
		// Saved on every call, so a later RestoreQuality returns to the level that was in force
		// just before this call.
		_qualityLevelBeforeRender = QualitySettings.GetQualityLevel();
		QualitySettings.SetQualityLevel(4);
    }

    public void RestoreQuality()
    {
        QualitySettings.SetQualityLevel(_qualityLevelBeforeRender);
    }
}
