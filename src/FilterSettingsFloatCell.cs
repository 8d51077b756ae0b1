/*
 * Edits one float field of a filter with a slider. Each slider change writes the field, records an
 * undo step from the previous value unless SetFieldValue is driving it, and tells the parent
 * controller.
 */
using UnityEngine;

public class FilterSettingsFloatCell : BaseFilterSettingsCell
{
	#region Actions

	public override void initData(string filterName, FilterFieldDescription description, FilterSettingsController parent, bool isEnabled)
	{
		base.initData(filterName, description, parent, isEnabled);

		mPrevVal = mDescription.currentFloatValue;
		slider.init(mDescription.fieldName, mDescription.minFloatValue, mDescription.maxFloatValue, mDescription.currentFloatValue);
	}

	// called when the slider or its input changes the value
	public void onValueChanged(float value)
	{
		mDescription.currentFloatValue = value;

		if (isNeedCreateUndoAction)
		{
			ActionsController.Instance.ChangeFieldValue(
				filterName: mFilterName,
				fieldName: mDescription.fieldName,
				oldValue: mPrevVal,
				newValue: value);
		}
		// Kept after every change, including ones SetFieldValue drives, so the next undo step
		// starts from the value now shown.
		mPrevVal = value;
		mParent.dataChanged(mDescription, mFilterName);
	}

	public override void SetFieldValue(object value)
	{
		// The slider's change event brings the value to onValueChanged.
		isNeedCreateUndoAction = false;
		// The cast needs a boxed float; a boxed int or double throws InvalidCastException.
		slider.slider.value = (float)value;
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
