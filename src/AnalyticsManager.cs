using UnityEngine;
using GameAnalyticsSDK;

/// <summary>
/// Sends minigame progression to GameAnalytics. Instance is null when the scene holds no manager,
/// so callers check it first.
/// </summary>
public class AnalyticsManager : MonoBehaviour
{
    public static AnalyticsManager Instance { get; private set; }

    /// <summary>
    /// The store page where players leave a review.
    /// </summary>
    public static string urlReview = "https://store.example.com/adventure/review";

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        GameAnalytics.Initialize();
    }

    void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }

    public void StartLevel(string world, string level, string stage)
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, world, level, stage);
    }

    public void CompleteLevel(string world, string level, string stage, int score)
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, world, level, stage, score);
    }

    public void FailLevel(string world, string level, string stage, int score)
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, world, level, stage, score);
    }
}
