/*
 * Copies Color onto the referenced TextMeshPro text every frame, so whatever animates Color drives
 * the text.
 */
using UnityEngine;
using TMPro;

public class ColorDelegator : MonoBehaviour {
	
	public TextMeshProUGUI Reference;
	public Color Color;
	
	void Update () {
		this.Reference.color = this.Color;
	}
	
}
