/*
 * Each StartEnigma coroutine leaves for a named puzzle scene by fading the cover in, destroying
 * the object named UI and doing a light teleport.
 */
using UnityEngine;
using System.Collections;

public class Mushroom : CharacterBehavior
{
    public IEnumerator StartEnigma()
    {
        // Switch 930 at zero picks the Mushroom scene; any other value picks CircleMinigame1.
        if (Global<Interpreter>.Instance.GetSwitch(930) == 0)
            yield return StartCoroutine(StartEnigmaByName("Mushroom"));
        else
            yield return StartCoroutine(StartEnigmaByName("CircleMinigame1"));
    }
    public IEnumerator StartEnigma2()
    {
        yield return StartCoroutine(StartEnigmaByName("CircleMinigame2"));
    }
    public IEnumerator StartEnigma3()
    {
        yield return StartCoroutine(StartEnigmaByName("CircleMinigame3"));
    }
    public IEnumerator StartEnigma4()
    {
        yield return StartCoroutine(StartEnigmaByName("CircleMinigame4"));
    }
    IEnumerator StartEnigmaByName(string enigmaName)
    {
        yield return StartCoroutine(Cover.Instance.FadeIn(1f));
        DestroyImmediate(GameObject.Find("UI"));
        yield return TeleportManager.LightTeleport(enigmaName);
    }
}
