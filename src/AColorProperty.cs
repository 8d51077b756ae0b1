/// <summary>
/// Element type of ProjectSettings.AnimationColorProperties; nothing reads or writes its content.
/// </summary>
[System.Serializable]
public class AColorProperty
{
}
