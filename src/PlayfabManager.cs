using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using PlayFab;
using PlayFab.ClientModels;

/// <summary>
/// Signs the player in to PlayFab through Facebook and keeps the account and its user data at
/// hand. Instance stays null until the sign-in and both reads have answered.
/// </summary>
public class PlayfabManager : MonoBehaviour
{
    public static PlayfabManager Instance { get; private set; }

    /// <summary>
    /// Raised each time the account and its user data have been read again.
    /// </summary>
    public static event Action AccountInfoUpdated;

    public bool SignInOnStart = true;

    public UserAccountInfo accountInfo;
    public IDictionary<string, UserDataRecord> userData = new Dictionary<string, UserDataRecord>();

    static PlayfabManager live;

    void Awake()
    {
        // One manager lives across scenes; a scene that holds another leaves the first in charge.
        if (live != null && live != this)
        {
            Destroy(gameObject);
            return;
        }
        live = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        if (live == this && SignInOnStart && Instance == null)
            SignIn();
    }

    void OnDestroy()
    {
        if (live == this) live = null;
        if (Instance == this) Instance = null;
    }

    public void SignIn()
    {
        FB.Init(() => FB.LogInWithReadPermissions(new List<string> { "public_profile" }, OnFacebookLogin));
    }

    void OnFacebookLogin(ILoginResult result)
    {
        if (!string.IsNullOrEmpty(result.Error) || result.Cancelled || result.AccessToken == null)
        {
            Debug.LogWarning("Facebook login failed: " + (result.Cancelled ? "cancelled" : result.Error));
            return;
        }
        var request = new LoginWithFacebookRequest { AccessToken = result.AccessToken.TokenString, CreateAccount = true };
        PlayFabClientAPI.LoginWithFacebook(request, OnLogin, OnError);
    }

    void OnLogin(LoginResult result)
    {
        PlayFabClientAPI.GetAccountInfo(new GetAccountInfoRequest(), OnAccountInfo, OnError);
    }

    void OnAccountInfo(GetAccountInfoResult result)
    {
        accountInfo = result.AccountInfo;
        PlayFabClientAPI.GetUserData(new GetUserDataRequest(), OnUserData, OnError);
    }

    void OnUserData(GetUserDataResult result)
    {
        userData = result.Data;
        Instance = this;
        if (AccountInfoUpdated != null)
            AccountInfoUpdated();
    }

    /// <summary>
    /// Uploads the given keys; a null value removes its key. The local copy of userData takes them
    /// at once, so a read right after sees what was sent.
    /// </summary>
    public void ClientUpdateUserData(Dictionary<string, string> data)
    {
        if (Instance == null)
            throw new InvalidOperationException("Not signed in to PlayFab");
        foreach (var pair in data)
            if (pair.Value == null) userData.Remove(pair.Key);
            else userData[pair.Key] = new UserDataRecord { Value = pair.Value, LastUpdated = DateTime.UtcNow };
        PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest { Data = data }, null, OnError);
    }

    void OnError(PlayFabError error)
    {
        Debug.LogError("PlayFab: " + error.GenerateErrorReport());
    }
}
