// Stand-in for Unity's UnityEngine.CharacterInfo.
namespace UnityEngine
{
    public struct CharacterInfo
    {
        public int glyphWidth { get; set; }
        public int glyphHeight { get; set; }
    }
}
