using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset that lists the filters of the filter panel, in the order of its cells.
/// </summary>
public class FilterDataContainer : ScriptableObject
{
	#region Private fields

	private static FilterDataContainer msSharedInstance = null;

	#endregion

	#region Inspector settings
	public List<FilterData> fullFilterList = new List<FilterData>();
	#endregion

	#region Public properties
	public static FilterDataContainer sharedInstance
	{
		get
		{
			if (msSharedInstance == null)
			{
				// Like FilterSettingsContainer, an empty instance is used when the asset is not in
				// Resources.
				msSharedInstance = Resources.Load<FilterDataContainer>("FilterDataContainer");

				if (msSharedInstance == null)
				{
					msSharedInstance = CreateInstance<FilterDataContainer>();
				}

				// addFilter returns the container's own entry, creating it for a filter it lacks.
				foreach (FilterData data in msSharedInstance.fullFilterList)
				{
					data.settings = FilterSettingsContainer.sharedInstance.addFilter(data.name);
				}
			}
			return msSharedInstance;
		}
	}
	#endregion
}
