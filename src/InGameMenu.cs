/*
 * In-game menu. While it is enabled, the interpreter is held in EVENT state, and pressing Cancel
 * closes it. Busy is the inverse of the GraphicRaycaster's enabled flag. It blocks clicks and
 * repeated navigation while a scene change, the ratings popup or a close is pending. The
 * navigation methods all go through Teleport, which removes UI objects, fades a cover in, shows
 * the loading canvas and hands over to TeleportManager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[RequireComponent(typeof(TranslationManager))]
public class InGameMenu : MonoBehaviour
{
    public GameObject FirstElement;

    /// <summary>
    /// Kept on the raycaster instead of a field, so marking the menu busy also stops it receiving
    /// pointer clicks.
    /// </summary>
    public bool Busy
    {
        get
        {
            return this.GetComponent<GraphicRaycaster>().enabled == false;
        }
        set
        {
            this.GetComponent<GraphicRaycaster>().enabled = !value;
        }
    }

    void Update()
    {
        if (IControl.GetButtonDown("Cancel"))
        {
            this.Resume();
        }
    }

    private void OnEnable()
    {
        Interpreter.Instance.State = Interpreter.STATE.EVENT;
    }

    private void OnDisable()
    {
        // Also clears Busy, so the menu comes back clickable the next time it is enabled.
        Interpreter.Instance.State = Interpreter.STATE.NONE;
        this.Busy = false;
    }

    public void ToTitles()
    {
        if (Busy) return;
        Busy = true;

        // Any scene except Settings counts as a game scene. There the game is saved if one is
        // loaded, the music fades over 0.8 s, and the music object is destroyed 0.9 s later, after
        // the fade.
        bool fromGameScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Settings";
        if (fromGameScene)
        {
            if (SaveGame.Current != null) SaveSyncManager.Save();
            GlobalBehaviour<MusicManager>.Instance.FadeOut(0.8f);
            this.Invoke(() => Destroy(GlobalBehaviour<MusicManager>.Instance.gameObject), 0.9f);
        }

        Interpreter.Instance.State = Interpreter.STATE.EVENT;
        MainMenuController.SkipIntro = true;
        // skipData makes Teleport pass no spawn or return parameters.
        StartCoroutine(Teleport("Intro", true));
        
    }

    public void ToOptions()
    {
        if (Busy) return;
        Busy = true;
        StartCoroutine(Teleport("Options"));
    }

    public void ToAccount()
    {
        if (Busy) return;
        Busy = true;
        StartCoroutine(Teleport("Account"));
    }

    public void ToAchievements()
    {
        if (Busy) return;
        Busy = true;
        StartCoroutine(Teleport("Achievements"));
    }

    public void ToFacebook()
    {
        Application.OpenURL("https://www.facebook.com/ExampleGamePage/");
    }

    public void Share()
    {
        if (FacebookManager.Instance != null)
        {
            FacebookManager.Instance.ShareOnFacebook();
        }
    }

    public void ToFAQ()
    {
        HelpShiftManager.Instance.ShowFAQPanel();
    }

    public void ToContactUs()
    {
        HelpShiftManager.Instance.ShowContactUsPanel();
    }

    public void ToWalkthrough()
    {
        HelpShiftManager.Instance.ShowWalkthrough();
    }

    public void ToRating()
    {
        Application.OpenURL(AnalyticsManager.urlReview);
    }

    /// <summary>
    /// Opens the ratings popup; the menu takes no clicks until it closes.
    /// </summary>
    public void ToRatings()
    {
        if (Busy) return;
        Busy = true;
        GlobalBehaviour<RatingsController>.Instance.OnClose += OnCloseRating;
    }

    public void Resume()
    {
        // Ignored while a transition or the ratings popup holds the menu.
        if (Busy) return;
        Busy = true;
        // Busy stays set through the 0.01 s delay, so Cancel or Resume pressed again in that
        // window does nothing.
        this.Invoke(() =>
        {
            Busy = false;
            gameObject.SetActive(false);
        }, 0.01f);
    }

    void OnCloseRating()
    {
        Busy = false;
        // The handler removes itself, so one ratings close clears Busy only once.
        GlobalBehaviour<RatingsController>.Instance.OnClose -= OnCloseRating;
    }

    private IEnumerator Teleport(string map, bool skipData = false)
    {
        // The menu and EventSystem go first, ending UI input. MessageSystem and UI are destroyed
        // only after the cover has fully faded in.
        Destroy (GameObject.Find("menu"));
        Destroy (GameObject.Find("EventSystem"));

        SingletonBehaviour<Cover>.Instance.SetOverUI(true);
        yield return StartCoroutine(SingletonBehaviour<Cover>.Instance.FadeIn(0.5f, true));

        Destroy (GameObject.Find("MessageSystem"));
        Destroy (GameObject.Find("UI"));

        GlobalBehaviour<LoadingCanvas>.Instance.Enabled = true;
        if (skipData)
        {
            yield return TeleportManager.Teleport(map, null, Interpreter.STATE.NONE);
        }
        else
        {
            Params parameters;
            // Without a player object, only the current scene name is passed as "back" and no
            // spawnPosition.
            if (Globals.Player)
            {
                parameters = new Params() { { "spawnPosition", (Vector2) Globals.Player.transform.position }, { "back", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name } };
            }
            else
            {
                parameters = new Params() { { "back", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name } };
            }
            yield return TeleportManager.Teleport(map, parameters, Interpreter.STATE.NONE);
        }
    }
}
