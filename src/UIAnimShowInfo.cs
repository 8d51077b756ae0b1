/*
 * Plays the Animator's ShowInfo trigger when the pointer enters this UI element and HideInfo when
 * it leaves. The Animator is fetched in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIAnimShowInfo : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	private Animator _anim;

	// Use this for initialization
	void Start () {
		_anim = GetComponent<Animator>();
	}

	public void OnPointerEnter (PointerEventData e) {
		_anim.SetTrigger("ShowInfo");
	}

	public void OnPointerExit (PointerEventData e ) {
		_anim.SetTrigger("HideInfo");
	}
}
