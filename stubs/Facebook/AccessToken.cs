// Stand-in for the Facebook SDK's Facebook.Unity.AccessToken.
using System;

namespace Facebook.Unity
{
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }

        internal static int issued;

        internal AccessToken(string userId, DateTime now)
        {
            TokenString = "token-" + userId + "-" + (++issued);
        }

        /// <summary>The user a token was issued to, or null (what the service checks).</summary>
        internal static string UserIdOf(string tokenString)
        {
            if (tokenString == null || !tokenString.StartsWith("token-")) return null;
            var parts = tokenString.Split('-');
            return parts.Length == 3 && parts[1] == FB.UserId ? parts[1] : null;
        }
    }
}
