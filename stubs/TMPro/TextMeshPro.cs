// Stand-in for TextMesh Pro's TMPro.TextMeshPro (world-space text; its MeshRenderer holds sorting state).
using UnityEngine;

namespace TMPro
{
    [RequireComponent(typeof(MeshRenderer))]
    [RequireComponent(typeof(TextContainer))]
    public class TextMeshPro : TMP_Text
    {
    }
}
