/*
 * Gives the mesh planar UVs by normalising each vertex's x and y within the mesh bounds. Example:
 * min -1 and size 2 maps x 0 to u 0.5. A bounds size of zero on an axis gives non-finite UVs.
 */
using UnityEngine;

public class UVMapApplier : MonoBehaviour {
	
	void Start () {
		MeshFilter mf = GetComponent<MeshFilter>();
		// MeshFilter.mesh returns this object's own instance, so the shared mesh asset is left
		// unchanged.
		Mesh mesh = mf.mesh;
		Bounds b = mesh.bounds;
		Vector3 size = b.size;
		Vector3 min = b.min;
		Vector2[] uvs = new Vector2[mesh.vertices.Length];
		mesh.uv = uvs;
		Vector3[] vertices = mesh.vertices;
		int vertexCount = vertices.Length;
		for (int i = 0; i < vertexCount; i++) {
          float vertex_x = vertices[i].x;
          float vertex_y = vertices[i].y;
			uvs[i].Set((vertex_x - min.x)/size.x, (vertex_y - min.y)/size.y);
		}
		mesh.uv = uvs;
		
		mesh.RecalculateNormals();
		mf.mesh = mesh;
	}
}
