/*
 * Marks a sprite object as a book carrying one of three colors.
 */
using UnityEngine;

namespace BooksMinigame
{
	[RequireComponent(typeof(SpriteRenderer))]
	public class Book : MonoBehaviour
	{
		public BookColorTypes BookColor;

		public enum BookColorTypes
		{
			Red,
			Blue,
			Green
		}
	}
}
