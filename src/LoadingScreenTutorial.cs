/*
 * Runs a scrolling message sequence on the loading screen and remembers in PlayerPrefs that it has
 * finished. Run starts the coroutine; each translated message is shifted down and tweened back up
 * over four seconds, and after the last one the text is reset, Complete is set and the caller's
 * callback runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using TMPro;
using System.Collections.Generic;


public class LoadingScreenTutorial : MonoBehaviour, ITranslatable
{
    public TextMeshProUGUI TextComponent;

    T ITranslatable.GetComponent<T>()
    {
        return GetComponent<T>();
    }

    public void Run(Action onComplete)
    {
		StartCoroutine(RunTutorial(onComplete));
    }

    IEnumerator RunTutorial(Action onComplete)
    {
        var messages = new List<string>()
        {
            "Loading_LogoMessage",
            "Loading_Promotion"
        };

        foreach (var message in messages)
        {
            TextComponent.text = LanguageManager.Instance.GetText(message);
            TextComponent.alignment = TextAlignmentOptions.Center;

            yield return 0;
            yield return 0;

            // Drops the text 230 units so the tween below can scroll it back up to its original
            // place.
            TextComponent.transform.position = new Vector3(TextComponent.transform.position.x, TextComponent.transform.position.y - 230f, 0);
            var mask = TextComponent.transform.parent.GetComponent<RectMask2D>();
            mask.padding = new Vector4(mask.padding.x, -311f, mask.padding.z, -29f);
            iTween.ValueTo(gameObject, iTween.Hash("from", TextComponent.transform.position, "to", new Vector3(TextComponent.transform.position.x, TextComponent.transform.position.y + 230, 0), "time", 4, "onupdatetarget", gameObject, "onupdate", "MoveGUIElement"));
            // Five seconds per message: the four-second scroll plus one second held in place.
            yield return new WaitForSeconds(5);
        }

        TextComponent.alignment = TextAlignmentOptions.BottomLeft;
        TextComponent.text = string.Empty;
        Complete = true;
        onComplete();
        yield break;
    }

    /// <summary>
    /// Called by iTween through the "onupdate" name string while the text scrolls up.
    /// </summary>
    void MoveGUIElement(Vector3 position)
    {
        TextComponent.transform.position = position;
    }

    public bool Complete
    {
        // Only the key's presence counts; the stored value is never read.
        get { return PlayerPrefs.HasKey("LoadTutorialComplete"); }
        private set
        {
            if(value)
                PlayerPrefs.SetInt("LoadTutorialComplete", 1);
            else
                PlayerPrefs.DeleteKey("LoadTutorialComplete");
        }
    }
}
