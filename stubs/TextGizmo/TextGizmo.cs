// Stand-in for the TextGizmo editor helper: labels in the Scene view; nothing to draw here.
using UnityEngine;

public static class TextGizmo
{
    public static void Draw(Vector3 position, string text)
    {
    }
}
