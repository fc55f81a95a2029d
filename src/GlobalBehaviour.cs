using UnityEngine;

/// <summary>
/// A persistent behaviour reached through Instance; see Global&lt;T&gt; (and [Prefab] for those built
/// from a prefab).
/// </summary>
public class GlobalBehaviour<T> : Global<T> where T : MonoBehaviour
{
}
