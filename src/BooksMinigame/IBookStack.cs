/*
 * Contract for a book stack whose Push returns a bool and Pop returns a Book.
 */
namespace BooksMinigame {
    public interface IBookStack {
        bool Push(Book book);

        Book Pop();

        int Count { get; }
    }
}
