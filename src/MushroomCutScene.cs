/*
 * Plays the mushroom cutscene, which lights one circle for each switch set in SwitchList. With no
 * switch set, it shows an explanation and sends the player to the first circle minigame. Otherwise
 * it animates the newest lit circle, then fades and teleports to TargetMapName.
 */
using System.Collections;
using UnityEngine;

public class MushroomCutScene : MonoBehaviour
{
	public GameObject[] lights;
	public GameObject[] glows;
	public GameObject[] particles;
	public int[] SwitchList;
	public string TargetMapName = "Middle";

	private TranslationManager _translation;

	public TranslationManager Translation
	{
		get
		{
			return _translation ? _translation : _translation = GetComponent<TranslationManager>();
		}
	}

	void Start ()
	{
		// Screens narrower than 1.6, such as 4:3 at 1.33, squeeze Elements horizontally to 83%.
		if ((float) Screen.width / (float) Screen.height < 1.6f)
		{
			var elements = GameObject.Find("Elements");
			elements.transform.localScale = new Vector2(0.83f, elements.transform.localScale.y);
		}
		var lastOne = SetupCircles();

		if (lastOne == -1)
		{
			StartCoroutine(AnimatePlayerExplanation());
			return;
		}
		StartCoroutine(AnimateCircleAndTeleport(lastOne));
	}

	IEnumerator AnimatePlayerExplanation()
	{
		yield return new WaitForSeconds(2f);
		var firstMessage = Translation.StringByIndex[0];
		var speaker = GameObject.Find("Speaker");
		yield return StartCoroutine(MessageFacade.Instance.SetDialogue(speaker, firstMessage));
		iTween.ColorTo(lights[0], iTween.Hash("color", new Color(1f,1f,1f, 0.7f)));
		particles[0].SetActive(true);
		yield return new WaitForSeconds(2f);
		// Switch 931 is set before leaving for CircleMinigame1.
		Global<Interpreter>.Instance.SetSwitch(931, 1);
		yield return StartCoroutine(Global<Globals>.Instance.Teleport("CircleMinigame1"));
	}

	IEnumerator AnimateCircleAndTeleport(int current)
	{
		// Waits one frame before the timed sequence starts.
		yield return 0;
		yield return new WaitForSeconds(1);
		GlobalBehaviour<MusicManager>.Instance.PlaySound("mushroom");
		iTween.ColorTo(lights[current], Color.white, 2);
		yield return new WaitForSeconds(1);
		iTween.ColorTo(glows[current], Color.white, 2);
		yield return new WaitForSeconds(2);
		// After fading to white, the glow pulses between white and half alpha.
		iTween.ColorTo(glows[current], iTween.Hash("color", new Color(1f,1f,1f, 0.5f), "looptype", "pingPong"));
		yield return new WaitForSeconds(1);
		yield return StartCoroutine(Cover.Instance.FadeIn(2, Color.white, true));
		yield return StartCoroutine(Cover.Instance.FadeTo(1, Color.black));
		GlobalBehaviour<LoadingCanvas>.Instance.Enabled = true;
		yield return Global<Globals>.Instance.InstantTeleport(TargetMapName);
	}

	int SetupCircles()
	{
		int last = -1;
		for(int i = 0; i < lights.Length; i++)
		{
			// lights, glows, particles and SwitchList are read by the same index, so each needs at
			// least lights.Length entries.
			if(Global<Interpreter>.Instance.GetSwitch(SwitchList[i]) > 0){
				last = i;
			} else {
				particles[i].SetActive(false);
				lights[i].GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0);
				glows[i].GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0);
			}
		}
		// The newest lit circle is made transparent again so AnimateCircleAndTeleport can fade it
		// in, while the earlier lit glows pulse.
		if (last != -1)
		{
			lights[last].GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0);
			glows[last].GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0);
			particles[last].SetActive(true);
			for(int i = 0; i < last; i++)
			{
				iTween.ColorTo(glows[i], iTween.Hash("color", new Color(1,1,1,0.5f), "looptype", "pingPong"));
			}
		}
		return last;
	}
}
