/*
 * Makes the mobile player's object active at start; the Play coroutine starts mobile playback,
 * then waits two end-of-frame points before ending.
 */
using UnityEngine;
using System.Collections;

public class CrossPlatformMoviePlayer : MonoBehaviour
{
	public MobileMoviePlayer MobilePlayer;
	public MovieTexturePlayer DesktopPlayer;

	void Start()
	{
		MobilePlayer.gameObject.SetActive(true);
	}


	public IEnumerator Play()
	{
		MobilePlayer.Play();

		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
	}
}
