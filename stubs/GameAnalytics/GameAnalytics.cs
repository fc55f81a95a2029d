// Stand-in for the GameAnalytics SDK's GameAnalyticsSDK.GameAnalytics: progression events are printed, nothing is sent.
using System;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            Engine.Resetting += () => initialized = false;
        }

        static bool initialized;

        public static void Initialize()
        {
            initialized = true;
        }

        // The status is GAProgressionStatus, which the game's sources hold.
        public static void NewProgressionEvent(Enum progressionStatus, string progression01, string progression02, string progression03)
        {
            Record(progressionStatus + ":" + progression01 + ":" + progression02 + ":" + progression03);
        }

        public static void NewProgressionEvent(Enum progressionStatus, string progression01, string progression02, string progression03, int score)
        {
            Record(progressionStatus + ":" + progression01 + ":" + progression02 + ":" + progression03 + ":" + score);
        }

        static void Record(string e)
        {
            if (!initialized)
            {
                Debug.LogWarning("GameAnalytics is not initialized");
                return;
            }
            Engine.Print("[analytics] " + e);
        }
    }
}
