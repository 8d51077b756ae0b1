// Stand-in for Unity's UnityEngine.AnimationClip.
namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
    }
}
