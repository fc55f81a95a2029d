/*
 * Base class for the cooking buttons. The Button starts non-interactable, and Update enables it
 * whenever the game controller's state is anything other than StateIdle. Wrong plays a buzzer and
 * blinks the Image of the first child.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CookingBehaviour : MonoBehaviour
{
    protected Button button;
    protected virtual void Start()
    {
        button = GetComponent<Button>();
        button.interactable = false;
    }

    public virtual void Wrong()
    {
        // The coroutine is started and stopped by name, so a second Wrong restarts the blink
        // instead of running two blinks at once.
        StopCoroutine("AnimateWrong");
        StartCoroutine("AnimateWrong");
    }

    IEnumerator AnimateWrong()
    {
        GlobalBehaviour<MusicManager>.Instance.PlaySound("buzzer");
        // Three on/off cycles of 0.2 s each, 1.2 s in total.
        for (int i = 0; i < 3; i++)
        {
            X.enabled = true;
            yield return new WaitForSeconds(0.2f);
            X.enabled = false;
            yield return new WaitForSeconds(0.2f);
        }
    }

    protected SprigganGameController Game
    {
        get { return SingletonBehaviour<SprigganGameController>.Instance; }
    }

    protected SprigganMenuController Menu
    {
        get { return SingletonBehaviour<SprigganMenuController>.Instance; }
    }

    public virtual void Update()
    {
        button.interactable = Game.State.GetType() != typeof(SprigganGameController.StateIdle);
    }

    public Image X
    {
        get { return transform.GetChild(0).GetComponent<Image>(); }
    }
}
