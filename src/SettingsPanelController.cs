/*
 * Opens or closes a settings panel. Each button click flips a flag and passes it to the Animator's
 * Opened bool. The flag starts true, so the first click closes the panel.
 */
using UnityEngine;

public class SettingsPanelController : MonoBehaviour
{
	private Animator _anim;
	
	private bool _opened = true;

	// Use this for initialization
	void Start ()
	{
		Initialize();
	}
	
	private void Initialize() {
		_anim = gameObject.GetComponent<Animator>();
	}
	
	public void OpenBtnClick() {
		_opened = !_opened;
		
		if(_opened == true) {
			OpenPanel();
		}
		else {
			ClosePanel();
		}	
	}
	
	private void OpenPanel() {
		_anim.SetBool("Opened", true);
	}
	
	private void ClosePanel() {
		_anim.SetBool("Opened", false);
	}
}
