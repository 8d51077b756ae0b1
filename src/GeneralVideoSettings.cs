/// <summary>
/// Settings of the whole video. The duration is in seconds.
/// </summary>
public class GeneralVideoSettings
{
    public const float DEFAULT_DURATION = 10f;

    public float duration = DEFAULT_DURATION;
}
