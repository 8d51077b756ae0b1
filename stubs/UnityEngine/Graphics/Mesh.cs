// Stand-in for Unity's UnityEngine.Mesh: keeps the arrays as set; nothing is drawn.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public int[] triangles { get; set; }
        public Vector3[] normals { get; set; }
        public Vector2[] uv { get; set; }

        // Bounds are not kept by the stand-in.
        public void RecalculateBounds() { }
    }
}
