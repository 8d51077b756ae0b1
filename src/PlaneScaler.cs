/*
 * Sizes and places a plane so that a video of any aspect ratio fits inside a fixed 206 by 115.875
 * box, scaling local x and z while y stays at 1.
 */
using UnityEngine;

[AddComponentMenu("Video Background/Plane Scaler")]
public class PlaneScaler : MonoBehaviour {

    private const float MAX_WIDTH = 206f;
    private const float MAX_HEIGHT = 115.875f;

    [Header("Canvas to get new size")]
    public Canvas canvas;

    [Header("Width rate")]
    public float WidthRate;
    public float WidthMoveRate;

    [Header("Height rate")]
    public float HeightRate;
    public float HeightMoveRate;

    void Start()
    {
        WidthRate = MAX_WIDTH;
        HeightRate = MAX_HEIGHT;
        Scale();
    }

    public void Move()
    {
        gameObject.transform.localPosition = new Vector3(WidthMoveRate, HeightMoveRate, gameObject.transform.localPosition.z);
    }

    public void Scale()
    {
        gameObject.transform.localScale = new Vector3(WidthRate, 1, HeightRate);
    }

    /// <summary>
    /// Fits width:height into the box. 1920x1080 gives 115.875 tall at full width, so both limits
    /// are reached. 640x480 gives 154.5 tall, so the height is capped and the width becomes 154.5.
    /// Width and height must be nonzero.
    /// </summary>
    public void Scale(float width, float height)
    {
        float planeOptionalHeight = height * MAX_WIDTH / width;

        if(planeOptionalHeight >= MAX_HEIGHT)
        {
            HeightRate = MAX_HEIGHT;
            WidthRate = width * MAX_HEIGHT / height;
        }
        else
        {
            WidthRate = MAX_WIDTH;
            HeightRate = height * MAX_WIDTH / width;
        }

        Scale();
    }
}
