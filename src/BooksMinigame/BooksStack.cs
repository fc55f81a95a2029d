/*
 * Vertical pile of books, seeded at Start from prefabs and capped at MaxElements for later pushes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BooksMinigame
{
	public class BooksStack : MonoBehaviour, IBookStack
	{
		public float DeltaBooksPosition;
		public int MaxElements;
		public GameObject[] Books;

		private Stack<Book> books;

		void Start()
		{
			books = new Stack<Book>();
			for (int i = 0; i < Books.Length; i++)
			{
				var newBook = Instantiate(Books[i]);
				newBook.transform.SetParent(transform, false);
				// Seed book i sits i*DeltaBooksPosition above the stack origin, matching the
				// layout that Push uses.
				newBook.transform.position = transform.position + DeltaBooksPosition*i*Vector3.up;
				books.Push(newBook.GetComponent<Book>());
			}
		}

		public bool Push(Book book)
		{
			// A full stack refuses the book and returns false, so the caller keeps holding it.
			if (Count < MaxElements)
			{
				books.Push(book);
				book.transform.position = transform.position + (books.Count - 1)*DeltaBooksPosition*Vector3.up;
				return true;
			}
			return false;
		}

		public Book Pop()
		{
			if (books.Count == 0)
				return null;
			var book = books.Pop();
			// The popped book is moved far above the stack, out of the pile's layout.
			book.transform.position = transform.position + 99999f*Vector3.up;
			return book;
		}

		public int Count
		{
			get
			{
				return books.Count;
			}
		}

		// Update is called once per frame
		void Update()
		{

		}
	}
}
