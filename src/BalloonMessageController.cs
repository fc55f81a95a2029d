/*
 * Sizes, places and animates a speech balloon for one line of dialogue. PrepareDialogue must run
 * before ShowDialogue. It sets the icon, the tab sprite and the flattened text, and fixes the text
 * width that ShowDialogue reads to size the balloon and place the text and icon. ShowDialogue then
 * puts the balloon beside the speaker through MessagePosition and aims the tab with AdjustTab, or
 * centres the balloon when there is no speaker. The AnimateBalloon coroutines scale the balloon
 * in, out, or through a short pulse.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Text.RegularExpressions;

public class BalloonMessageController : MonoBehaviour
{

    #region Public atributtes
    public Sprite ThinkingIcon;
    public Sprite NormalIcon;
    public Sprite DefaultIcon;
    public GameObject Icon;
    public GameObject TextComponent;
    public GameObject Tab;
    /// <summary>
    /// Base cap on text width in UI units; FindOptimalWidth scales it by the screen's aspect ratio
    /// before use.
    /// </summary>
    public int MaxBaloonWidth = 1100;
    /// <summary>
    /// Padding on each side of the text. It also insets the icon and keeps the tab away from the
    /// balloon edges, and AdjustTab divides it by 100 to get a world-space nudge.
    /// </summary>
    public float Margin;

    #endregion

    private const float TabYCorrection = 6;
    /// <summary>
    /// Minimum balloon width; text narrower than this minus the margins is centred inside it.
    /// </summary>
    private const int MinWinSize = 310;
    private RectTransform rectTransform;
    /// <summary>
    /// Speaker the balloon points at; null makes ShowDialogue centre the balloon and hide the tab.
    /// </summary>
    private GameObject subject;
    private Text text;
    private RectTransform tabRectTransform;
    private RectTransform iconRectTransform;
    private RectTransform textRectTransform;

    // Use this for initialization
    void Start()
    {
        text = TextComponent.GetComponent<Text>();
        rectTransform = GetComponent<RectTransform>();
        tabRectTransform = Tab.GetComponent<RectTransform>();
        iconRectTransform = Icon.GetComponent<RectTransform>();
        textRectTransform = TextComponent.GetComponent<RectTransform>();
    }

    void LateUpdate()
    {
        if (subject == null) return;
    }

    public void Reset()
    {
        text.text = string.Empty;
        subject = null;
    }

    public void PrepareDialogue(GameObject speaker, string newText, bool thinking)
    {
        GlobalBehaviour<MusicManager>.Instance.PlaySound("balloon");
        MessageIcon = GetIconFrom(speaker);
        // Start is run again here because the balloon can be activated on the same frame, before
        // Unity has called Start, and the cached components would still be null.
        Start();
        Tab.GetComponent<Image>().sprite = thinking ? ThinkingIcon : NormalIcon;
        // Overflow is set first so that preferredWidth in FindOptimalWidth measures the whole text
        // as one unwrapped line.
        text.horizontalOverflow = HorizontalWrapMode.Overflow;
        // A lowercase letter followed by any run of newlines becomes the letter plus a space, and
        // any remaining newline also becomes a space. Then the text is trimmed and the player's
        // name replaces the placeholder. For example, "hello\n\nworld" becomes "hello world" and
        // "End.\nNext" becomes "End. Next".
        text.text = Regex.Replace(newText, "([a-z])\\n+", "$1 ")
            .Replace("\n", " ")
            .Trim()
            .Replace("$prince", PlayerState.Instance.ActualName);
        FindOptimalWidth();
        // Set last, because ShowDialogue checks it to choose between speaker placement and centred
        // placement.
        subject = speaker;
    }

    private void FindOptimalWidth()
    {
        // Scales the cap by the aspect ratio relative to 4:3. At 16:9, 1.7778 / 1.33333 is about
        // 1.333, so 1100 becomes about 1467; at 4:3 it stays 1100.
        float maxWidth = MaxBaloonWidth * ((float)Screen.width / Screen.height / 1.33333f);
        // Text wider than the cap is wrapped at the cap, which makes preferredHeight grow.
        // Otherwise the text rect shrinks to exactly one line's width.
        if (text.preferredWidth > maxWidth)
        {
            text.horizontalOverflow = HorizontalWrapMode.Wrap;
            text.rectTransform.sizeDelta = new Vector2(maxWidth, text.rectTransform.sizeDelta.y);
        }
        else
        {
            text.rectTransform.sizeDelta = new Vector2(text.preferredWidth, text.rectTransform.sizeDelta.y);
        }
    }

    public void ShowDialogue()
    {
        rectTransform.localScale = Vector3.one;

        // Reads the width FindOptimalWidth stored, so this depends on PrepareDialogue having run
        // first.
        float textWidth = text.rectTransform.sizeDelta.x + 2 * Margin;
        float totalWidth = Mathf.Max(textWidth, MinWinSize);

        rectTransform.sizeDelta = new Vector2(totalWidth, text.preferredHeight + 2 * Margin);

        // Narrow text is centred. With text 100 wide and Margin 40, textWidth is 180, below 310,
        // so the balloon is 310 wide and the text sits at (310 - 100) / 2 = 105. Wider text starts
        // at a fixed x of 80.
        if (textWidth < MinWinSize)
        {
            textRectTransform.anchoredPosition = new Vector2((totalWidth - text.preferredWidth) / 2, textRectTransform.anchoredPosition.y);
        }
        else
        {
            textRectTransform.anchoredPosition = new Vector2(80, textRectTransform.anchoredPosition.y);
        }

        // Offsets the icon by half the balloon size toward the upper left, pulled back by half the
        // margin. A 310 by 120 balloon with Margin 40 gives (-135, 40).
        iconRectTransform.anchoredPosition = new Vector2(-rectTransform.sizeDelta.x / 2 + Margin / 2, rectTransform.sizeDelta.y / 2 - Margin / 2);
        
        if (subject != null)
        {
            SetPosition();
        }
        else
        {
            SetCenteredPosition();
        }
    }

    /// <summary>
    /// Runs the shared UI scale tween as a nested coroutine so callers can yield until the scale
    /// finishes.
    /// </summary>
    IEnumerator ScaleTo(RectTransform rectTransform, Vector3 finalScale, float duration)
    {
        yield return StartCoroutine(Globals.Instance.UIScaleTo(rectTransform, finalScale, duration));
    }

    IEnumerator ScaleTo(RectTransform rectTransform, Vector3 finalScale, float duration, EaseDelegate easing)
    {
        yield return StartCoroutine(Globals.Instance.UIScaleTo(rectTransform, finalScale, duration, easing));
    }

    /// <summary>
    /// With animate set, the balloon grows from 0.1 to full size over 0.15 s with Back easing,
    /// which overshoots. Without it, the balloon dips to 0.95 and returns in two 0.08 s steps.
    /// MessageFacade passes false when the same kept speaker talks again.
    /// </summary>
    public IEnumerator AnimateBalloon(bool animate)
    {
        if (animate)
        {
            rectTransform.localScale = new Vector3(0.1f, 0.1f, 1);
            yield return StartCoroutine(ScaleTo(rectTransform, Vector3.one, 0.15f, Back.EaseOut));
        }
        else
        {
            rectTransform.localScale = Vector3.one;
            yield return StartCoroutine(ScaleTo(rectTransform, new Vector3(0.95f, 0.95f, 1), 0.08f));
            yield return StartCoroutine(ScaleTo(rectTransform, Vector3.one, 0.08f));
        }
    }

    /// <summary>
    /// Only shrinks the balloon to 0.1 over 0.1 s; the caller must deactivate it afterwards.
    /// </summary>
    public IEnumerator AnimateBalloonOut()
    {
        rectTransform.localScale = Vector3.one;
        yield return StartCoroutine(ScaleTo(rectTransform, new Vector3(0.1f, 0.1f, 1), 0.1f, Back.EaseIn));
    }

    #region Inner classes
    /// <summary>
    /// Computes the balloon centre in UI units with the origin at the screen middle. A speaker on
    /// the left half of the screen gets the balloon on its right, and the balloon goes above the
    /// speaker when it fits below the top edge.
    /// </summary>
    private class MessagePosition
    {
        private bool leftSide;
        private bool upSide;
        private float subjectHeight;
        private const float lowerOffset = 30;
        private Vector2 messageSize;
        private Vector3 baseMessagePosition;
        private Vector2 UIWindowSize;

        public MessagePosition(Vector3 subjectPosition, float subjectHeight, Vector2 messageSize)
        {
            this.subjectHeight = subjectHeight;
            this.messageSize = messageSize;
            UIWindowSize = Interpreter.ScreenToUIPoint(new Vector2(Screen.width, Screen.height));
            // Converts the speaker's screen point to UI units, then shifts it by half the UI
            // screen so (0, 0) is the centre.
            baseMessagePosition = Interpreter.ScreenToUIPoint(subjectPosition) - UIWindowSize * 0.5f;
            // Compares the raw screen x before conversion, so the left/right split is always at
            // half of Screen.width.
            leftSide = subjectPosition.x < Screen.width / 2;
            // True when the speaker's y, plus the full balloon height, plus half the subject
            // height still stays below the top edge. In that case the balloon is placed above the
            // speaker.
            upSide = (baseMessagePosition.y + messageSize.y + HalfSubjectHeight) < HalfUIScreen.y;
        }

        public bool LeftSide { get { return leftSide; } }
        public bool UpSide { get { return upSide; } }
        public Vector2 HalfMessageSize { get { return messageSize * 0.5f; } }
        public Vector2 HalfUIScreen { get { return UIWindowSize * 0.5f; } }
        public float HalfSubjectHeight { get { return subjectHeight / 2; } }

        public float GetX()
        {
            // Moves the centre half a balloon width toward the screen's wider side, so the edge
            // nearest the speaker lines up with the speaker's x.
            if (LeftSide) return ClampX(baseMessagePosition.x + HalfMessageSize.x);
            else return ClampX(baseMessagePosition.x - HalfMessageSize.x);
        }

        public float GetY()
        {
            float positionY = baseMessagePosition.y;
            // Above the speaker, the bottom edge sits half the subject height over it. Below, the
            // balloon also drops a further 30 units.
            if (UpSide) return ClampY(positionY + HalfMessageSize.y + HalfSubjectHeight);
            else return ClampY(positionY - HalfMessageSize.y - HalfSubjectHeight - lowerOffset);
        }

        private float ClampX(float x)
        {
            // Keeps the whole balloon on screen. With a half screen width of 960 and a 400-wide
            // balloon, x is limited to [-760, 760].
            return Mathf.Clamp(x, -HalfUIScreen.x + HalfMessageSize.x, HalfUIScreen.x - HalfMessageSize.x);
        }

        private float ClampY(float y)
        {
            return Mathf.Clamp(y, -HalfUIScreen.y + HalfMessageSize.y, HalfUIScreen.y - HalfMessageSize.y);
        }
    }
    #endregion

    private Sprite MessageIcon { set { Icon.GetComponent<Image>().sprite = value; } }

    /// <summary>
    /// Looks for a MessageIcon on the speaker or its parents. A null speaker, or one with no such
    /// component, gets DefaultIcon.
    /// </summary>
    private Sprite GetIconFrom(GameObject speaker)
    {
        if (speaker != null)
        {
            MessageIcon speakerMessageIcon = speaker.GetComponentInParent<MessageIcon>();
            if (speakerMessageIcon != null) return speakerMessageIcon.Icon;
        }
        return DefaultIcon;
    }

    private void SetCenteredPosition()
    {
        rectTransform.anchoredPosition = Vector2.zero;
        // Sends the tab far outside the canvas instead of deactivating it, so a centred balloon
        // shows no tab.
        tabRectTransform.anchoredPosition = Vector2.one * 99999;
    }

    private void SetPosition()
    {
        // Height of the speaker's renderer bounds in world units, times 100. AdjustTab divides by
        // the same factor to go the other way. The speaker must have a Renderer.
        float subjectHeight = (subject.GetComponent<Renderer>().bounds.max.y - subject.GetComponent<Renderer>().bounds.min.y) * 100;
        MessagePosition position = new MessagePosition(SubjectScreenPosition, subjectHeight, rectTransform.sizeDelta);
        float x = position.GetX();
        float y = position.GetY();
        rectTransform.anchoredPosition = new Vector2(x, y);
        AdjustTab(position);
    }

    /// <summary>
    /// Projects through Camera.main, so a main camera must exist whenever a speaker is set.
    /// </summary>
    private Vector3 SubjectScreenPosition { get { return Camera.main.WorldToScreenPoint(SubjectPosition); } }
    private Vector3 SubjectPosition
    {
        get
        {
            // When the speaker has a CharacterMouseTrigger, the anchor point is shifted right by
            // that trigger's cursorPosition.x in world units.
            var trigger = subject.GetComponent<CharacterMouseTrigger>();
            if (trigger)
            {
                return subject.transform.position + trigger.cursorPosition.x * Vector3.right;
            }
            else
            {
                return subject.transform.position;
            }
        }
    }

    private void AdjustTab(MessagePosition position)
    {
        // Mirrors the tab with negative scale: horizontally when the balloon is left of the
        // speaker, vertically when it is below.
        tabRectTransform.localScale = new Vector3(position.LeftSide ? 1 : -1, position.UpSide ? 1 : -1, 1);
        Vector3 subjectPosition = SubjectPosition;
        // First places the tab in world space at the speaker's x, nudged by Margin / 100 toward
        // the balloon side, while keeping its world y. Reading anchoredPosition afterwards gives
        // that point in the balloon's local space for clamping.
        float xDelta = (position.LeftSide ? Margin : -Margin) / 100;
        float xCorrected = subjectPosition.x + xDelta;
        tabRectTransform.position = new Vector2(xCorrected, tabRectTransform.position.y);

        // These bounds keep the tab at least one margin inside each side edge of the balloon.
        float downBound = -position.HalfMessageSize.x + Margin;
        float upperBound = +position.HalfMessageSize.x - Margin;
        float x = Mathf.Clamp(tabRectTransform.anchoredPosition.x, downBound, upperBound);
        // Puts the tab on the bottom edge, raised by 6, when the balloon is above the speaker. The
        // value is negated to reach the top edge when the balloon is below.
        float y = TabYCorrection - position.HalfMessageSize.y;

        // When upperBound is under Margin, meaning the balloon is narrower than 4 × Margin, the
        // clamp range is too small. The tab then takes a fixed ±Margin. For example, Margin 80 and
        // width 310 give 75 < 80, so x is -80 on the left side.
        tabRectTransform.anchoredPosition = new Vector2(upperBound < Margin ? (position.LeftSide ? -Margin : Margin) : x, position.UpSide ? y : -y);
    }

}
