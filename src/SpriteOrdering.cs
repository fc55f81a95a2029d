using UnityEngine;

/// <summary>
/// Draws lower sprites over higher ones: the sorting order follows the height on screen.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class SpriteOrdering : MonoBehaviour
{
	SpriteRenderer spriteRenderer;

	void Awake()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	void LateUpdate()
	{
		// For example y = -3.2 gives order 320, above y = 1.5 at -150.
		spriteRenderer.sortingOrder = -Mathf.RoundToInt(transform.position.y * 100f);
	}
}
