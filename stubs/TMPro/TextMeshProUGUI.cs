// Stand-in for TextMesh Pro's TMPro.TextMeshProUGUI (UI text; state only).
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
