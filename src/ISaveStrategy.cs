/// <summary>
/// Save backend contract with generic Save and Load, plus Delete and Exists, all keyed by filename.
/// </summary>
public interface ISaveStrategy {

	void Delete(string filename);

	void Save<T>(T savegame, string filename);

	T Load<T>(string filename);

	bool Exists(string filename);

}
