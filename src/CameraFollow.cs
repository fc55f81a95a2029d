using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps the camera on subject, following only once the subject drifts past the margins. The result
/// is clamped to the map bounds, which are widened for narrow screens.
/// </summary>
public class CameraFollow : SingletonBehaviour<CameraFollow> {
	// The minimum and maximum values the camera can have.
	public Vector2 maxXAndY;
	public Vector2 minXAndY;
	/// <summary>
	/// Distance in the x axis the player can move before the camera follows.
	/// </summary>
	public float xMargin = 1f;
	// Distance in the y axis the player can move before the camera follows.
	public float yMargin = 1f;
	// How smoothly the camera catches up with its target movement in the x axis.
	public float xSmooth = 4f;
	// How smoothly the camera catches up with its target movement in the y axis.
	public float ySmooth = 4f;
	/// <summary>
	/// While true, FixedUpdate and LateUpdate skip tracking so they don't fight iTween moves.
	/// </summary>
	private bool remoteControl;
	private Camera cameraComponent;
	// Object the camera should follow.
	public Transform subject;

	void Start () {
		cameraComponent = GetComponent<Camera>();
		remoteControl = false;
		// If no player, set it
		if (subject == null) {
			subject = Globals.PlayerSprite.transform;
		}
		// Instantly set the camera's position
		transform.position = ClampPosition (subject.position.x, subject.position.y);
	}

	/// <summary>
	/// Switches the followed object, then waits until a frame moves the camera less than about 0.03
	/// units (sqrMagnitude 0.001), plus half a second. Callers can yield on it until the view
	/// settles. The first yield lets one tracking step run before the comparison.
	/// </summary>
	public IEnumerator SetSubject(GameObject subject) {
		this.subject = subject.transform;
		var oldPosition = transform.position;
		yield return null;
		while ((transform.position - oldPosition).sqrMagnitude > 0.001f ) {
			oldPosition = transform.position;
			yield return null;
		}
		yield return new WaitForSeconds (0.5f);
	}
	
	bool CheckXMargin ()
	{
		// Returns true if the distance between camera and player in the x position is greater than the xMargin.
		return Mathf.Abs (transform.position.x - subject.position.x) > xMargin;
	}

	bool CheckYMargin ()
	{
		// Returns true if the distance between camera and player in the y position is greater than the yMargin.
		return Mathf.Abs (transform.position.y - subject.position.y) > yMargin;
	}

	void FixedUpdate()
	{
		if (subject != null && !remoteControl) {
			TrackPlayer();
		}
	}

	void LateUpdate()
	{
		if (subject != null && !remoteControl) {
			TrackPlayer();
		}
	}

	/// <summary>
	/// With xSmooth 4 and a 0.02 s step, Lerp's t is 0.08, so the camera closes 8% of the remaining
	/// gap per call. Each axis moves only while it is outside its margin.
	/// </summary>
	void TrackPlayer()
	{
		// By default the target x and y coordinates of the camera are it's current x and y coordinates.
		float targetX = transform.position.x;
		float targetY = transform.position.y;

		// If they are greater than the defined margin, the camera need to follow.
		if(CheckXMargin())
			// ... the target x coordinate should be a Lerp between the camera's current x position and the player's current x position.
			targetX = Mathf.Lerp(transform.position.x, subject.position.x, xSmooth * Time.deltaTime);
		
		// If they are greater than the defined margin, the camera need to follow.
		if(CheckYMargin())
			// ... the target y coordinate should be a Lerp between the camera's current y position and the player's current y position.
			targetY = Mathf.Lerp(transform.position.y, subject.position.y, ySmooth * Time.deltaTime);

		transform.position = ClampPosition(targetX, targetY);
	}

	Vector3 ClampPosition(float targetX, float targetY){
		float xmax = maxXAndY.x;
		float xmin = minXAndY.x;
		// Below an aspect of 1.777424, the x bounds widen by half the shortfall times 10.127015.
		// Example: aspect 1.6 gives 0.177424 * 10.127015 / 2 ≈ 0.898 on each side.
		if (cameraComponent.aspect < 1.777424f) {
			var dif = (1.777424f - cameraComponent.aspect) * 10.127015f / 2; 
			xmax += dif;
			xmin -= dif;
		}
		targetX = Mathf.Clamp (targetX, xmin, xmax);
		targetY = Mathf.Clamp (targetY, minXAndY.y, maxXAndY.y);
		return new Vector3 (targetX, targetY, transform.position.z);
	}

	/// <summary>
	/// Tracking stays off until ResetControl is called.
	/// </summary>
	public void GetControl() {
		remoteControl = true;
	}

	public IEnumerator MoveTo(Vector3 position, float time) {
		GetControl();
		var realDestination = new Vector3 (position.x, position.y, transform.localPosition.z);
		iTween.MoveTo (this.gameObject, iTween.Hash (
			"position", realDestination, 
			"easetype", "easeInOutQuad", 
			"time", time));
		// Waits for the tween's duration. Control is still remote afterwards.
		yield return new WaitForSeconds (time);
	}

	public IEnumerator MoveClampedTo(Vector3 position, float time) {
		var newPosition = ClampPosition (position.x, position.y);
		yield return StartCoroutine (MoveTo (newPosition, time));
	}

	public IEnumerator MoveClampedTo(GameObject o, float time) {
		yield return StartCoroutine (MoveClampedTo (o.transform.position, time));
		// Tracking resumes only for an object named "Player". Any other target leaves the camera
		// held in place.
		if (o.name == "Player")
			ResetControl ();
	}

	public void ResetControl() {
		remoteControl = false;
	}

	public IEnumerator Shake(float seconds) {
		// Returns after one frame, not when the shake ends.
		iTween.ShakePosition (this.gameObject, Vector3.left * 0.5f, seconds);
		yield return 0;
	}

}
