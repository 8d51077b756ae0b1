using System.Globalization;

using UnityEngine;
using UnityEngine.UI;

public class FilterSettingsVector3Cell : BaseFilterSettingsCell
{
	#region Actions

	public override void initData(string filterName, FilterFieldDescription description, FilterSettingsController parent, bool isEnabled)
	{
		base.initData(filterName, description, parent, isEnabled);
		fieldName.text = mDescription.fieldName;

		// The starting value is kept as the old value for the first undo entry.
		mPrevVal = mDescription.currentVector3Value;
		ShowValue(mDescription.currentVector3Value);
	}

	/// <summary>
	/// Called when editing any of the inputs ends. A component whose text is not a number keeps
	/// its value, and an unchanged value makes no undo entry.
	/// </summary>
	public void onInputEndEdit()
	{
		Vector3 value = new Vector3(
			ParseOrKeep(xField.text, mDescription.currentVector3Value.x),
			ParseOrKeep(yField.text, mDescription.currentVector3Value.y),
			ParseOrKeep(zField.text, mDescription.currentVector3Value.z));

		if (!value.Equals(mDescription.currentVector3Value))
		{
			ActionsController.Instance.ChangeFieldValue(
				filterName: mFilterName,
				fieldName: mDescription.fieldName,
				oldValue: mPrevVal,
				newValue: value);
		}

		// Also writes the value back, so the text shows what the field holds.
		SetFieldValue(value);
	}

	public override void SetFieldValue(object value)
	{
		mDescription.currentVector3Value = (Vector3)value;
		mPrevVal = value;
		ShowValue(mDescription.currentVector3Value);

		mParent.dataChanged(mDescription, mFilterName);
	}

	private void ShowValue(Vector3 value)
	{
		xField.text = value.x.ToString(CultureInfo.InvariantCulture);
		yField.text = value.y.ToString(CultureInfo.InvariantCulture);
		zField.text = value.z.ToString(CultureInfo.InvariantCulture);
	}

	private float ParseOrKeep(string text, float oldValue)
	{
		float value;
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : oldValue;
	}

	#endregion

	#region Inspector settings
	public Text fieldName;
	public InputField xField;
	public InputField yField;
	public InputField zField;

	#endregion
}
