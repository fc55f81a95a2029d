using UnityEngine;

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
}
