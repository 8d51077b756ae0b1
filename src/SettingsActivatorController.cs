using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns the animation setting controls on or off by the flags of the user's role. A flag with no
/// controls set in the inspector changes nothing.
/// </summary>
public class SettingsActivatorController : MonoBehaviour
{
    public Selectable[] RotationControls;
    public Selectable[] PositionControls;
    public Selectable[] ScaleControls;
    public Selectable[] EditModeControls;
    public Selectable[] VideoBackgroundControls;
    public Selectable[] FrontVideoControls;
    public Selectable[] SpeedSliderControls;
    public Selectable[] CameraRotationControls;
    public Selectable[] CameraZoomControls;
    public Selectable[] Dim3ScaleControls;
    public Selectable[] Dim3ColorControls;
    public Selectable[] LogoOverlayColorControls;
    public Selectable[] BackgroundColorControls;
    public Selectable[] AnimationRangeControls;
    public Selectable[] IntervalBeforeControls;
    public Selectable[] IntervalAfterControls;
    public Selectable[] FramerateControls;
    public Selectable[] ResolutionControls;
    public Selectable[] TransparentVideoControls;

    public void SetSettings(UserRoleSettings role)
    {
        SetInteractable(RotationControls, role.RotationEnable);
        SetInteractable(PositionControls, role.PositionEnable);
        SetInteractable(ScaleControls, role.ScaleEnable);
        SetInteractable(EditModeControls, role.EditModeEnable);
        SetInteractable(VideoBackgroundControls, role.VideoBackgroundEnable);
        SetInteractable(FrontVideoControls, role.FrontVideoEnable);
        SetInteractable(SpeedSliderControls, role.SpeedSliderEnable);
        SetInteractable(CameraRotationControls, role.CameraRotationEnable);
        SetInteractable(CameraZoomControls, role.CameraZoomEnable);
        SetInteractable(Dim3ScaleControls, role.Dim3ScaleEnable);
        SetInteractable(Dim3ColorControls, role.Dim3ColorEnable);
        SetInteractable(LogoOverlayColorControls, role.LogoOverlayColorEnable);
        SetInteractable(BackgroundColorControls, role.BackgroundColorEnable);
        SetInteractable(AnimationRangeControls, role.AnimationRangeEnable);
        SetInteractable(IntervalBeforeControls, role.IntervalBeforeEnable);
        SetInteractable(IntervalAfterControls, role.IntervalAfterEnable);
        SetInteractable(FramerateControls, role.FramerateEnable);
        SetInteractable(ResolutionControls, role.ResolutionEnable);
        SetInteractable(TransparentVideoControls, role.TransparentVideoEnable);
    }

    private static void SetInteractable(Selectable[] controls, bool enable)
    {
        if (controls == null)
            return;

        foreach (Selectable control in controls)
        {
            control.interactable = enable;
        }
    }
}
