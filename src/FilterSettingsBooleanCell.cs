/*
 * Shows a boolean field as a button that plays "Activate" or "Deactivate" on the button's
 * Animator. OnClick flips the value and records an undo entry first. SetFieldValue only applies a
 * value and notifies the parent controller, so values set by name through the controller record no
 * undo entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class FilterSettingsBooleanCell : BaseFilterSettingsCell
{
	#region Actions

	public override void initData(string filterName, FilterFieldDescription description, FilterSettingsController parent, bool isEnabled)
	{
		if (toggle != null)
		{
			_anim = toggle.GetComponent<Animator>();
			// Without an Animator the error is logged, and ChangeStatus returns early, so the
			// value still changes without any visual state.
			if (_anim == null)
			{
				Debug.LogErrorFormat("Init: toggle field of the {0} filter no have animator", filterName);
			}
		}
		base.initData(filterName, description, parent, isEnabled);
		fieldName.text = mDescription.fieldName;

		mPrevVal = description.currentBooleanValue;
		ChangeStatus();
	}

	public void OnClick()
	{
		// The value before the flip becomes the undo entry's old value.
		mPrevVal = mDescription.currentBooleanValue;

		if (isNeedCreateUndoAction)
		{
			ActionsController.Instance.ChangeFieldValue(
				filterName: mFilterName,
				  fieldName: mDescription.fieldName,
				  oldValue: mPrevVal,
				  newValue: !mDescription.currentBooleanValue);
		}

		SetFieldValue(!mDescription.currentBooleanValue);
	}

	/// <summary>
	/// Both OnClick and the controller's name-based SetFieldValue end here.
	/// </summary>
	public override void SetFieldValue(object value)
	{
		mDescription.currentBooleanValue = (bool)value;

		mParent.dataChanged(mDescription, mFilterName);

		ChangeStatus();
	}

	private void ChangeStatus()
	{
		if (_anim == null)
		{
			return;
		}

		if (mDescription.currentBooleanValue)
		{
			_anim.SetTrigger("Activate");
		}
		else
		{
			_anim.SetTrigger("Deactivate");
		}
	}

	#endregion

	#region Inspector settings
	public Text fieldName;
	public Button toggle;

	#endregion

	#region Private fields

	private Animator _anim;
	private bool isNeedCreateUndoAction = true;

	#endregion
}
