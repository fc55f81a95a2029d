/*
 * Row of rating stars. Every frame it lights stars up to the one under the mouse, or up to the
 * stored value when no star is hovered. A left click on a star stores its one-based index and
 * raises OnRating.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class RatingStars : MonoBehaviour {

	[System.Serializable]
	public class RatingEvent : UnityEvent<int> { }

	[System.Serializable]
	public class Star
	{
		public Image Component;
		public Sprite DisabledSprite;
		public Sprite EnabledSprite;
	}

	public RatingEvent OnRating;
	public Star[] Stars;
	
	public int value
	{
		get;
		private set;
	}

	// Update is called once per frame
	void Update () {
		// Starting from value - 1 means a value of 0 gives -1, which lights no stars.
		int i = value - 1;
		bool hit = false;
		for (int k = 0; k < Stars.Length; k++)
		{
			Star s = Stars[k];
			// The first star in array order that contains the mouse wins.
			if (RectTransformUtility.RectangleContainsScreenPoint(s.Component.rectTransform, Input.mousePosition))
			{
				i = k;
				hit = true;
				break;
			}
		}

		for (int j = 0; j < Stars.Length; j++)
		{
			// Hovering the third star (k = 2) lights indices 0 to 2 and dims the rest.
			Stars[j].Component.sprite = j <= i ? Stars[j].EnabledSprite : Stars[j].DisabledSprite;
		}

		if (hit && IControl.GetMouseButtonDown(0))
		{
			value = i+1;
			OnRating.Invoke(value);
		}
	}
}
