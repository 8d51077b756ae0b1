/// <summary>
/// Element type of ProjectSettings.AnimationTextProperties; nothing reads or writes its content.
/// </summary>
[System.Serializable]
public class ATextProperty
{
}
