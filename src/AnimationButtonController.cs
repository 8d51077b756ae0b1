/*
 * Marks an animation button as the chosen one: it clears existing actions and asks the parent's
 * AnimationsSelectController to highlight this button's second child image with
 * AnimationSelectColor. When Selected is set in the inspector, this runs in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationButtonController : MonoBehaviour
{
	public string XmlFileName;
	public Color AnimationSelectColor;
	
	private Image _selectImage;
	private Color _normalColor;
	
	public bool Selected = false;

	// Use this for initialization
	void Awake () {
		_selectImage = transform.GetChild(1).GetComponent<Image>();

		if(Selected == true) {
			LoadXml();
		}
	}

	public void LoadXml() {
		ActionsController.Instance.ClearActions();
		transform.parent.gameObject.GetComponent<AnimationsSelectController>().SelectNewAnimation(_selectImage, AnimationSelectColor);
	}
}
