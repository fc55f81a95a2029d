/*
 * Returns from a menu scene. Back starts TeleportTo, which turns off UI input and waits for the
 * cover to fade in. It then teleports to the scene stored under the "back" parameter, at its saved
 * spawn position. With no such parameter, it sets SkipIntro and light-teleports to the given map.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class BackToTitle : MonoBehaviour
{
    public void Back()
    {
        StartCoroutine(TeleportTo("Intro"));
    }

    public IEnumerator TeleportTo(string mapName)
    {
        EventSystem.current.enabled = false;
        yield return StartCoroutine(Cover.Instance.FadeIn(0.5f));
        var back = TeleportManager.Param<string>("back");
        if (back != null)
        {
            var spawnPosition = TeleportManager.Param<Vector2>("spawnPosition");
            yield return TeleportManager.Teleport(back, new Params {{"spawnPosition", spawnPosition}});
        }
        else
        {
            MainMenuController.SkipIntro = true;
            yield return TeleportManager.LightTeleport(mapName);
        }
    }
}
