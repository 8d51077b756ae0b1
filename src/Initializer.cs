/*
 * At scene start, sets a target frame rate of 12 and a capture frame rate of 0, which leaves game
 * time running at real speed.
 */
using UnityEngine;

public class Initializer : MonoBehaviour
{
    private const int DEFAULT_FRAME_RATE   = 12;
    private const int DEFAULT_CAPTURE_RATE = 0;

    private void Start ()
	{
        SetDefaultFrameRate();
    }

    private void SetDefaultFrameRate()
    {
        Application.targetFrameRate = DEFAULT_FRAME_RATE;
        Time.captureFramerate = DEFAULT_CAPTURE_RATE;
    }
}
