/*
 * Fly plays a scripted crow flight: it steps through animator states, flies to position and back
 * with linear two-and-a-half-second tweens, and runs the return inside a cover fade.
 */
using UnityEngine;
using System.Collections;

public class CrowBehaviour : CharacterBehavior
{
    public Vector3 position;

    IEnumerator Fly()
    {
        var animator = GetComponentInChildren<Animator>();
        animator.SetInteger("state", 2);

        yield return new WaitForSeconds(0.5f);
        GlobalBehaviour<MusicManager>.Instance.PlaySound("flap");

        Vector3 startPosition = transform.position;
        iTween.MoveTo(gameObject, iTween.Hash("position", position, "time", 2.5f, "easeType", iTween.EaseType.linear));

        // The outward tween still has half a second left when the cover fade starts, so the fade
        // overlaps the end of the flight.
        yield return new WaitForSeconds(2f);
        yield return StartCoroutine(Cover.Instance.FadeIn(1f));
        yield return new WaitForSeconds(1f);
        animator.SetInteger("state", 3);

        iTween.MoveTo(gameObject, iTween.Hash("position", startPosition, "time", 2.5f, "easeType", iTween.EaseType.linear));

        yield return StartCoroutine(Cover.Instance.FadeOut(1f));
        yield return new WaitForSeconds(0.6f);

        animator.SetInteger("state", 4);
        yield return new WaitForSeconds(3f);
        animator.SetInteger("state", 0);
    }
}
