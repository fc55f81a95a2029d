/// <summary>
/// Seconds to mix each dish.
/// </summary>
public static class BestTimes
{
	public const int Fish = 10;
	public const int Vegetables = 7;
	public const int Herb = 3;
}
