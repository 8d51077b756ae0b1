// Stand-in for Unity's UnityEngine.Networking namespace: src only names it in a `using`, so it holds one empty internal type.
namespace UnityEngine.Networking
{
    internal static class NamespaceAnchor
    {
    }
}
