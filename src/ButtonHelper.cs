/*
 * Copies the sprite of this object's own Image onto the linked image when SetImage is called;
 * ScrollbarHandler calls it to show the current step.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonHelper : MonoBehaviour {
	public Image image;

	Image currentImage;

	// Use this for initialization
	void Awake () {
		currentImage = GetComponent<Image>();
	}
	
	public void SetImage()
	{
		image.sprite = currentImage.sprite;
	}
}
