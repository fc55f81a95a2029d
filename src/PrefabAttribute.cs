using System;

/// <summary>
/// The global behaviour is made from the prefab named after its type (Resources.Load).
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public class PrefabAttribute : Attribute
{
}
