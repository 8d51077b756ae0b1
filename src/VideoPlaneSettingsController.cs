/*
 * Holds a panel of three buttons and four sliders, so other code can attach click and value-change
 * handlers, push values into the sliders and switch button interactivity. Every method skips a
 * control that was left unassigned in the inspector, so a partly filled panel works without null
 * errors. Listeners are only ever added, never removed, so calling a Set...Action method twice
 * registers the handler twice.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoPlaneSettingsController : MonoBehaviour
{
	[Header("Buttons")]
	public Button videoButton;
	public Button imageButton;
	public Button clearButton;

	[Header("Sliders")]
	public Slider planeOffsetX;
	public Slider planeOffsetY;
	public Slider planeScaleX;
	public Slider planeScaleY;
	
	/// <summary>
	/// The clear button runs this handler on each click, together with any listeners added earlier.
	/// </summary>
	public void SetRestoreButtonAction(UnityEngine.Events.UnityAction action)
	{
		if(clearButton != null)
		clearButton.onClick.AddListener(action);
	}

	public void SetImageButtonAction(UnityEngine.Events.UnityAction action)
	{
		if(imageButton != null)
		imageButton.onClick.AddListener(action);
	}

	public void SetVideoButtonAction(UnityEngine.Events.UnityAction action)
	{
		if(videoButton != null)
		videoButton.onClick.AddListener(action);
	}

	public void SetOffsetXChangingAction(UnityEngine.Events.UnityAction<float> action)
	{
		if(planeOffsetX != null)
		planeOffsetX.onValueChanged.AddListener(action);
	}

	public void SetOffsetYChangingAction(UnityEngine.Events.UnityAction<float> action)
	{
		if(planeOffsetY != null)
		planeOffsetY.onValueChanged.AddListener(action);
	}

	public void SetScaleXChangingAction(UnityEngine.Events.UnityAction<float> action)
	{
		if(planeScaleX != null)
		planeScaleX.onValueChanged.AddListener(action);	
	}

	public void SetScaleYChangingAction(UnityEngine.Events.UnityAction<float> action)
	{
		if(planeScaleY != null)
		planeScaleY.onValueChanged.AddListener(action);
	}

    /// <summary>
    /// Offsets are set before scales, and assigning a changed slider value fires its onValueChanged
    /// listeners, so attached handlers see the offset changes first.
    /// </summary>
    public void SetValues(float scaleX, float scaleY, float offsetX, float offsetY)
    {
        SetOffset(offsetX, offsetY);
        SetScale(scaleX, scaleY);
    }

	public void SetOffset(float offsetX, float offsetY)
	{
	if(planeOffsetX != null)
	{
		planeOffsetX.value = offsetX; 
	}
	
	if(planeOffsetY != null)
	{
		planeOffsetY.value = offsetY;
	}
	}
	
	public void SetScale(float scaleX, float scaleY)
	{
		
		if(planeScaleX != null)
		planeScaleX.value = scaleX;
		
		if(planeScaleY != null)
		planeScaleY.value = scaleY;
		
	}

    /// <summary>
    /// Only the buttons are switched; the sliders stay usable.
    /// </summary>
    internal void EnableControls(bool enable)
    {
        if(videoButton != null)
            videoButton.interactable = enable;

        if(imageButton != null)
            imageButton.interactable = enable;

        if(clearButton != null)
            clearButton.interactable = enable;
    }
}
