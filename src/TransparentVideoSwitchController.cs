/*
 * Holds an on/off switch for transparent video rendering. A click or a direct call sets the new
 * state, plays the Animator's Activate or Deactivate trigger, shows an info box when switched on,
 * and raises onValueChangedListener with the new value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TransparentVideoSwitchController : MonoBehaviour
{
	private Animator _anim;
	
	[System.Serializable]
	public class OnValueChanged : UnityEvent<bool> {}
	public OnValueChanged onValueChangedListener;

	private bool _switchEnable = false;
	public bool SwitchEnable { get { return _switchEnable; } }

	// Use this for initialization
	void Start() {
		_anim = gameObject.GetComponent<Animator>();
	}
	
	public void SwitchClick() {
		UpdateTransparentVideo(!SwitchEnable);
	}

	public void UpdateTransparentVideo (bool enable) {
		// Setting the state the switch already has does nothing, so no trigger, info box or event
		// fires twice for the same value.
		if (_switchEnable != enable) {
			ChangeStatus(enable);
			
			_switchEnable = enable;
			
			if(_switchEnable == true) {
				DialogBoxes.CallInfoBox("Transparent Video Info", "If you select this setting video will be rendered with transparent background, so background image, video or color will be skipped.");
			}
			
			if(onValueChangedListener != null) {
				onValueChangedListener.Invoke(_switchEnable);
			}
		}
	}

	private void ChangeStatus(bool status) {
		if(status == true) {
			_anim.SetTrigger("Activate");
		}
		else {
			_anim.SetTrigger("Deactivate");
		}
	}
}
