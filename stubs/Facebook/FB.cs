// Stand-in for the Facebook SDK's Facebook.Unity.FB: one local user who agrees to every request; sharing prints what would be posted.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        internal const string UserId = "100000000000001";
        const string FullName = "Player";
        static int posts;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            Engine.Resetting += () => { IsInitialized = false; AccessToken.CurrentAccessToken = null; AccessToken.issued = 0; posts = 0; };
        }

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        internal static string UserName(string userId)
        {
            return userId == UserId ? FullName : null;
        }

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            var result = new Result();
            if (!IsInitialized)
                result.Error = "FB.Init() has not been called.";
            else
            {
                // No dialog is shown and the result is never cancelled; the SDK's login dialog can
                // be closed, giving Cancelled.
                if (!IsLoggedIn)
                {
                    AccessToken.CurrentAccessToken = new AccessToken(UserId, DateTime.UtcNow);
                    Engine.Print("[facebook] logged in as " + FullName);
                }
                result.AccessToken = AccessToken.CurrentAccessToken;
                result.RawResult = "{\"user_id\":\"" + UserId + "\"}";
            }
            if (callback != null) callback(result);
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            var result = new Result();
            if (!IsLoggedIn)
                result.Error = "Not logged in.";
            else
            {
                // Posts with no dialog, so Cancelled stays false; the SDK's share dialog can be
                // dismissed.
                result.PostId = UserId + "_" + (++posts);
                result.RawResult = "{\"id\":\"" + result.PostId + "\"}";
                Engine.Print("[facebook] shared: " + contentTitle + (string.IsNullOrEmpty(contentDescription) ? "" : " - " + contentDescription) + (contentURL == null ? "" : " " + contentURL));
            }
            if (callback != null) callback(result);
        }

        public static class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback = null)
            {
                var result = new Result();
                if (!IsLoggedIn)
                    result.Error = "No access token to refresh.";
                else
                {
                    AccessToken.CurrentAccessToken = new AccessToken(UserId, DateTime.UtcNow);
                    result.AccessToken = AccessToken.CurrentAccessToken;
                    result.RawResult = "{\"access_token\":\"" + result.AccessToken.TokenString + "\"}";
                }
                if (callback != null) callback(result);
            }
        }
    }
}
