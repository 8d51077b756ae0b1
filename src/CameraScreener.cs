/*
 * Saves one PNG capture of the attached camera at a fixed 1366 by 768 size whenever
 * TakeScreenshotFlag is set. A request set through SetTakeScreenshot or the public flag is taken
 * by the next Update, which then clears the flag, so each request yields one file. The camera
 * renders into a temporary RenderTexture, which is read back into a Texture2D, encoded, and
 * written under persistentDataPath/screenshots with a time-stamped name.
 */
using UnityEngine;
using System.IO;

public class CameraScreener : MonoBehaviour {
    Camera _camera;

    const int ResWidth = 1366;
    const int ResHeight = 768;

    public bool TakeScreenshotFlag = false;

	// Use this for initialization
	void Start () {
        Initialize();
    }

    void Initialize()
    {
        _camera = GetComponent<Camera>();
    }
	
	// Update is called once per frame
	void Update () {
        if (TakeScreenshotFlag == true)
        {
            TakeScreenshot();
            TakeScreenshotFlag = false;
        }
	}

    public void SetTakeScreenshot(bool take)
    {
        TakeScreenshotFlag = take;
    }

    void TakeScreenshot()
    {
        RenderTexture rt = new RenderTexture(ResWidth, ResHeight, 24);
        _camera.targetTexture = rt;
        Texture2D screenShot = new Texture2D(ResWidth, ResHeight, TextureFormat.RGB24, false);
        // The camera renders into rt only while targetTexture points at it. ReadPixels reads from
        // RenderTexture.active, so that must be rt at this point; both are reset afterwards so the
        // camera renders to the screen again.
        _camera.Render();
        RenderTexture.active = rt;
        screenShot.ReadPixels(new Rect(0, 0, ResWidth, ResHeight), 0, 0);
        _camera.targetTexture = null;
        RenderTexture.active = null; // added to avoid errors
        GameObject.Destroy(rt);
        byte[] bytes = screenShot.EncodeToPNG();
        GameObject.Destroy(screenShot);
        string filename = ScreenShotName(ResWidth, ResHeight); 
        // The file name has second resolution, so two captures in the same second write to the
        // same file.
        Directory.CreateDirectory(Path.GetDirectoryName(filename));
        File.WriteAllBytes(filename, bytes);
        Debug.Log(string.Format("Took screenshot to: {0}", filename));
    }

    string ScreenShotName(int width, int height)
    {
        // The name ends with the local time as year-month-day_hour-minute-second, after the width
        // and height.
        return string.Format("{0}/screenshots/screen_{1}x{2}_{3}.png",
                             Application.persistentDataPath,
                             width, height,
                             System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
    }

}
