using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Отображает ячейку настроек для цвета. 
/// В сам класс приходит: имя поля, его описание, значение, логика класса - отображать этот параметр так, 
/// чтобы можно было его удобно добавлять и удалять в сам фильтр.
/// </summary>
public class FilterSettingsColorCell : BaseFilterSettingsCell
{
	#region Actions

	public override void initData(string filterName, FilterFieldDescription description, FilterSettingsController parent, bool isEnabled)
	{
		base.initData(filterName, description, parent, isEnabled);

		mRetColor = mDescription.currentColorValue;
		preview.color = mRetColor;
		hexField.text = HEXConverter.colorToHex(mRetColor);
		fieldName.text = mDescription.fieldName;
		InitializeUndoRedoListeners();
	}

	public void onInputChanged()
	{
		mRetColor = HEXConverter.hexToColor(hexField.text);
		preview.color = mRetColor;
		// Writing the text back shows the hex string in its normalised form.
		hexField.text = HEXConverter.colorToHex(mRetColor);
		mDescription.currentColorValue = mRetColor;
		mParent.dataChanged(mDescription, mFilterName);
	}

	// called when click on clolor preview for activate color picker
	public void onColorClick()
	{
		// The picker is shared, so earlier listeners are removed, leaving only this cell getting
		// colour changes.
		ColorPickerController.Instance.activateObject.SetActive(true);
		ColorPickerController.Instance.RemoveAllListeners();
		ColorPickerController.Instance.AddListener(colorChanged);
		ColorPickerController.Instance.SetColor(mRetColor);
	}

	public void colorChanged(Color col)
	{
		hexField.text = HEXConverter.colorToHex(col);
		preview.color = col;
		mRetColor = col;
		mDescription.currentColorValue = mRetColor;
		mParent.dataChanged(mDescription, mFilterName);
	}

	private void InitializeUndoRedoListeners()
	{
		SelectEvent selectEvent = hexField.gameObject.AddComponent<SelectEvent>();
		selectEvent.onSelect.AddListener(delegate (UnityEngine.EventSystems.BaseEventData a) { StartChange(); });
		DeselectEvent deselectEvent = hexField.gameObject.AddComponent<DeselectEvent>();
		deselectEvent.onDeselect.AddListener(delegate (UnityEngine.EventSystems.BaseEventData a) { StopChange(); });

	}

	public void StartChange()
	{
		mPrevVal = hexField.text;
	}

	/// <summary>
	/// Records the text from when the field was selected to the text it has when it is left.
	/// </summary>
	public void StopChange()
	{
		ActionsController.Instance.ChangeFieldValue(
			filterName: mFilterName,
				fieldName: mDescription.fieldName,
				oldValue: mPrevVal,
				newValue: hexField.text);
	}

	public override void SetFieldValue(object value)
	{
		hexField.text = (string)value;
		onInputChanged();
	}

	#endregion

	#region Inspector settings
	//name of field
	public Text fieldName;
	//show color
	public Image preview;
	//input to write hex color
	public InputField hexField;

	#endregion

	#region Private field
	//current field color - use hex color
	private Color mRetColor = Color.white;

	#endregion
}
