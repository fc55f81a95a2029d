/*
 * Runs a hint button that is hidden on Hard difficulty. On other difficulties it tracks which hint
 * fits the current game state and, when opened, may require a minigame before showing that hint.
 * The current hint index and the unlocked flag live in interpreter variable 999 and switch 999, so
 * they belong to the interpreter's state. Each interpreter state change reselects the hint, and
 * moving to a different hint locks the suggestion again. Opening puts the interpreter into EVENT
 * and plays the minigame if the suggestion is locked. It then highlights the hint's subject in the
 * active scene, or plays a buzzer with a translated "Wrong" box, and finally sets the interpreter
 * back to NONE.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

[RequireComponent(typeof(TranslationManager))]
public class HintSystem : MonoBehaviour
{
    /// <summary>
    /// The value is read from and written to interpreter variable 999 on every access instead of
    /// being kept in a field.
    /// </summary>
    public int currentHint
    {
        get
        {
            return Interpreter.Instance.GetVariable(999);
        }
        set
        {
            Interpreter.Instance.SetVariable(999, value);
        }
    }
    public Sprite ColorIcon;
    public Sprite GrayIcon;
    public Sprite LightIcon;
    public GameObject Minigame;
    public GameObject Fairy;
    public float EnableAfter = 120f;
    /// <summary>
    /// Order matters: later entries take precedence, because FindCurrentHint returns the highest
    /// index whose condition holds.
    /// </summary>
    public Hint[] Hints;

    private Image image;


    private void Start()
    {
        // On Hard the object is deactivated before the icon is fetched or StateChanged is
        // subscribed, so the button never reacts.
        if (PlayerPrefs.GetInt("Difficulty") == (int)GameDifficulty.Hard)
        {
            gameObject.SetActive(false);
            return;
        }
        image = GetComponent<Image>();
        Interpreter.StateChanged += StateChanged;
        // The light icon shows that the suggestion is already unlocked, so opening skips the
        // minigame.
        if (SuggestionUnlocked)
        {
            image.sprite = LightIcon;
        }
        else {
            image.sprite = ColorIcon;
        }
    }

    private void OnDestroy()
    {
        Interpreter.StateChanged -= StateChanged;
    }

    private void StateChanged(object sender, System.EventArgs e)
    {
        RefreshCurrentHint();
    }

    private void RefreshCurrentHint()
    {


        // While the interpreter is idling, the stored hint index is left as it is.
        if (!Interpreter.Instance.Idling)
        {
            int newHint = FindCurrentHint();

            // A different hint locks the suggestion again, so the minigame must be won again
            // before the new hint is shown.
            if (newHint != currentHint)
            {
                SuggestionUnlocked = false;
                image.sprite = ColorIcon;
            }

            currentHint = newHint;


        }
    }

    /// <summary>
    /// Static and backed by interpreter switch 999, so every HintSystem instance shares the same
    /// unlocked state.
    /// </summary>
    private static bool SuggestionUnlocked {
        get {
            return (Interpreter.Instance.GetSwitch(999) == 1);
        }
        set {
            Interpreter.Instance.SetSwitch(999, value ? 1 : 0);
        }
    }

    IEnumerator PerformMinigameAndHint()
    {
        Interpreter.Instance.State = Interpreter.STATE.EVENT;
        // The hint is chosen before the minigame runs, and that index is the one shown afterwards.
        int hint = FindCurrentHint();
        if (!SuggestionUnlocked) {
            GameObject go = Instantiate(Minigame);
            go.transform.parent = Camera.main.transform;

            HintMinigameController minigame = go.GetComponentInChildren<HintMinigameController>();
            // The minigame is parented to the main camera and placed one unit in front of it after
            // one frame's wait.
            yield return 0;
            go.transform.localPosition = new Vector3(0f, 0f, 1f);

            yield return StartCoroutine(minigame.Appear());
            while(minigame.Playing) {
                yield return 0;
            }
            // Only a completed minigame unlocks the suggestion. Any other outcome hides the
            // minigame, sets the interpreter back to NONE and shows no hint.
            if (minigame.State == HintMinigameController.StateMachine.Completed)
            {

                yield return new WaitForSeconds(1f);

                minigame.Reset();

                yield return new WaitForSeconds(1f);

                yield return StartCoroutine(minigame.Disappear());

                yield return new WaitForSeconds(1f);

                SuggestionUnlocked = true;
                image.sprite = LightIcon;
                Destroy(go);
            }
            else
            {
                yield return StartCoroutine(minigame.Disappear());
                yield return new WaitForSeconds(1f);
                Interpreter.Instance.State = Interpreter.STATE.NONE;

                Destroy(go);
                yield break;
            }
        }

        // FindCurrentHint falls back to 0 when nothing matches, so Hints must hold at least one
        // entry.
        yield return StartCoroutine(CheckMapAndRunHint(Hints[hint]));

        Interpreter.Instance.State = Interpreter.STATE.NONE;
    }

    IEnumerator CheckMapAndRunHint(Hint hint)
    {
        // A null hint, or one whose Map differs from the active scene name, falls through to the
        // buzzer and the "Wrong" info box.
        if (hint != null)
        {
            if (hint.Map == SceneManager.GetActiveScene().name)
            {
                yield return StartCoroutine(HighlightHint(hint));
                yield break;
            }
        }

        MusicManager.Instance.PlaySound("buzzer");
        yield return StartCoroutine(MessageFacade.Instance.SetInfoBox(Translate["Wrong"], null));
    }


    IEnumerator HighlightHint(Hint hint)
    {
        Vector3 originalPosition = Camera.main.transform.position;
        // The subject is found by GameObject name and must exist and carry a SpriteRenderer,
        // because both are used below.
        GameObject target = GameObject.Find(hint.SubjectName);
        Vector3 position = target.transform.position;
        GameObject fairy = Instantiate(Fairy, position, Quaternion.identity);
        GameObject fairyChild = fairy.transform.GetChild(0).gameObject;
        fairyChild.transform.localPosition += (Vector3)hint.Correction;
        // The fairy's child starts at zero scale. It grows with an elastic ease after the camera
        // pans and the cover fades to half-transparent black.
        fairyChild.transform.localScale = Vector3.zero;

        yield return StartCoroutine(CameraFollow.Instance.MoveClampedTo(position, 1f));
        Cover.Instance.SetColor(new Color(0f, 0f, 0f, 0f));
        yield return StartCoroutine(Cover.Instance.FadeTo(1f, new Color(0f, 0f, 0f, 0.5f)));

        SpriteRenderer renderer = target.GetComponent<SpriteRenderer>();
        int oldSortingLayer = renderer.sortingLayerID;
        // Moving the subject and the message canvas onto the UI sorting layer lifts them above the
        // dark cover. Their previous layer and order are saved and restored after the dialogue.
        renderer.sortingLayerName = "UI";

        Vector3 fairyScreenPosition = Camera.main.WorldToScreenPoint(fairyChild.transform.position);
        // A fairy on the right half of the screen keeps its scale, otherwise it is mirrored. On a
        // 1920-wide screen, x = 1200 keeps it and x = 600 flips it.
        fairy.transform.localScale = fairyScreenPosition.x > Screen.width * 0.5f ? Vector3.one : new Vector3(-1f, 1f, 1f) ;
        iTween.ScaleTo(fairyChild, iTween.Hash("scale", Vector3.one, "easeType", iTween.EaseType.easeOutElastic));

        yield return new WaitForSeconds(1f);
        Canvas messageCanvas = MessageFacade.Instance.gameObject.GetComponent<Canvas>();

        int oldMessageCanvasLayer = messageCanvas.sortingLayerID;
        int oldMessageCanvasOrder = messageCanvas.sortingOrder;

        messageCanvas.sortingLayerName = "UI";
        messageCanvas.sortingOrder = 1000;

        if (hint.UseItem)
        {
            yield return StartCoroutine(MessageFacade.Instance.SetDialogue(fairyChild, Translate["ItemHint"], false, false));
        }
        else
        {
            yield return StartCoroutine(MessageFacade.Instance.SetDialogue(fairyChild, Translate["Hint"], false, false));
        }

        yield return new WaitForSeconds(0.5f);
        messageCanvas.sortingLayerID = oldMessageCanvasLayer;
        messageCanvas.sortingOrder = oldMessageCanvasOrder;

        renderer.sortingLayerID = oldSortingLayer;
        StartCoroutine(Globals.Instance.FadeSpriteTo(fairyChild, new Color(1f, 1f, 1f, 0f), 0.4f, true));
        iTween.ScaleTo(fairyChild, iTween.Hash("scale", Vector3.zero));
        yield return StartCoroutine(Cover.Instance.FadeTo(1f, new Color(0f, 0f, 0f, 0f)));
        yield return StartCoroutine(CameraFollow.Instance.MoveClampedTo(originalPosition, 1f));
        CameraFollow.Instance.ResetControl();
        DestroyImmediate(fairy);
    }

    public void Open ()
    {
        StartCoroutine(PerformMinigameAndHint());
    }

    /// <summary>
    /// Scans from the last hint down and returns the first whose condition evaluates true, or 0 if
    /// none do. If hints 1 and 3 both match, 3 is returned.
    /// </summary>
    private int FindCurrentHint ()
    {
        for (int i = Hints.Length - 1; i >= 0; --i)
        {
            if (Evaluator.EvalConditions(Hints[i].Condition, 0))
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Looks the component up on every access; RequireComponent on the class ensures it is present.
    /// </summary>
    private TranslationManager Translate {
        get {
            return GetComponent<TranslationManager>();
        }
    }

    [System.Serializable]
    public class Hint {
        /// <summary>
        /// Correction shifts the fairy's sprite away from the subject's position. Map must equal
        /// the active scene name for the hint to be shown.
        /// </summary>
        public Vector2 Correction;
        public string Condition;
        public string Map;
        public string SubjectName;
        public bool UseItem;
    }

}
