/*
 * Two coroutines turn what is on screen into a flat mesh and then shatter it into physics-driven
 * triangles through SplitMeshIntoTriangles on a child object. ExplodeObject copies the parent
 * sprite's pixels into a texture on the child mesh and lays the mesh over the sprite. It then
 * splits the mesh into fading pieces while world gravity is briefly weakened. Explode instead
 * captures the whole screen into the mesh, sizes it to the orthographic camera view and deletes
 * most sprites. It then splits the mesh without fading. GameOver.Go runs Explode on a freshly
 * instantiated object.
 */
using UnityEngine;
using System.Collections;

public class BreakBuild : MonoBehaviour {
	
	public IEnumerator ExplodeObject () {
		yield return new WaitForSeconds(0.1f);
		yield return new WaitForEndOfFrame();
		
		//Get parameters of target sprite
		SpriteRenderer renderer = GetComponentInParent<SpriteRenderer>();
		// Hiding the sprite leaves only the textured mesh visible, so the swap is not seen.
		renderer.enabled = false;
		
		Sprite sprite = renderer.sprite;
		// textureRect is the sprite's area inside its texture, which may be an atlas, so only that
		// region is copied; GetPixels needs the texture to be readable.
		Texture2D croppedTexture = new Texture2D((int)sprite.textureRect.width, (int)sprite.textureRect.height);
		Color[] pixels = sprite.texture.GetPixels(
			(int)sprite.textureRect.x, 
            (int)sprite.textureRect.y, 
            (int)sprite.textureRect.width, 
            (int)sprite.textureRect.height);
		croppedTexture.SetPixels(pixels);
		croppedTexture.Apply();
		
		//Replace parameters of the object with fragment
		MeshRenderer meshRenderer = GetComponentInChildren<MeshRenderer>();
		transform.position = renderer.bounds.center;
		float width = renderer.bounds.size.x;
		float height = renderer.bounds.size.y;
		// The mesh's world bounds are divided into the sprite's world size. Example: a mesh 0.5
		// units wide at unit scale under a sprite 2 units wide gets x scale 4. The ratio only
		// comes out right while the current scale is one.
		transform.localScale = new Vector3(width / meshRenderer.bounds.size.x, height / meshRenderer.bounds.size.y, 1f);
		meshRenderer.material = renderer.material;
		meshRenderer.material.mainTexture = croppedTexture;
		meshRenderer.enabled = true;
		// Adding 1000 to the sprite's order draws the fragment above neighbours on the same
		// sorting layer.
		meshRenderer.sortingOrder = renderer.sortingOrder + 1000;
		meshRenderer.sortingLayerID = renderer.sortingLayerID;

		//Make it harder to fall
		Physics.gravity = Vector3.down * 2f;
		
		// Blocks until every triangle has been spawned; the gravity change above affects all
		// rigidbodies in the scene until the reset below.
		yield return StartCoroutine(
			GetComponentInChildren<SplitMeshIntoTriangles>().SplitMesh(true));
		
		yield return new WaitForSeconds(1f);
		
		Physics.gravity = Vector3.down * 9.8f;
	}

	public IEnumerator Explode () {
		yield return new WaitForSeconds(0.1f);
		
		MeshRenderer meshRenderer = GetComponentInChildren<MeshRenderer>();
		
		//Take a screenshot
		Texture2D texture = new Texture2D(
			Screen.width,
			Screen.height,
			TextureFormat.RGB24,
			true
		);
		// ReadPixels has to run after the frame has finished rendering, so the capture waits for
		// end of frame first.
		yield return new WaitForEndOfFrame();
		texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		yield return new WaitForEndOfFrame();
		texture.Apply();
		yield return new WaitForEndOfFrame();
		
		float screenRatio = (float)Screen.width / (float)Screen.height;
		float height = Camera.main.orthographicSize * 2f;
		// The orthographic size is half the view height. Example: size 5 on a 16:9 screen gives a
		// view of 10 by about 17.8 units, and the mesh is scaled to cover it.
		transform.localScale = new Vector3((height * screenRatio) / meshRenderer.bounds.size.x, height / meshRenderer.bounds.size.y, 1f);
		
		meshRenderer.material.mainTexture = texture;
		meshRenderer.enabled = true;
		
		//Delete every sprite from the game
		SpriteRenderer[] sprites = FindObjectsOfType<SpriteRenderer>();
		for (int i = 0; i < sprites.Length; i++) {
			SpriteRenderer sprite = sprites[i];
			// Objects named Player, Black and iconSprite are kept. Every other sprite object is
			// destroyed, because the screenshot already shows them.
			switch (sprite.gameObject.name) {
				case "Player":
					Transform t = sprite.transform;
					Destroy(sprites[i].GetComponent<SpriteOrdering>());
					// The player is moved to z 1 and its sorting is reset to layer 0, order 0.
					t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, 1f);
					sprite.sortingLayerID = 0;
					sprite.sortingOrder = 0;
					break;
				case "Black":
				case "iconSprite":
					break;
				default:
					Destroy(sprite.gameObject);
					break;				
			}
		}
		
		// Destroy only takes effect at the end of the frame, so waiting one frame lets the sprites
		// vanish before the split starts.
		yield return 0;
		
		yield return StartCoroutine(
			GetComponentInChildren<SplitMeshIntoTriangles>().SplitMesh(false));
	}
	
}
