/*
 * Overlays a glowing copy on a target SpriteRenderer. EnableOn moves this object onto the target's
 * parent, copies its sprite with a flat text shader, scales a shared scene glow sprite to the
 * target's height, fades both in and then hides the target. DisableOn re-shows the target and
 * fades the copy and glow out. Both go through FadeTo and lazily cached glow and particle lookups.
 */
using System.Collections;
using UnityEngine;

public class GlowingSprite : MonoBehaviour {

	public IEnumerator EnableOn(SpriteRenderer renderer, float time, bool particles = true){
		// Particles are stopped here but are still re-sorted in the loop below.
		if(!particles){
			StopParticles();
		}
		foreach(ParticleSystem p in Particles){
			p.GetComponent<Renderer>().sortingLayerID = renderer.sortingLayerID;
			// Sorting one order above the target draws the particles in front of it.
			p.GetComponent<Renderer>().sortingOrder = renderer.sortingOrder + 1;
		}
		transform.parent = renderer.transform.parent;
		transform.localPosition = renderer.transform.localPosition;
		transform.localScale = renderer.transform.localScale;

		for(int i = 0; i < transform.childCount; i++){
			// A parent x scale of -2 or 0 gives children (-1,1,1); any positive value gives
			// (1,1,1).
			if(renderer.transform.parent.localScale.x > 0){
				transform.GetChild(i).transform.localScale = new Vector3(1, 1, 1);
			} else {
				transform.GetChild(i).transform.localScale = new Vector3(-1, 1, 1);
			}
		}
		Shader shaderGUItext = Shader.Find("GUI/Text Shader");
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = renderer.sprite;
		spriteRenderer.material.shader = shaderGUItext;
		spriteRenderer.sortingLayerID = renderer.sortingLayerID;
		spriteRenderer.sortingOrder = renderer.sortingOrder + 1;
		spriteRenderer.color = new Color(1,1,1,0);
		Glow.color = new Color(1,1,1,0);
		Glow.sortingLayerID = renderer.sortingLayerID;
		Glow.sortingOrder = renderer.sortingOrder;
		float scale = renderer.bounds.size.y / Glow.bounds.size.y;
		Glow.transform.localScale = new Vector3(scale, scale, 1);
		// The copy fades in parallel; only the glow fade is awaited before the target is hidden.
		this.StartCoroutine (this.FadeTo (spriteRenderer, Color.white, 0.5f));
		yield return this.StartCoroutine (this.FadeTo (Glow, new Color (1, 1, 1, 0.7f), time));
		renderer.enabled = false;
	}

	public void UpdateSprite(SpriteRenderer renderer){
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = renderer.sprite;
	}

	public void StopParticles(){
		foreach(ParticleSystem p in Particles){
			p.Stop();
		}
	}

	public void DestroyGlow(){
		Destroy(Glow);
	}

	public IEnumerator DisableOn(SpriteRenderer renderer, float time){
		renderer.enabled = true;
		StopParticles();
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		if (Glow) {
			this.StartCoroutine (this.FadeTo (Glow, new Color (1, 1, 1, 0), 0.5f));
		}
		yield return this.StartCoroutine (this.FadeTo (spriteRenderer, new Color (1, 1, 1, 0), time));
	}

	IEnumerator FadeTo(SpriteRenderer renderer, Color endColor, float time){
		float count = 0;
		Color startColor = renderer.color;
		// If time is zero or less the loop is skipped and endColor is set at once.
		while(count < time){
			renderer.color = Color.Lerp (startColor, endColor, count / time);
			count += Time.deltaTime;
			yield return 0;
		}
		renderer.color = endColor;
	}

	private SpriteRenderer _glow;
	private SpriteRenderer Glow {
		get {
			if (_glow) {
				return _glow;
			} else {
				// Runs only while the cache is empty or its object has been destroyed.
				_glow = GameObject.Find ("glow_gameover").GetComponent<SpriteRenderer> ();
				return _glow;
			}
		}
	}
	
	private ParticleSystem[] _particles;
	private ParticleSystem[] Particles {
		get {
			// Cached on first use, so particle systems added later are missed.
			if(_particles != null){
				return _particles;
			} else {
				_particles = this.GetComponentsInChildren<ParticleSystem>();
				return _particles;
			}
		}
	}

}
