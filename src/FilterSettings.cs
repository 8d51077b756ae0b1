/*
 * Groups one filter's name with its field descriptions. It saves and loads all fields as a
 * dictionary from field name to that field's own dictionary, and it resets current values to
 * defaults. Fields of Unknown type are skipped when saving and loading.
 */
using System.Collections.Generic;
using System;

using UnityEngine;

[Serializable]
public class FilterSettings
{
	#region Action
	public object SaveToObject()
	{
		Dictionary<string, object> ret = new Dictionary<string, object>();

		foreach (FilterFieldDescription descr in fieldDescriptions)
		{
			if (descr.type != FilterFieldType.Unknown)
			{
				// If two fields share a name, the later one overwrites the earlier one in the
				// saved dictionary.
				ret[descr.fieldName] = descr.SaveToObject();
			}
		}

		return ret;
	}

	public void LoadFromObject(object obj)
	{
		Dictionary<string, object> dict = (Dictionary<string, object>)obj;

		foreach (FilterFieldDescription descr in fieldDescriptions)
		{
			if (descr.type != FilterFieldType.Unknown)
			{
				// Saved names with no matching field are ignored, and fields absent from the data
				// keep their values.
				if (dict.TryGetValue(descr.fieldName, out obj))
				{
					descr.LoadFromObject(obj);
				}
			}
		}
	}

	/// <summary>
	/// Copies are appended after any existing descriptions. The list is not cleared first.
	/// </summary>
	internal void copyValuesFrom(FilterSettings origin)
	{
		filterName = origin.filterName;

		foreach (var desc in origin.fieldDescriptions)
		{
			var descCopy = new FilterFieldDescription();
			descCopy.copyValuesFrom(desc);
			this.fieldDescriptions.Add(descCopy);
		}
	}

	/// <summary>
	/// Only the value that matches each field's type is reset. Unknown fields are left untouched.
	/// </summary>
	internal void FillCurrentValuesAsDefault()
	{
		foreach (FilterFieldDescription description in fieldDescriptions)
		{
			switch (description.type)
			{
				case FilterFieldType.Float:
					description.currentFloatValue = description.defaultFloatValue;
					break;
				case FilterFieldType.Int:
					description.currentIntValue = description.defaultIntValue;
					break;
				case FilterFieldType.Vector2:
					description.currentVector2Value = description.defaultVector2Value;
					break;
				case FilterFieldType.Vector3:
					description.currentVector3Value = description.defaultVector3Value;
					break;
				case FilterFieldType.Color:
					description.currentColorValue = description.defaultColorValue;
					break;
				case FilterFieldType.Enum:
					description.currentEnumValue = description.defaultEnumValue;
					break;
				case FilterFieldType.Boolean:
					description.currentBooleanValue = description.defaultBooleanValue;
					break;
				case FilterFieldType.Texture2D:
					description.currentTexture2DValue = description.defaultTexture2DValue;
					break;
				default:
					break;
			}
		}
	}

	#endregion

	#region Inspector settings
	//название самого фильтра
	public string filterName = "";

	public List<FilterFieldDescription> fieldDescriptions = new List<FilterFieldDescription>();

	#endregion
}
