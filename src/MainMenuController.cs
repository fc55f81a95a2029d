using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The title scene: plays the intro movie, unless coming back from the game.
/// </summary>
public class MainMenuController : MonoBehaviour
{
	public static bool SkipIntro;

	public CrossPlatformMoviePlayer MoviePlayer;


	void Start()
	{
		if (MoviePlayer == null)
			MoviePlayer = FindObjectOfType<CrossPlatformMoviePlayer>();

		if (!SkipIntro && MoviePlayer != null)
			StartCoroutine(MoviePlayer.Play());

		SkipIntro = false;
	}

	/// <summary>
	/// The title's buttons: fades out and loads the scene (Load, Options, Account, Achievements).
	/// </summary>
	public void GoTo(string scene)
	{
		StartCoroutine(TeleportTo(scene));
	}

	IEnumerator TeleportTo(string scene)
	{
		// As BackToTitle: no further clicks during the fade.
		EventSystem.current.enabled = false;
		yield return StartCoroutine(Cover.Instance.FadeIn(0.5f));
		yield return TeleportManager.LightTeleport(scene);
	}
}
