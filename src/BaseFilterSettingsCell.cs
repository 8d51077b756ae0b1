using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A view of one field of a filter in the settings panel. The fields of a filter that is not
/// installed are shown but cannot be changed.
/// </summary>
public abstract class BaseFilterSettingsCell : MonoBehaviour
{
	#region Actions

	public virtual void initData(string filterName, FilterFieldDescription description, FilterSettingsController parent, bool isEnabled)
	{
		mFilterName = filterName;
		mDescription = description;
		mParent = parent;

		foreach (Selectable selectable in GetComponentsInChildren<Selectable>(true))
		{
			selectable.interactable = isEnabled;
		}
	}

	/// <summary>
	/// Sets the value as undo or redo does: the view and the filter change, and no undo entry is
	/// made.
	/// </summary>
	public abstract void SetFieldValue(object value);

	/// <summary>
	/// Called before the view is destroyed. The base view holds nothing outside itself.
	/// </summary>
	public virtual void clear()
	{
	}

	public bool IsFieldConformTo(string filterName, string fieldName)
	{
		return mFilterName.Equals(filterName) && mDescription.fieldName.Equals(fieldName);
	}

	#endregion

	#region Protected fields
	protected string mFilterName;
	protected FilterFieldDescription mDescription;
	protected FilterSettingsController mParent;
	// value before the last change, the old value of the next undo entry
	protected object mPrevVal;
	#endregion
}
