/// <summary>
/// Encapuslates a single easing function as a delegate.
/// </summary>
/// <param name="t">The time parameter : 0 &lt;= t &lt;= d</param>
/// <param name="b">The beginning value : f(t=0) = b</param>
/// <param name="c">The change in value : d = f(d) - f(0)</param>
/// <param name="d">The duration of the transform : d = final t - initial t</param>
/// <returns>The value of the interpolation at step t.</returns>
public delegate double EaseDelegate(double t, double b, double c, double d);
