/*
 * Singleton slot for the single book currently held between stack clicks.
 */
using UnityEngine;

namespace BooksMinigame
{
	public class BookHolder : SingletonBehaviour<BookHolder>
	{
		public Book HoldBook;

		void Start()
		{

		}

		void Update()
		{

		}
	}
}
