// Stand-in for Unity's UnityEngine.Projector.
namespace UnityEngine
{
    public sealed class Projector : Behaviour
    {
        public Material material { get; set; }
    }
}
