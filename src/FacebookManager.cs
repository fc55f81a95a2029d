/*
 * Keeps one persistent instance that initializes the Facebook SDK and shares a link built from
 * ShareUrl, ShareTitle and ShareDescription. ShareOnFacebook shares at once when logged in.
 * Otherwise it asks for public_profile read permission, and OnLogin shares once the login
 * succeeds. Failures are only logged as warnings.
 */
using System;
using UnityEngine;
using Facebook.Unity;

/// <summary>
/// Shares the game's page on Facebook, logging in first when needed. Instance is null when the
/// scene holds no manager.
/// </summary>
public class FacebookManager : MonoBehaviour
{
    public static FacebookManager Instance { get; private set; }

    public string ShareUrl = "https://www.example.com/adventure";
    public string ShareTitle = "A fairy tale adventure";
    public string ShareDescription = "I'm playing this point-and-click adventure. Come and play too!";

    void Awake()
    {
        // A later copy destroys its whole object and leaves the first instance in charge.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        if (!FB.IsInitialized)
            FB.Init();
    }

    void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }

    public void ShareOnFacebook()
    {
        if (FB.IsLoggedIn)
            Share();
        else
            FB.LogInWithReadPermissions(new[] { "public_profile" }, OnLogin);
    }

    void OnLogin(ILoginResult result)
    {
        if (FB.IsLoggedIn)
            Share();
        else
            Debug.LogWarning("Facebook login failed: " + (result.Cancelled ? "cancelled" : result.Error));
    }

    void Share()
    {
        // The Uri constructor throws on a malformed ShareUrl.
        FB.ShareLink(new Uri(ShareUrl), ShareTitle, ShareDescription, null, OnShared);
    }

    void OnShared(IShareResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
            Debug.LogWarning("Share failed: " + result.Error);
    }
}
