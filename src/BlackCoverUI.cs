/*
 * Drives a full-screen UI image that covers the scene. It starts opaque black and fades out, and
 * the overridden fade methods change its color once per frame as coroutines. Fades that bring the
 * cover in move it to the end of its sibling list so it draws over its siblings. A finished
 * fade-out moves it to the front so it draws behind them. SetOverUI switches the canvas sorting
 * layer between "UI" and the layer recorded at start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BlackCoverUI : Cover {

	string initialSortingLayerName;
	Image image;
	
	void Start () 
	{
		transform.SetAsLastSibling();
		image = GetComponent<Image> ();
		image.color = new Vector4 (0, 0, 0, 1);

		// Recorded here so that SetOverUI(false) can restore the canvas to the layer it started
		// on.
		initialSortingLayerName = image.canvas.sortingLayerName;
		StartCoroutine(FadeOut(1));
	}

	public override void SetOverUI (bool over)
	{
		image.canvas.sortingLayerName = over ? "UI" : initialSortingLayerName;
	}

	/// <summary>
	/// Ends exactly at the target color, because the loop may stop before count reaches time.
	/// </summary>
	public override IEnumerator FadeTo(float time, Color color)
	{
		transform.SetAsLastSibling(); 
		float count = 0;
		Color startColor = image.color;
		while (count < time)
		{
			// count / time runs from 0 toward 1; for example, with time 2 and 0.5 s elapsed, the
			// color is a quarter of the way from start to target.
			image.color = Color.Lerp(startColor, color, count / time);
			count += Time.deltaTime;
			yield return 0;
		}
		image.color = color;
	}

	public override void SetColor(Color color)
	{
		image.color = color;
	}

	public override IEnumerator FadeIn(float seconds, Color color, bool reset = true)
	{
		transform.SetAsLastSibling(); 
		var opacity = 0.0f;
		// The alpha step per 60 fps frame is 1/(60*seconds); the last frame clamps to full alpha.
		var step = 0.016666668f/seconds;
		while(opacity < 1.0f) {
			image.color = new Color(color.r, color.g, color.b, opacity);
			opacity += step;
			yield return 0;
		}
		image.color = new Color(color.r, color.g, color.b, 1.0f);
	}

	public override IEnumerator FadeOut(float seconds, Color color, bool reset = true)
	{
		var opacity = 1.0f;
		// Uses the same per-frame step as FadeIn, so the fade lasts about 60 * seconds frames
		// whatever the real frame rate is.
		var step = 0.016666668f/seconds;
		while(opacity > 0.0f) {
			image.color = new Color(color.r, color.g, color.b, opacity);
			opacity -= step;
			yield return 0;
		}
		image.color = new Color(color.r, color.g, color.b, 0.0f);
		// Once the cover is transparent it is sent behind its siblings, so it no longer draws over
		// them.
		transform.SetAsFirstSibling();
	}
}
