/*
 * Fades three figures in together, then moves on: all start fully transparent, and a second later
 * each fades to white over two seconds. One second after the fades, it teleports to "Princess".
 */
using UnityEngine;
using System.Collections;

public class Man1 : MonoBehaviour {
	
	public GameObject Man2;
	public GameObject Man3;
	// Use this for initialization
	void Start () {
	//  Start in transparency
		GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0);
		Man2.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0);
		Man3.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0);

		StartCoroutine(FadeIn());
	}

	private IEnumerator FadeIn()
	{
		yield return new WaitForSeconds(1);
		StartCoroutine(Global<Globals>.Instance.FadeSpriteTo(gameObject, Color.white, 2, false));
		StartCoroutine(Global<Globals>.Instance.FadeSpriteTo(Man3, Color.white, 2, false));
		// All three fades last two seconds, so waiting on the last one waits for all.
		yield return StartCoroutine(Global<Globals>.Instance.FadeSpriteTo(Man2, Color.white, 2, false));

		yield return new WaitForSeconds(1);

		yield return StartCoroutine(Global<Globals>.Instance.Teleport("Princess"));
	}
}
