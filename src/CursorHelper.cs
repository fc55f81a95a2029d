/// <summary>
/// Holds the mouse cursor's look by name; there is no drawn cursor here.
/// </summary>
public class CursorHelper : GlobalBehaviour<CursorHelper>
{
	public const string DefaultCursor = "Circle";

	public string CurrentCursor = DefaultCursor;

	/// <summary>
	/// Puts back the default cursor.
	/// </summary>
	public void Reset()
	{
		CurrentCursor = DefaultCursor;
	}
}
