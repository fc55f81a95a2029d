// Stand-in for TextMesh Pro's TMPro.TextAlignmentOptions.
namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft, Top, TopRight,
        Left, Center, Right,
        BottomLeft, Bottom, BottomRight
    }
}
