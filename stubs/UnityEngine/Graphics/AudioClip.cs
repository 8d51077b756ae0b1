// Stand-in for Unity's UnityEngine.AudioClip: a named clip; no samples are kept.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        // For the WWW stand-in, which makes a clip from an audio file.
        internal AudioClip(string name) { this.name = name; }
    }
}
