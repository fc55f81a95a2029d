/*
 * Go runs the whole game-over sequence on the player object, which needs a SpriteRenderer and an
 * Animator. It fades the music and switches the interpreter to event state. A Crush prefab centred
 * on the camera then shatters the screen through BreakBuild.Explode, and the camera pans to the
 * player. The translated message and a glow transformation follow. Finally it records the death,
 * resets the current area's puzzle state, restores items, saves and teleports to FirstMap.
 * ResetSwitches chooses the area from the first active area switch. Translation fetches and caches
 * the required TranslationManager.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (TranslationManager))]
public class GameOver : MonoBehaviour {

	public GameObject Crush;
	public GameObject Particles;

	private TranslationManager _translation;
	public TranslationManager Translation {
		get {
			// Unity's bool conversion is false for null and for destroyed objects, so a destroyed
			// cached reference is fetched again.
			if((_translation))
				return _translation;
			else
				return _translation = GetComponent<TranslationManager>();
		}
	}
	
	public IEnumerator Go () {
		// The interpreter shouldn't be running
		GlobalBehaviour<MusicManager>.Instance.FadeOut(1f);
		yield return 0;
		Interpreter.Instance.State = Interpreter.STATE.EVENT;
		
		//Destroy the GUIs
		Destroy(GameObject.Find("OnMapIcons"));
		
		//Instantiate every needed animation of falling building
		Interpreter.Instance.SetSwitch(770, 1);
		
		GameObject crush = Instantiate(Crush);
		// Only x and y follow the camera; the prefab keeps its own z so the screenshot mesh covers
		// the current view.
		crush.transform.position = new Vector3(Camera.main.transform.position.x,
		                    					Camera.main.transform.position.y,
		                    					crush.transform.position.z);
		                    					
		GlobalBehaviour<MusicManager>.Instance.PlaySound("glass_crash");
		yield return StartCoroutine(crush.GetComponent<BreakBuild>().Explode());

		yield return new WaitForSeconds(1.5f);
		// The pan is not awaited, so it runs while the message fades in half a second later.
		StartCoroutine(MoveCamera(1.5f));
		yield return new WaitForSeconds(0.5f);
		
		//Fade in the "GameOver" message
		MessageFacade messages = MessageFacade.Instance;
		yield return StartCoroutine(messages.SetGlobalMessage(Translation["gameover"]));

		yield return new WaitForSeconds(0.5f);
		GlobalBehaviour<MusicManager>.Instance.PlaySound("mushroom");
		
		GameObject particles = Instantiate(Particles);
		GlowingSprite glowingSprite = particles.GetComponent<GlowingSprite>();
		SpriteRenderer playerRenderer = GetComponent<SpriteRenderer>();
		yield return StartCoroutine(glowingSprite.EnableOn(playerRenderer, 0.5f, true));
		
		yield return new WaitForSeconds(1.5f);
		
		glowingSprite.StopParticles();
		yield return StartCoroutine(Cover.Instance.FadeIn(0.2f, Color.white));
		// The renderer is re-enabled while the white cover hides the sprite swap.
		playerRenderer.enabled = true;
		
		//Change the sprite into a spirit sprite
		GetComponent<Animator>().Play("IdleTransformed" + (PlayerState.Instance.ActualPlayer+1));
		// The short wait lets the new animation state show on the renderer before UpdateSprite
		// reads it.
		yield return new WaitForSeconds(0.1f);
		glowingSprite.UpdateSprite(playerRenderer);
		glowingSprite.DestroyGlow();

		yield return StartCoroutine(Cover.Instance.FadeOut(0.8f, Color.white));
		yield return StartCoroutine(glowingSprite.DisableOn(playerRenderer, 0.5f));

		yield return new WaitForSeconds(1f);
		yield return StartCoroutine(messages.UnsetGlobalMessage());
		yield return StartCoroutine(Cover.Instance.FadeIn());
		
		PlayerState.Instance.die();
		
		ResetSwitches();
		
		PlayerState.Instance.RecoverItems();
		// Saving comes after the death count, switch reset and item recovery, so all of them end
		// up in the save.
		SaveSyncManager.Save();
		
		//Destroy the GUIs
		DestroyImmediate(GameObject.Find("UI"));
		
		//Restart the background music of the scene
		GlobalBehaviour<MusicManager>.Instance.Restart();
		GlobalBehaviour<LoadingCanvas>.Instance.Enabled = true;
		
		//Teleport to the initial scene
		yield return TeleportManager.Teleport("FirstMap");
	}

	private void ResetSwitches() {
		Interpreter i = Interpreter.Instance;
		int deathNumberGlobalVariable = 700;
		// The branches are checked in order and only the first active switch applies. Each branch
		// clears that area's puzzle state and selects its own death counter, 700 to 703.
		if (i.GetSwitch(544) == 1) { // EX Illusionary map
			i.SetSwitch(612, 0); //  Lower trap
			i.SetSwitch(611, 1);
			i.SetVariable(20, 0); // Trap steps
			deathNumberGlobalVariable = 703;
		} else if (i.GetSwitch(462) == 1) { // EX Old Bridge
			i.SetVariable(300, 0); // Trap presses
			i.SetVariable(526, 0); // Cave presses
			deathNumberGlobalVariable = 702;
		} else if (i.GetSwitch(371) == 1) { // EX Storage room
			i.SetSwitch(406, 0);
			i.SetSwitch(407, 0);
			i.SetSelfSwitch(3, 2, InterpreterEvent.SELF_SWITCH_ID.A, 0);
			i.SetSelfSwitch(4, 2, InterpreterEvent.SELF_SWITCH_ID.B, 0); // Enter switch
			i.SetSelfSwitch(3, 2, InterpreterEvent.SELF_SWITCH_ID.C, 0);
			i.SetVariable(11, 0);
			i.SetVariable(12, 0);
			i.SetVariable(13, 0);
			i.SetVariable(14, 0);
			i.SetVariable(15, 0);
			i.SetVariable(16, 0);
			deathNumberGlobalVariable = 701;
		} else { //game over map
			deathNumberGlobalVariable = 700;
		}
		
		Evaluator.EvalOperation("V["+deathNumberGlobalVariable.ToString()+"]+=1");

		// Because of >=, the third death in the same area grants the achievement and every later
		// death requests it again.
		if (i.GetVariable(deathNumberGlobalVariable) >= 3) {
			Achievements.GiveAchievement("hate");
		}
	}

	/// <summary>
	/// Blends from the current colour toward endColor by elapsed time over time. Example: time 1 at
	/// half-way gives the midpoint colour.
	/// </summary>
	private IEnumerator FadeTo(SpriteRenderer renderer, Color endColor, float time) {
		float count = 0;
		Color startColor = renderer.color;
		while (count < time) {
			renderer.color = Color.Lerp(startColor, endColor, count / time);
			count += Time.deltaTime;
			yield return 0;
		}
		
		renderer.material.color = endColor;
	}

	private IEnumerator MoveCamera(float time) {
		// CameraFollow is removed so it no longer overrides the tweened position; the camera keeps
		// its z.
		Destroy(Camera.main.GetComponent<CameraFollow>());
		Transform target = transform;
		Transform camera = Camera.main.transform;
		Vector3 destination = new Vector3(target.position.x, target.position.y, camera.position.z);

		iTween.MoveTo(camera.gameObject, iTween.Hash(
			"position", destination,
			"easetype", "easeInOutQuad",
			"time", time,
			"delay", 0.1
		));
		
		// The wait covers only the tween time and not its 0.1 delay, so the coroutine ends just
		// before the camera stops.
		yield return new WaitForSeconds(time);
	}

}
