using BooksMinigame;
using UnityEngine;
using BookColor = BooksMinigame.Book.BookColorTypes;

// The books minigame: three piles of books below, three shelves above, each shelf wanting one colour.
// A shelf opens only while the pile its Condition names holds at least MinBooks books.
public static partial class Scenes
{
	[Scene("Books")]
	static void Books()
	{
		Build.Camera();
		Build.Obj("BookHolder", null, Vector3.zero, typeof(BookHolder));

		var red = BookPrefab(BookColor.Red);
		var blue = BookPrefab(BookColor.Blue);
		var green = BookPrefab(BookColor.Green);

		var stackA = BookStack("StackA", new Vector3(-6, -3, 0), 4, blue, red, green, red);
		var stackB = BookStack("StackB", new Vector3(-3, -3, 0), 3, green, blue, red);
		var stackC = BookStack("StackC", new Vector3(0, -3, 0), 4);

		BookShelfAt("RedShelf", new Vector3(-6, 2, 0), BookColor.Red, stackB, 2);
		BookShelfAt("BlueShelf", new Vector3(-1.5f, 2, 0), BookColor.Blue, stackA, 2);
		BookShelfAt("GreenShelf", new Vector3(3, 2, 0), BookColor.Green, stackC, 1);
	}

	// A book lying flat, as the piles hold them.
	static GameObject BookPrefab(BookColor color) => Engine.NewPrefab("Book" + color, go =>
	{
		go.AddComponent<SpriteRenderer>().sprite = new Sprite("Book" + color, 100f, 25f);
		go.AddComponent<Book>().BookColor = color;
	});

	// A pile that spawns its books upwards; its collider covers MaxElements books.
	static BooksStack BookStack(string name, Vector3 position, int max, params GameObject[] books)
	{
		var go = Build.Sprite(name, null, position, 1.4f, 0.2f, typeof(BoxCollider2D));
		var stack = Build.Set(go.AddComponent<BooksStack>(), new { DeltaBooksPosition = 0.3f, MaxElements = max, Books = books });
		var collider = go.GetComponent<BoxCollider2D>();
		collider.size = new Vector2(1.4f, 0.3f * max + 0.3f);
		collider.offset = new Vector2(0, 0.15f * max);
		go.AddComponent<MouseBookTaker>();
		return stack;
	}

	// A shelf board; its books line up to the right from its left end.
	static void BookShelfAt(string name, Vector3 position, BookColor accepted, BooksStack stack, int minBooks)
	{
		var go = Build.Sprite(name, null, position, 3f, 1.4f, typeof(BoxCollider2D));
		go.GetComponent<BoxCollider2D>().offset = new Vector2(1.2f, 0);
		Build.Set(go.AddComponent<BookShelf>(), new
		{
			DeltaBooksPosition = 0.5f, AcceptedColor = accepted,
			Condition = new BookShelf.StackCondition { MinBooks = minBooks, Stack = stack },
		});
		go.AddComponent<MouseBookTaker>();
	}
}
