using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Named options passed to coroutines, e.g. Params.Put("fade", true, "volume", 0.5f).
/// </summary>
public class Params : Dictionary<string, object>
{
	public Params() { }

	public Params(IDictionary<string, object> other) : base(other) { }

	/// <summary>
	/// Builds options from alternating keys and values.
	/// </summary>
	public static Params Put(params object[] keyValuePairs)
	{
		var result = new Params();
		result.PutPairs(keyValuePairs, true);
		return result;
	}

	/// <summary>
	/// A copy of options (empty when null) with each default that it lacks added.
	/// </summary>
	public static Params Default(Params options, object[] defaults)
	{
		var result = options == null ? new Params() : new Params(options);
		result.PutPairs(defaults, false);
		return result;
	}

	void PutPairs(object[] keyValuePairs, bool overwrite)
	{
		if (keyValuePairs == null)
			return;
		if (keyValuePairs.Length % 2 != 0)
			throw new ArgumentException("Params need key/value pairs");
		for (int i = 0; i < keyValuePairs.Length; i += 2)
		{
			var key = keyValuePairs[i] as string;
			if (key == null)
				throw new ArgumentException("Params keys must be strings: " + keyValuePairs[i]);
			if (overwrite || !ContainsKey(key))
				this[key] = keyValuePairs[i + 1];
		}
	}

	/// <summary>
	/// The value as T, default(T) when absent; numbers convert between types (an int read as float).
	/// </summary>
	public T Get<T>(string key)
	{
		object value;
		if (key == null || !TryGetValue(key, out value) || value == null)
			return default(T);
		if (value is T)
			return (T)value;

		var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
		if (target == typeof(Vector2) && value is Vector3)
			return (T)(object)(Vector2)(Vector3)value;
		if (target == typeof(Vector3) && value is Vector2)
			return (T)(object)(Vector3)(Vector2)value;
		if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
			return (T)Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
		throw new InvalidCastException("Param " + key + " is " + value.GetType().Name + ", not " + typeof(T).Name);
	}
}
