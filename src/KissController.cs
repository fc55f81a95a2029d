/*
 * Plays the kiss cut-scene and then leaves for the "SceneUnfreeze" scene. Start hides every child
 * sprite. StartScene fades the music, covers the screen, shows the sprites and moves the camera to
 * the origin. After uncovering, it moves the second child along the "kiss_prince" path. It then
 * fades to white, hides the sprites and sets the KISSPRINCESS switch to 1. Afterwards it
 * re-evaluates the sleeping and awake princess objects, hides the player, returns the camera,
 * destroys the UI and teleports.
 */
using UnityEngine;
using System.Collections;

public class KissController : SingletonBehaviour<KissController> {
	private SpriteRenderer[] images;
	void Start()
	{
		images = GetComponentsInChildren<SpriteRenderer>();
		foreach (var image in images)
		{
			image.enabled = false;
		}
	}

	public IEnumerator StartScene()
	{
		GlobalBehaviour<MusicManager>.Instance.FadeOut(1, 0);

		yield return StartCoroutine(Cover.Instance.FadeIn(2, true));

		GlobalBehaviour<MusicManager>.Instance.PlaySound("jingle");
		foreach (var image in images)
			image.enabled = true;
		CameraFollow.Instance.GetControl();
		CameraFollow.Instance.transform.position = new Vector3(0, 0, -10);

		yield return new WaitForSeconds(1);

		StartCoroutine(Cover.Instance.FadeOut(2, true));

		yield return new WaitForSeconds(0.5f);
	
		// The moved object is picked by child index 1, so the child order matters.
		iTween.MoveTo(transform.GetChild(1).gameObject, iTween.Hash("path", iTweenPath.GetPath("kiss_prince"), "time", 2.5f, "easeType", iTween.EaseType.linear));

		yield return new WaitForSeconds(2.5f);

		// Setting transparent white first makes the cover fade to white from nothing.
		Cover.Instance.SetColor(new Color(1, 1, 1, 0));
		yield return StartCoroutine(Cover.Instance.FadeTo(2, Color.white));
		
		foreach (var image in images)
			image.enabled = false;
		Global<Interpreter>.Instance.SetSwitch((int)GlobalSwitches.SwitchId.KISSPRINCESS, 1);
		// These re-evaluations come after the switch is set.
		GameObject.Find("PrincessAwake").GetComponent<HideIf>().EvaluateCondition(null, null);
		GameObject.Find("PrincessSleeping").GetComponent<HideIf>().EvaluateCondition(null, null);
		Globals.PlayerSprite.GetComponent<Renderer>().enabled = false;
		CameraFollow.Instance.ResetControl();

		yield return new WaitForSeconds(2);
		DestroyImmediate(GameObject.Find("UI"));
		GlobalBehaviour<LoadingCanvas>.Instance.Enabled = true;
		yield return Global<Globals>.Instance.InstantTeleport("SceneUnfreeze");
	}
}
