// Stand-in for Unity's UnityEngine.TextMesh: holds text, size and colour; nothing is drawn.
namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        public string text { get; set; }
        public int fontSize { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
