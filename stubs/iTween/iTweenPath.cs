// Stand-in for iTween's iTweenPath: a named list of world-space nodes that a scene holds.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    /// <summary>The nodes of the live path of that name (case-insensitive), or null.</summary>
    public static Vector3[] GetPath(string requestedName)
    {
        foreach (var p in FindObjectsOfType<iTweenPath>())
            if (string.Equals(p.pathName, requestedName, System.StringComparison.OrdinalIgnoreCase))
                return p.nodes.ToArray();
        Debug.Log("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
        return null;
    }
}
