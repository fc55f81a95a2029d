namespace MimeDex.SaveStorage
{
	/// <summary>
	/// Interface for text filter.
	/// This scheme is for supporting encrypt the serialized string.
	/// </summary>
	public interface ITextFilter
	{
		/// <summary>
		/// Applies the filter to the specified text.
		/// </summary>
		/// <param name="text">The text.</param>
		string Apply(string text);
		
		/// <summary>
		/// Reverts the filtered text.
		/// </summary>
		/// <param name="text">The text.</param>
		string Revert(string text);
	}
}
