/*
 * A ScriptableObject singleton that holds one FilterSettings per filter name. It is loaded from a
 * Resources asset named "FilterSettingsContainer", or created when no such asset exists. Settings
 * cells report edits through notifySubscribers to the onSettingsChanged delegate.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class FilterSettingsContainer : ScriptableObject
{
	#region Actions


	public void addFieldDescriptionForFilter(string filterName, FilterFieldDescription description)
	{
		FilterSettings setting = addFilter(filterName);
		setting.fieldDescriptions.Add(description);
	}

	/// <summary>
	/// Finds or creates the entry, so adding through this method never creates two entries for one
	/// name.
	/// </summary>
	public FilterSettings addFilter(string filterName)
	{
		FilterSettings setting = mSettingsList.Find(
				obj =>
					obj.filterName.Equals(filterName)
				);

		if (setting == null)
		{
			setting = new FilterSettings();
			setting.filterName = filterName;
			mSettingsList.Add(setting);
		}

		return setting;
	}

	public void notifySubscribers(FilterFieldDescription field, string filterName)
	{
		// Invoking a null delegate throws, so onSettingsChanged must be assigned before any cell
		// reports a change.
		onSettingsChanged.Invoke(field, filterName);
	}

	#endregion

	#region Private methods

	private static FilterSettingsContainer msSharedInstance = null;

	#endregion

	#region Inspector settings
	[SerializeField]
	private List<FilterSettings> mSettingsList;
	#endregion

	#region Public fields, properties and constants
	public static FilterSettingsContainer sharedInstance
	{
		get
		{
			if (msSharedInstance == null)
			{
				msSharedInstance = Resources.Load<FilterSettingsContainer>("FilterSettingsContainer");

				if (msSharedInstance == null)
				{
					msSharedInstance = CreateInstance<FilterSettingsContainer>();
				}
			}
			return msSharedInstance;
		}
	}

	public List<FilterSettings> fullList
	{
		get
		{
			// Returns a new list, so adding or removing items does not affect the container, but
			// the FilterSettings objects inside are shared.
			return new List<FilterSettings>(mSettingsList);
		}
	}

	public UnityEngine.Events.UnityAction<FilterFieldDescription, string> onSettingsChanged;
	#endregion
}
