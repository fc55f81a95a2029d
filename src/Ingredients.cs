/// <summary>
/// Integer ids for the four ingredients, from 0 (Fish) to 3 (Herb).
/// </summary>
public static class Ingredients
{
	public const int Fish = 0;
	public const int Carrot = 1;
	public const int Potato = 2;
	public const int Herb = 3;
}
