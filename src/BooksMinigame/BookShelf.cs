/*
 * Shelf that lays pushed books out left to right and logs when every book on it matches
 * AcceptedColor. Pushes and pops are allowed only while the linked stack condition holds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BooksMinigame
{
	public class BookShelf : MonoBehaviour, IBookStack
	{
		public float DeltaBooksPosition;

		public StackCondition Condition;

		public Book.BookColorTypes AcceptedColor;

		[Serializable]
		public class StackCondition
		{
			public int MinBooks;
			public BooksStack Stack;

			public bool Valid()
			{
				// Passes when no stack is linked, or when the linked stack still holds at least
				// MinBooks books.
				return Stack == null || Stack.Count >= MinBooks;
			}
		}

		private Stack<Book> books;

		void Start()
		{
			books = new Stack<Book>();
		}

		public bool Push(Book book)
		{
			if (Condition.Valid())
			{
				books.Push(book);
				// Books spread rightward by index: the third book sits 2*DeltaBooksPosition to the
				// right of the shelf.
				book.transform.position = transform.position + (books.Count - 1)*DeltaBooksPosition*Vector3.right;
				CheckComplete();
				return true;
			}
			return false;
		}

		void CheckComplete()
		{
			foreach (var book in books)
			{
				if (book.BookColor != AcceptedColor)
					return;
					
			}
			Debug.Log(AcceptedColor.ToString()+" Shelf complete");
		}

		public Book Pop()
		{
			return Condition.Valid() && books.Count > 0 ? books.Pop() : null;
		}

		public int Count
		{
			get
			{
				return books.Count;
			}
		}
	}
}
