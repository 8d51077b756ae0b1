// Stand-in for Unity's UnityEngine.Canvas (a field type only; nothing is drawn).
namespace UnityEngine
{
    public sealed class Canvas : Behaviour { }
}
