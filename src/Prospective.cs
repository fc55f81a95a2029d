/*
 * Scales the object by its height: MaxSize at y = -MapHeight and MinSize at y = MapHeight,
 * linearly in between, while keeping the sign of any x mirroring.
 */
using UnityEngine;

public class Prospective : MonoBehaviour {

	public float MaxSize;
	public float MinSize;
	public float MapHeight;

	// Update is called once per frame
	void Update () {
		if (MaxSize == 0f)
			return;
		var pos = transform.position;
		var scale = transform.localScale;
		var newScaleFactor = MaxSize - (MapHeight + pos.y) / (2*MapHeight) * (MaxSize - MinSize);
		if (newScaleFactor != scale.y) {
			transform.localScale = new Vector3(scale.x > 0 ? newScaleFactor : -newScaleFactor, newScaleFactor, 1f);
		}
	}
}
