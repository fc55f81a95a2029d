namespace MimeDex.SaveStorage
{
	/// <summary>
	/// Interface for serializers.
	/// </summary>
	public interface ISerializer
	{
		/// <summary>
		/// Serializes the specified object.
		/// </summary>
		/// <param name="o">The object to serialize.</param>
		/// <typeparam name="T">The type of the object to serialize.</typeparam>
		string Serialize<T>(T o);
		
		/// <summary>
		/// Deserializes the given body of string into the specified type.
		/// </summary>
		/// <param name="body">The body of string to deserialize.</param>
		/// <typeparam name="T">The type to be deserialized.</typeparam>
		T Deserialize<T>(string body);
	}
}
