// Stand-in for the PlayFab SDK's PlayFab.PlayFabSettings: where the stand-in service keeps its data.
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabSettings
    {
        /// <summary>The stand-in service's data file; null means beside the PlayerPrefs file. Several prefs files (devices) may share one.</summary>
        public static string LocalDataPath;

        internal static string DataPath
        {
            get { return LocalDataPath ?? Engine.PrefsPath + ".playfab"; }
        }
    }
}
