using System.Collections;
using UnityEngine;

/// <summary>
/// Something that walks on the map: its speed, the way it faces and its animator. FacingLeft changes
/// at once; the sprite turns two frames later (the turn), unless the flip is instant.
/// </summary>
public class MapEvent : MonoBehaviour
{
	const int TurnFrames = 2;

	public float MoveSpeed = 3.5f;

	public float ActualSpeed { get; set; }
	public bool ForcedMovement { get; set; }
	public bool FacingLeft { get; private set; }

	Transform sprite;
	Animator animator;
	Vector3 lastPosition;
	int turnDelay = -1;

	protected virtual void Start()
	{
		FindSprite();
		lastPosition = transform.position;
	}

	// The animated sprite turns; without an animator, the first sprite.
	void FindSprite()
	{
		animator = GetComponentInChildren<Animator>();
		if (animator != null)
			sprite = animator.transform;
		else
		{
			var renderer = GetComponentInChildren<SpriteRenderer>();
			sprite = renderer != null ? renderer.transform : transform;
		}
	}

	protected virtual void Update()
	{
		UpdateSpeed();
		AutoFlip();
		UpdateTurn();
		if (animator != null)
			animator.SetBool("walking", ActualSpeed > 0f);
		lastPosition = transform.position;
	}

	/// <summary>
	/// The share of MoveSpeed walked since the last frame, 0..1.
	/// </summary>
	protected virtual void UpdateSpeed()
	{
		float step = MoveSpeed * Time.deltaTime;
		float moved = ((Vector2)(transform.position - lastPosition)).magnitude;
		ActualSpeed = step > 0f ? Mathf.Clamp01(moved / step) : 0f;
	}

	/// <summary>
	/// Faces the way it moved since the last frame.
	/// </summary>
	protected virtual void AutoFlip()
	{
		float dx = transform.position.x - lastPosition.x;
		if (dx < -0.0001f && !FacingLeft)
			Flip(false);
		else if (dx > 0.0001f && FacingLeft)
			Flip(false);
	}

	/// <summary>
	/// Walks straight there at MoveSpeed.
	/// </summary>
	public virtual IEnumerator MoveTo(Vector3 position)
	{
		ForcedMovement = true;
		position.z = transform.position.z;
		while (transform.position != position)
		{
			Vector3 offset = position - transform.position;
			float step = MoveSpeed * Time.deltaTime;
			transform.position = offset.magnitude <= step ? position : transform.position + offset.normalized * step;
			yield return null;
		}
		ForcedMovement = false;
	}

	/// <summary>
	/// Turns around; the sprite follows two frames later unless instant.
	/// </summary>
	public void Flip(bool instant)
	{
		FacingLeft = !FacingLeft;
		turnDelay = instant ? 0 : TurnFrames;
		if (instant)
			UpdateTurn();
	}

	/// <summary>
	/// Faces left (turning only if it faces right).
	/// </summary>
	public void FlipLeft(bool instant)
	{
		if (!FacingLeft)
			Flip(instant);
	}

	void UpdateTurn()
	{
		if (turnDelay < 0) return;
		if (turnDelay > 0)
		{
			turnDelay--;
			return;
		}
		turnDelay = -1;
		if (sprite == null) FindSprite();
		var scale = sprite.localScale;
		scale.x = Mathf.Abs(scale.x) * (FacingLeft ? -1f : 1f);
		sprite.localScale = scale;
	}
}
