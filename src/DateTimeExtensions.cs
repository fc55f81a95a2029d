using System;
using System.Globalization;

public static class DateTimeExtensions
{
	/// <summary>
	/// The date as its 64-bit binary form in decimal; ToDateTime reads it back exactly.
	/// </summary>
	public static string ToBinaryString(this DateTime date)
	{
		return date.ToBinary().ToString(CultureInfo.InvariantCulture);
	}

	public static DateTime ToDateTime(this string binary)
	{
		return DateTime.FromBinary(long.Parse(binary, CultureInfo.InvariantCulture));
	}
}
