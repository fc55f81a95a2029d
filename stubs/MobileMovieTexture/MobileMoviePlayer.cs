// Stand-in for Mobile Movie Texture's player: playing a movie prints its name; there is no picture.
using UnityEngine;

public class MobileMoviePlayer : MonoBehaviour
{
    /// <summary>The movie file (StreamingAssets path).</summary>
    public string MoviePath;

    public void Play()
    {
        Engine.Print("[movie] " + (string.IsNullOrEmpty(MoviePath) ? name : MoviePath));
    }
}
