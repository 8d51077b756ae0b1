using System.Globalization;

using UnityEngine;
using UnityEngine.UI;

public class FilterSettingsVector2Cell : BaseFilterSettingsCell
{
	#region Actions

	public override void initData(string filterName, FilterFieldDescription description, FilterSettingsController parent, bool isEnabled)
	{
		base.initData(filterName, description, parent, isEnabled);
		fieldName.text = mDescription.fieldName;

		// The starting value is kept as the old value for the first undo entry.
		mPrevVal = mDescription.currentVector2Value;
		ShowValue(mDescription.currentVector2Value);
	}

	/// <summary>
	/// Called when editing either input ends. A component whose text is not a number keeps its
	/// value, and an unchanged value makes no undo entry.
	/// </summary>
	public void onInputEndEdit()
	{
		Vector2 value = new Vector2(
			ParseOrKeep(xField.text, mDescription.currentVector2Value.x),
			ParseOrKeep(yField.text, mDescription.currentVector2Value.y));

		if (!value.Equals(mDescription.currentVector2Value))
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
		mDescription.currentVector2Value = (Vector2)value;
		mPrevVal = value;
		ShowValue(mDescription.currentVector2Value);

		mParent.dataChanged(mDescription, mFilterName);
	}

	private void ShowValue(Vector2 value)
	{
		xField.text = value.x.ToString(CultureInfo.InvariantCulture);
		yField.text = value.y.ToString(CultureInfo.InvariantCulture);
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

	#endregion
}
