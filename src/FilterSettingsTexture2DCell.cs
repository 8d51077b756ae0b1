using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A texture field, chosen by name among the textures of LutTextureContainer.
/// </summary>
public class FilterSettingsTexture2DCell : BaseFilterSettingsCell
{
	#region Actions

	public override void initData(string filterName, FilterFieldDescription description, FilterSettingsController parent, bool isEnabled)
	{
		base.initData(filterName, description, parent, isEnabled);
		fieldName.text = mDescription.fieldName;

		List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
		foreach (string name in LutTextureContainer.Names())
		{
			options.Add(new Dropdown.OptionData(name));
		}

		// The undo flag is off while the stored value is shown, so showing it makes no undo entry.
		mPrevVal = description.currentTexture2DValue;
		isNeedCreateUndoAction = false;
		dropdownMenu.options = options;
		dropdownMenu.value = options.FindIndex(element => element.text.Equals(description.currentTexture2DValue));
		isNeedCreateUndoAction = true;
	}

	public void onDropdownChanged(int value)
	{
		string textureName = dropdownMenu.options[value].text;
		mDescription.currentTexture2DValue = textureName;

		if (isNeedCreateUndoAction)
		{
			ActionsController.Instance.ChangeFieldValue(
				filterName: mFilterName,
				fieldName: mDescription.fieldName,
				oldValue: mPrevVal,
				newValue: textureName);
		}
		mPrevVal = textureName;
		mParent.dataChanged(mDescription, mFilterName);
	}

	public override void SetFieldValue(object value)
	{
		isNeedCreateUndoAction = false;
		dropdownMenu.value = dropdownMenu.options.FindIndex(element => element.text.Equals((string)value));
		isNeedCreateUndoAction = true;
	}

	#endregion

	#region Inspector settings
	public Dropdown dropdownMenu;
	public Text fieldName;

	#endregion

	#region Private fields

	private bool isNeedCreateUndoAction = true;

	#endregion
}
