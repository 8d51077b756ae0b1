/// <summary>
/// A range between two values: the start and end time of a filter on the timeline. A struct, so a
/// range read from a slider or from the project data is a copy, and changing it changes neither.
/// </summary>
[System.Serializable]
public struct RangeOfTwoValue
{
    public float minValue;
    public float maxValue;

    public RangeOfTwoValue(float min, float max)
    {
        minValue = min;
        maxValue = max;
    }
}
