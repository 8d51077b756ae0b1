using System.Collections.Generic;

/// <summary>
/// What a project holds besides its filters: the general video settings and the time range of
/// each installed filter, keyed by the filter's type name.
/// </summary>
public class ProjectSettingsData
{
    public GeneralVideoSettings generalVideoSettings = new GeneralVideoSettings();
    public Dictionary<string, RangeOfTwoValue> effectTimeLines = new Dictionary<string, RangeOfTwoValue>();
}
