/*
 * Exposes the first sprite as the icon, or null when none.
 */
using UnityEngine;

public class MessageIcon : MonoBehaviour {
	public Sprite[] MessageIcons;
	public virtual Sprite Icon {
		get {
			if (MessageIcons.Length > 0 ) return MessageIcons[0];
			return null;
		}
	}
}
