/*
 * On click, drops the held book onto this object's stack or, with empty hands, takes the top book
 * into BookHolder.
 */
using UnityEngine;

namespace BooksMinigame
{
	public class MouseBookTaker : MonoBehaviour
	{
		private IBookStack stack;

		void Start()
		{
			stack = GetComponent<IBookStack>();
		}

		void OnMouseDown()
		{
			if (BookHolder.Instance.HoldBook)
			{
				if (stack.Push(BookHolder.Instance.HoldBook))
				{
					BookHolder.Instance.HoldBook = null;
				}
			}
			else
			{
				BookHolder.Instance.HoldBook = stack.Pop();
			}
		}
	}
}
