// Stand-in for the PlayFab SDK's PlayFab.ClientModels: the requests and results of the calls PlayfabManager makes.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    [Serializable]
    public class UserDataRecord
    {
        public string Value;
        public DateTime LastUpdated;
    }

    [Serializable]
    public class UserAccountInfo
    {
        public string PlayFabId;
    }

    public class LoginWithFacebookRequest
    {
        public string AccessToken;
        public bool? CreateAccount;
    }

    /// <summary>
    /// Empty; the SDK's LoginResult carries PlayFabId, SessionTicket and NewlyCreated.
    /// </summary>
    public class LoginResult
    {
    }

    public class GetAccountInfoRequest
    {
    }

    public class GetAccountInfoResult
    {
        public UserAccountInfo AccountInfo;
    }

    public class GetUserDataRequest
    {
    }

    public class GetUserDataResult
    {
        public Dictionary<string, UserDataRecord> Data;
    }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
    }

    public class UpdateUserDataResult
    {
    }
}
