/*
 * Shows an enum field as a dropdown of the member names of the type named by fieldTypeName.
 * Dropdown index, name and enum value are converted through the name, so enum values need not be 0
 * to n-1. User changes record an undo entry with the previous and new values. SetFieldValue
 * selects an option with undo recording turned off.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class FilterSettingsEnumCell : BaseFilterSettingsCell
{
	#region Actions

	public override void initData(string filterName, FilterFieldDescription description, FilterSettingsController parent, bool isEnabled)
	{
		base.initData(filterName, description, parent, isEnabled);
		fieldName.text = mDescription.fieldName;

		// recreate enum options
		enumType = Type.GetType(description.fieldTypeName);
		// When the type name does not resolve, enumType stays null and the dropdown options are
		// left unchanged.
		if (enumType != null)
		{
			var enumValueNames = Enum.GetNames(enumType);
			if (enumValueNames != null)
			{
				var options = new System.Collections.Generic.List<Dropdown.OptionData>();
				foreach (string name in enumValueNames)
				{
					options.Add(new Dropdown.OptionData(name));
				}

				dropdownMenu.options = options;
				string nameOfCurrentEnumValue = Enum.GetName(enumType, description.currentEnumValue);
				mPrevVal = description.currentEnumValue;
				// FindIndex gives -1 when the stored number has no name in the enum. Showing the value
				// is not an edit, so it records no undo entry.
				isNeedCreateUndoAction = false;
				dropdownMenu.value = options.FindIndex(element => element.text.Equals(nameOfCurrentEnumValue));
				isNeedCreateUndoAction = true;
			}
			else
			{
				Debug.LogError("Cann't create enum values! Destroy cell.");
			}
		}
		else
		{
			Debug.LogError("Cann't create enum values! Destroy cell.");
		}
	}

	public void onDropdownChanged(Int32 value)
	{
		Dropdown.OptionData data = dropdownMenu.options[value];

		// For example, for an enum with A = 0 and B = 5, index 1 gives the text "B", which parses
		// to 5.
		var enumValue = (int)Enum.Parse(enumType, data.text);
		mDescription.currentEnumValue = enumValue;

		if (isNeedCreateUndoAction)
		{
			ActionsController.Instance.ChangeFieldValue(
				filterName: mFilterName,
				fieldName: mDescription.fieldName,
				oldValue: mPrevVal,
				newValue: enumValue);
		}
		// Keeping mPrevVal current makes the next edit's undo entry start from this value.
		mPrevVal = enumValue;
		mParent.dataChanged(mDescription, mFilterName);
	}

	public override void SetFieldValue(object value)
	{
		string nameOfCurrentEnumValue = Enum.GetName(enumType, (Int32)value);
		isNeedCreateUndoAction = false;
		dropdownMenu.value = dropdownMenu.options.FindIndex(element => element.text.Equals(nameOfCurrentEnumValue));
		isNeedCreateUndoAction = true;
	}

	#endregion

	#region Inspector settings
	public Dropdown dropdownMenu;
	public Text fieldName;

	#endregion

	#region Private fields

	private Type enumType;
	private bool isNeedCreateUndoAction = true;

	#endregion
}
