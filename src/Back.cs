/// <summary>
/// "Back" easings (EaseDelegate): they overshoot a little past the ends.
/// </summary>
public static class Back
{
	const double Overshoot = 1.70158;

	/// <summary>
	/// Starts by pulling back below b, then speeds to b + c.
	/// </summary>
	public static double EaseIn(double t, double b, double c, double d)
	{
		t /= d;
		return c * t * t * ((Overshoot + 1) * t - Overshoot) + b;
	}

	/// <summary>
	/// Goes past b + c and settles back on it.
	/// </summary>
	public static double EaseOut(double t, double b, double c, double d)
	{
		t = t / d - 1;
		return c * (t * t * ((Overshoot + 1) * t + Overshoot) + 1) + b;
	}
}
