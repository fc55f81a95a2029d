/*
 * Adds scripted steps to the princess character. When the condition in Start holds for this
 * object's XMLInterpreter id, it hides the player sprite, places the player at a fixed point and
 * turns off the OpenItems and Suggestions objects. Kiss runs KissController's cut-scene. BlackKiss
 * covers the screen and animates a heart along the "heart" path, then restores it and grants an
 * achievement. GoToCredits covers the screen, removes the UI and loads "Credits".
 */
using UnityEngine;
using System.Collections;

public class PrincessBehaviour : CharacterBehavior {
	void Start()
	{
		// Location of the player in the bed with the princess
		if (Evaluator.EvalCondition("_[2]", GetComponent<XMLInterpreter>().id))
		{
			Globals.PlayerSprite.GetComponent<Renderer>().enabled = false;
			Globals.Player.transform.position = new Vector3(-5.13f, -3.91f, 0);
			GameObject.Find("OpenItems").SetActive(false);
			GameObject.Find("Suggestions").SetActive(false);
		}
	}

	private IEnumerator Kiss()
	{
		yield return StartCoroutine(KissController.Instance.StartScene());
	}

	private IEnumerator BlackKiss()
	{
		yield return StartCoroutine(Cover.Instance.FadeIn(1, true));
		GlobalBehaviour<MusicManager>.Instance.PlaySound("open_path", Params.Put("fade", true, "volumeDown", 0));
		yield return new WaitForSeconds(1);
		GameObject heart = GameObject.Find("heart");
		heart.GetComponent<Renderer>().enabled = true;
		CameraFollow.Instance.GetControl();
		CameraFollow.Instance.transform.position = new Vector3(0, 0, -10);
		// The heart starts at half size, and ScaleTo below grows it to full size in 0.5 s while
		// the two-second move runs.
		heart.transform.localScale = Vector3.one * 0.5f;
		Vector3 heartPosition = heart.transform.position;
		// These values are captured after the scale is set, so the restore puts the heart back at
		// half size.
		Vector3 heartScale = heart.transform.localScale;
		iTween.MoveTo(heart,iTween.Hash("path",iTweenPath.GetPath("heart"),"time",2,"easeType",iTween.EaseType.easeOutQuad));
		iTween.ScaleTo(heart, iTween.Hash("scale", new Vector3(1,1,1), "time", 0.5f, "easeType", iTween.EaseType.linear));
		// Alpha 0 is set before the 0.1 s fade so the heart appears from invisible.
		heart.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0);
		yield return StartCoroutine(Global<Globals>.Instance.FadeSpriteTo(heart, new Color(1, 1, 1, 1), 0.1f, true));
		yield return new WaitForSeconds(0.4f);
		yield return StartCoroutine(Global<Globals>.Instance.FadeSpriteTo(heart, new Color(1, 1, 1, 0), 1, true));
		yield return new WaitForSeconds(1);
		CameraFollow.Instance.ResetControl();
		heart.GetComponent<Renderer>().enabled = false;
		yield return new WaitForSeconds(0.2f);
		heart.transform.position = heartPosition;
		heart.transform.localScale = heartScale;

		yield return StartCoroutine(Cover.Instance.FadeOut(1, true));
		Achievements.GiveAchievement("mario");	
	}

	private IEnumerator GoToCredits()
	{
		yield return StartCoroutine(Cover.Instance.FadeIn(2, true));
		DestroyImmediate (GameObject.Find ("UI"));
		GlobalBehaviour<LoadingCanvas>.Instance.Enabled = true;
		yield return Global<Globals>.Instance.InstantTeleport("Credits");
	}
}
