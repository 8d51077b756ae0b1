using UnityEngine;

/// <summary>
/// The camera settings of the animation on screen.
/// </summary>
public class AnimSettingsInfo
{
    public Vector3 CameraPosition;
    public Vector3 CameraRotation;
    public Color CameraColor;
}
