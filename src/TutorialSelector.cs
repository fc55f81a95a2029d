/*
 * Places a focus rectangle on a canvas. The canvas fades in to 0.7 alpha when first shown, and
 * fades out to 0 before it is disabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TutorialSelector : SingletonBehaviour<TutorialSelector>
{
	public RectTransform FocusElement;

	private Canvas canvas; 
	private CanvasGroup canvasGroup;

	public override void Awake()
	{
		base.Awake();
		canvas = GetComponent<Canvas>();
		canvasGroup = GetComponent<CanvasGroup>();
	}

	public void Setup(Vector2 position, Vector2 size)
	{
		// This form does not wait for the fade and centres both anchors at 0.5.
		StartCoroutine(Setup(position, size, Vector2.one*0.5f, Vector2.one*0.5f));
	}

	public IEnumerator Setup(Vector2 position, Vector2 size, Vector2 anchorMin, Vector2 anchorMax)
	{
		FocusElement.anchoredPosition = position;
		FocusElement.sizeDelta = size;

		FocusElement.anchorMin = anchorMin;
		FocusElement.anchorMax = anchorMax;

		if(!canvas.enabled)
		{
			canvasGroup.alpha = 0;
			canvas.enabled = true;
			// WaitUntil checks the predicate once per frame, so alpha rises 0.05 per frame and
			// reaches 0.7 in about 14 frames.
			yield return new WaitUntil(() => 
			{
				canvasGroup.alpha += 0.05f;
				return canvasGroup.alpha >= 0.7f; 
			});	
		}
		else
			yield return 0;
	}

	public IEnumerator Hide()
	{
		// Alpha drops 0.05 per frame from its current value, and the canvas is disabled only after
		// it reaches 0.
		yield return new WaitUntil(() => 
		{

			canvasGroup.alpha -= 0.05f;
			return canvasGroup.alpha <= 0; 
		});

		canvas.enabled = false;
	}
}
