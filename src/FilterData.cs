using System;

/// <summary>
/// One filter of the filter panel. name is the full type name of the filter component.
/// </summary>
[Serializable]
public class FilterData
{
	#region Inspector settings
	public string name = "";
	public string displayName = "";
	public StaticOrAnimated filterType = StaticOrAnimated.Static;
	public bool isPro = false;
	public bool isDirectXSupportOnly = false;
	#endregion

	#region Public fields
	/// <summary>
	/// The same object as this filter's entry in FilterSettingsContainer, so the values set in the
	/// panel are the ones the camera filter gets.
	/// </summary>
	[NonSerialized]
	public FilterSettings settings;

	// the filter is installed on the camera
	[NonSerialized]
	public bool isAdded = false;
	#endregion
}
