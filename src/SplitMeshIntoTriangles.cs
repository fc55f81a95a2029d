/*
 * SplitMesh replaces this object's mesh with one GameObject per triangle, each with its own
 * three-vertex mesh, collider and rigidbody. The pieces are pushed outward by an explosion force
 * centred on this object and are destroyed after five to ten seconds. When fade is set, each piece
 * gets its own copy of this component running Fade. It waits one physics step after each submesh,
 * then hides and destroys the source object. The mesh needs normals and UVs for every vertex, and
 * the renderer needs a material for each submesh.
 */
using UnityEngine;
using System.Collections;

public class SplitMeshIntoTriangles : MonoBehaviour {
	
	/// <summary>
	/// The same three vertices are used twice with opposite winding, so each fragment stays visible
	/// from both sides under back-face culling.
	/// </summary>
	public static int[] triangle = { 0, 1, 2, 2, 1, 0 };

	public IEnumerator SplitMesh (bool fade) {
	  
	    //get the meshfilter and original mesh
	    MeshFilter MF = GetComponent<MeshFilter>();
	    MeshRenderer MR = GetComponent<MeshRenderer>();
	    Mesh M = MF.mesh;   
	   
	    //Get the vertices, normal, and UVs
	    Vector3[] verts = M.vertices;
	    Vector3[] normals  = M.normals;
	    Vector2[] uvs = M.uv;
	   
	   	//for each submesh in the mesh
	    for (int submesh = 0; submesh < M.subMeshCount; submesh++) {
	      
	    //get the indices of this submesh
	       int[] indices = M.GetTriangles(submesh);
	      
	        //for every triangle in this submesh
	        for (int i = 0; i < indices.Length; i += 3)
	        {
	           //create the new vertices, normals and uvs
	           Vector3[] newVerts = new Vector3[3];
	           Vector3[] newNormals = new Vector3[3];
	           Vector2[] newUvs = new Vector2[3];
	          
	           //for each vertex in this triangle
	           for(int n = 0; n < 3; n++) {
	               //get an index
	              int index = indices[i+n];
	             
	              //assign the vertices, normals and uvs
	              //to their new array
	              newVerts[n] = verts[index];
	              newUvs[n] = uvs[index];
	              newNormals[n] = normals[index];
	           }
	 
	           //Create mesh
	           Mesh mesh = new Mesh();
	           mesh.vertices = newVerts;
	           mesh.normals = newNormals;
	           mesh.uv = newUvs;                       
	           mesh.triangles = triangle;
	           
	           //Create object
	           GameObject GO = this.CreateTriangle();
	           MeshRenderer renderer = GO.AddComponent<MeshRenderer>();
	           // Each piece takes the material of the submesh it came from and the source's
	           // sorting, so it draws where the original did.
	           renderer.material = MR.materials[submesh];
	           renderer.sortingLayerID = MR.sortingLayerID;
	           renderer.sortingOrder = MR.sortingOrder;
	           
	           GO.AddComponent<MeshFilter>().mesh = mesh;
	           GO.AddComponent<BoxCollider>();
	           
	           Rigidbody body = GO.AddComponent<Rigidbody>();
	           // Force 135 at radius 30 from this object's centre; pieces nearer the centre are
	           // pushed harder.
	           body.AddExplosionForce(135f, transform.position, 30f);
	           
	           float lifeTime = 5f + Random.Range(0f, 5f);
	           if (fade) {
		           SplitMeshIntoTriangles fadeComponent = GO.AddComponent<SplitMeshIntoTriangles>();
		           fadeComponent.Invoke("Fade", 0.1f);
	           }
	           Destroy (GO, lifeTime);
	        }
	 
	        yield return new WaitForFixedUpdate();
	    }
	   
	    MR.enabled = false;
		Destroy (gameObject);
	}
	 
	private GameObject CreateTriangle () {
		GameObject GO = new GameObject();
		GO.transform.position = transform.position;
		GO.transform.rotation = transform.rotation;
		// Pieces become siblings of the source, sharing its parent's transform, and start at the
		// source's position and rotation.
		GO.transform.parent = transform.parent;
		GO.transform.localScale = Vector3.one;
		return GO;
	}
	
	public void Fade () {
		Renderer renderer = GetComponent<Renderer>();
		// renderer.material gives each piece its own material instance, so pieces fade
		// independently.
		Color lastColor = renderer.material.color;
		
		// Alpha drops by 0.1 every 0.1 seconds, so an opaque piece fades out in about one second.
		// The last step is clamped to exactly 0, and then the Invoke chain stops.
		float finalAlpha = lastColor.a - 0.1f;
		if (finalAlpha > 0) {
			renderer.material.color = new Color(lastColor.r, lastColor.g, lastColor.b, finalAlpha);
			this.Invoke("Fade", 0.1f);
		} else {
			renderer.material.color = new Color(lastColor.r, lastColor.g, lastColor.b, 0);
		}
	}
	
}
