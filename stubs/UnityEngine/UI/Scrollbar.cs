// Stand-in for Unity's UnityEngine.UI.Scrollbar (a field type only).
namespace UnityEngine.UI
{
    public class Scrollbar : Selectable { }
}
