using System;

/// <summary>
/// Marks a string field that holds a sorting layer name.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class SortingLayerNameAttribute : Attribute
{
}
