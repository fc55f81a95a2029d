// Stand-in for TextMesh Pro's TMPro.TextContainer (the text's box size; state only).
using UnityEngine;

namespace TMPro
{
    public class TextContainer : MonoBehaviour
    {
        [SerializeField] Vector2 m_size = new Vector2(20f, 5f);

        public Vector2 size
        {
            get { return m_size; }
            set { m_size = value; }
        }
    }
}
