// Stand-in for the PlayFab SDK's PlayFab.PlayFabClientAPI: an in-process service whose accounts and user data live in a file beside the PlayerPrefs file; answers arrive at the end of the frame.
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabClientAPI
    {
        static string session;
        static readonly List<Action> answers = new List<Action>();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            Engine.AfterFrame += Deliver;
            Engine.Resetting += () => { session = null; answers.Clear(); };
        }

        static void Deliver()
        {
            var now = answers.ToArray();
            answers.Clear();
            foreach (var a in now) a();
        }

        static void Answer<T>(T result, Action<T> onResult)
        {
            if (onResult != null) answers.Add(() => onResult(result));
        }

        static void Fail(string error, string message, Action<PlayFabError> onError)
        {
            var e = new PlayFabError { Error = error, ErrorMessage = message };
            if (onError != null) answers.Add(() => onError(e));
        }

        /// <summary>Signs in the Facebook user the token stands for; makes the account when asked to.</summary>
        public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            var facebookId = Facebook.Unity.AccessToken.UserIdOf(request.AccessToken);
            if (facebookId == null)
            {
                Fail("InvalidFacebookToken", "The Facebook access token is not valid.", errorCallback);
                return;
            }
            var store = PlayFabStore.Load();
            var account = store.FindByFacebook(facebookId);
            bool created = false;
            if (account == null)
            {
                if (request.CreateAccount != true)
                {
                    Fail("AccountNotFound", "No account is linked to this Facebook user.", errorCallback);
                    return;
                }
                account = store.Create(facebookId);
                store.Save();
                created = true;
            }
            session = account.PlayFabId;
            var name = Facebook.Unity.FB.UserName(facebookId);
            Engine.Print("[playfab] " + (created ? "new account; " : "") + "signed in as " + (name == null ? account.PlayFabId : name + " (" + account.PlayFabId + ")"));
            Answer(new LoginResult(), resultCallback);
        }

        public static void GetAccountInfo(GetAccountInfoRequest request, Action<GetAccountInfoResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            var account = Session(errorCallback);
            if (account == null) return;
            Answer(new GetAccountInfoResult { AccountInfo = new UserAccountInfo { PlayFabId = account.PlayFabId } }, resultCallback);
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            var account = Session(errorCallback);
            if (account == null) return;
            var data = new Dictionary<string, UserDataRecord>();
            foreach (var kv in account.Data)
                data[kv.Key] = new UserDataRecord { Value = kv.Value.Value, LastUpdated = kv.Value.LastUpdated };
            Answer(new GetUserDataResult { Data = data }, resultCallback);
        }

        /// <summary>Writes the given keys (a null value removes one).</summary>
        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            var store = PlayFabStore.Load();
            var account = session == null ? null : store.Find(session);
            if (account == null)
            {
                Fail("NotAuthenticated", "Not signed in.", errorCallback);
                return;
            }
            // Any number of keys is written; the PlayFab service rejects more than ten in one
            // request.
            if (request.Data != null)
                foreach (var kv in request.Data)
                {
                    if (kv.Value == null) account.Data.Remove(kv.Key);
                    else account.Data[kv.Key] = new PlayFabStore.Record { Value = kv.Value, LastUpdated = DateTime.UtcNow };
                }
            account.DataVersion++;
            store.Save();
            Engine.Print("[playfab] saved " + (request.Data == null ? 0 : request.Data.Count) + " keys of user data");
            // Empty; the SDK's UpdateUserDataResult reports the new DataVersion, which stays in
            // the store here.
            Answer(new UpdateUserDataResult(), resultCallback);
        }

        static PlayFabStore.Account Session(Action<PlayFabError> errorCallback)
        {
            var account = session == null ? null : PlayFabStore.Load().Find(session);
            if (account == null) Fail("NotAuthenticated", "Not signed in.", errorCallback);
            return account;
        }
    }
}
