public static class Utilities
{
	/// <summary>
	/// The modulo that never goes negative: MathMod(-1, 5) is 4.
	/// </summary>
	public static int MathMod(int value, int modulus)
	{
		int result = value % modulus;
		return result < 0 ? result + modulus : result;
	}
}
