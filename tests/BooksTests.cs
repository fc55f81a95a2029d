using System.Text.RegularExpressions;
using BooksMinigame;
using UnityEngine;
using Xunit;

public class BooksTests : Harness
{
	static Book Held => BookHolder.Instance.HoldBook;
	int Completes(string color) => Regex.Matches(Output, color + " Shelf complete").Count;

	// StackA holds (bottom to top) blue, red, green, red; StackB is full; StackC is empty and unlocks GreenShelf.
	[Fact]
	public void BooksMoveBetweenPilesAndShelves()
	{
		Play("Books", "wait 1", "click -6 -2.5", "click -5 2");
		Assert.Equal(1, Completes("Red"));
		Assert.Null(Held);

		Host.Run("click -6 -2.5");
		Assert.Equal(Book.BookColorTypes.Green, Held.BookColor);
		Host.Run("click 4 2");   // GreenShelf: StackC holds fewer than 1 book
		Host.Run("click -3 -2.5"); // StackB is full
		Assert.Equal(Book.BookColorTypes.Green, Held.BookColor);
		Assert.Equal(0, Completes("Green"));

		var green = Held;
		Host.Run("click -5 2"); // a wrong colour on RedShelf, lined up right of the red one
		Assert.Null(Held);
		Assert.Equal(new Vector3(-5.5f, 2, 0), green.transform.position);
		Assert.Equal(1, Completes("Red"));

		Host.Run("click -5 2");
		Assert.Same(green, Held);
	}
}
