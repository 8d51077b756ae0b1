/*
 * Edits one integer field of a filter with a slider that reports floats. Values are rounded before
 * they are stored, recorded for undo and passed to the parent controller.
 */
using UnityEngine;

public class FilterSettingsIntCell : BaseFilterSettingsCell
{
	#region Actions

	public override void initData(string filterName, FilterFieldDescription description, FilterSettingsController parent, bool isEnabled)
	{
		base.initData(filterName, description, parent, isEnabled);

		mPrevVal = mDescription.currentIntValue;
		slider.init(mDescription.fieldName, mDescription.minIntValue, mDescription.maxIntValue, mDescription.currentIntValue, true);
	}

	// called when the slider or its input changes the value
	public void onValueChanged(float value)
	{
		// The slider reports a float, so 2.6 is stored and recorded as 3.
		int intValue = Mathf.RoundToInt(value);
		mDescription.currentIntValue = intValue;

		if (isNeedCreateUndoAction)
		{
			ActionsController.Instance.ChangeFieldValue(
				filterName: mFilterName,
				fieldName: mDescription.fieldName,
				oldValue: mPrevVal,
				newValue: intValue);
		}
		// Kept after every change, including ones SetFieldValue drives, so the next undo step
		// starts from the value now shown.
		mPrevVal = intValue;
		mParent.dataChanged(mDescription, mFilterName);
	}

	public override void SetFieldValue(object value)
	{
		// The slider's change event brings the value to onValueChanged.
		isNeedCreateUndoAction = false;
		// The cast needs a boxed int; a boxed float throws InvalidCastException.
		slider.slider.value = (int)value;
		isNeedCreateUndoAction = true;
	}

	#endregion

	#region Inspector settings
	public SliderWithInput slider;

	#endregion

	#region Private fields

	private bool isNeedCreateUndoAction = true;

	#endregion
}
