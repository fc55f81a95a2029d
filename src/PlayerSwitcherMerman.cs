/*
 * Sets the "arm" object's sprite and this object's body sprite from arrays indexed by the current
 * player in PlayerState.
 */
using UnityEngine;

public class PlayerSwitcherMerman : MonoBehaviour {

    public Sprite[] bodySprites;
    public Sprite[] armSprites;

    GameObject arm;
    


	void Start () {
        var armSprite = armSprites[Global<PlayerState>.Instance.ActualPlayer];
        this.arm = GameObject.Find("arm");
        this.arm.GetComponent<SpriteRenderer>().sprite = armSprite;

        GetComponent<SpriteRenderer>().sprite = bodySprites[Global<PlayerState>.Instance.ActualPlayer];
	}        
}
