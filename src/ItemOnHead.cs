using UnityEngine;

/// <summary>
/// Shows the selected item inside a container over the player whenever it is not idling.
/// </summary>
public class ItemOnHead : MonoBehaviour {

	public ItemInHand ItemsSource;
	public SpriteRenderer ItemContainerSprite;
	public SpriteRenderer ItemSprite;
	private PlayerController controller;

	void Start () {
		controller = GetComponentInParent<PlayerController> ();
	}
	
	// Update is called once per frame
	void LateUpdate () {
		var item = Global<Interpreter>.Instance.GetItem ();
		var shouldBeVisible = !Global<Interpreter>.Instance.Idling && item >= 0;
		ItemContainerSprite.enabled = ItemSprite.enabled = shouldBeVisible;
		if (shouldBeVisible) {
			// use controller.FacingLeft because it flips it two frames before need it
			transform.localScale = controller.FacingLeft ? new Vector3(-1, 1, 1) : Vector3.one;
			ItemSprite.sprite = ItemsSource.ItemSprites [item];
			// Half of the fitting scale. Example: a 2x1 item in a 1x1 container fits at 0.5 and is
			// shown at 0.25.
			ItemSprite.transform.localScale = ScaleFitBounds(ItemSprite.sprite.bounds, ItemContainerSprite.sprite.bounds) * 0.5f * Vector3.one;
			ItemSprite.transform.localPosition = -ItemSprite.sprite.bounds.center;
		}
	}

	/// <summary>
	/// The smaller ratio keeps both axes inside the container. A zero-size axis divides to
	/// infinity, so the other axis decides.
	/// </summary>
	float ScaleFitBounds(Bounds objectBounds, Bounds containerBounds) {
		// Should return minimal of two scales
		return Mathf.Min (containerBounds.size.x / objectBounds.size.x, containerBounds.size.y / objectBounds.size.y);
	}
}
