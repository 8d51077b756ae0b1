/*
 * Builds a Unity Mesh from the caller's vertex, triangle-index, normal and UV arrays, then
 * recalculates its bounds.
 */
using UnityEngine;

public class MeshBuilder : MonoBehaviour {

	public MeshBuilder()	{
	}

	public Mesh GenerateMesh(Vector3[] vertices, int[] triangles, Vector3[] normales, Vector2[] uv) {
		
		Mesh mesh = new Mesh();

		mesh.vertices = vertices;
		mesh.triangles = triangles;
		mesh.normals = normales;
		mesh.uv = uv;
		mesh.RecalculateBounds();		

		return mesh;

	}
}
