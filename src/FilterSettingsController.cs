/*
 * Builds the settings panel for one filter at a time. openSettingsForFilter destroys the previous
 * cells and instantiates one prefab per field type under scrollContent. Cells report edits through
 * dataChanged, which forwards them to FilterSettingsContainer's subscribers. SetFieldValue sets a
 * value by filter and field name, and it only reaches cells of the filter currently shown.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class FilterSettingsController : MonoBehaviour
{
	#region Actions
	public void openSettingsForFilter(FilterData data, bool isEnabled)
	{
		mFilterData = data;

		// clear previous settings views
		foreach (BaseFilterSettingsCell cell in mCellList)
		{
			cell.clear();
			// Destroy only takes effect at the end of the frame, so detaching first removes the
			// old cell from the layout at once.
			cell.gameObject.transform.SetParent(null);
			Destroy(cell.gameObject);
		}
		mCellList.Clear();

		// create new settings views
		foreach (FilterFieldDescription description in mFilterData.settings.fieldDescriptions)
		{
			GameObject cellObject = null;
			switch (description.type)
			{
				case FilterFieldType.Float:
					cellObject = GameObject.Instantiate(floatPrefab);
					break;
				case FilterFieldType.Int:
					cellObject = GameObject.Instantiate(int32Prefab);
					break;
				case FilterFieldType.Vector2:
					cellObject = GameObject.Instantiate(vector2Prefab);
					break;
				case FilterFieldType.Vector3:
					cellObject = GameObject.Instantiate(vector3Prefab);
					break;
				case FilterFieldType.Color:
					cellObject = GameObject.Instantiate(colorPrefab);
					break;
				case FilterFieldType.Enum:
					cellObject = GameObject.Instantiate(enumPrefab);
					break;
				case FilterFieldType.Boolean:
					cellObject = GameObject.Instantiate(booleanPrefab);
					break;
				case FilterFieldType.Texture2D:
					cellObject = GameObject.Instantiate(texture2DPrefab);
					break;
				default:
					// An Unknown field type gets no cell, and the other fields are still built.
					UnityEngine.Debug.Log("Wrong field type " + description.type + " at filter " + mFilterData.name + " (" + description.fieldName + ")");
					break;
			}

			if (cellObject != null)
			{
				cellObject.transform.SetParent(scrollContent.transform);
				// SetParent keeps the world transform by default, which can change the local scale
				// under a scaled canvas, so the scale is reset to 1.
				cellObject.transform.localScale = Vector3.one;
				BaseFilterSettingsCell cell = cellObject.GetComponent<BaseFilterSettingsCell>();
				cell.initData(mFilterData.name, description, this, isEnabled);


				mCellList.Add(cell);
			}
		}
	}

	public void dataChanged(FilterFieldDescription field, string filterName)
	{
		FilterSettingsContainer.sharedInstance.notifySubscribers(field, filterName);
	}

	internal void SetFieldValue(string filterName, string fieldName, object value)
	{
		BaseFilterSettingsCell cell = mCellList.Find(
				element =>
					element.IsFieldConformTo(filterName, fieldName)
				);
		// When the named filter is not the one shown, no cell matches and the value is ignored.
		if (cell != null)
		{
			cell.SetFieldValue(value);
		}
	}
	#endregion

	#region Inspector settings
	public GameObject scrollContent;
	public GameObject floatPrefab;
	public GameObject int32Prefab;
	public GameObject vector2Prefab;
	public GameObject vector3Prefab;
	public GameObject colorPrefab;
	public GameObject enumPrefab;
	public GameObject booleanPrefab;
	public GameObject texture2DPrefab;
	#endregion

	#region Private fields, methods and constants
	private FilterData mFilterData;
	private List<BaseFilterSettingsCell> mCellList = new List<BaseFilterSettingsCell>();

	#endregion
}
