// Stand-in for the GameAnalytics SDK's GameAnalyticsSDK.GameAnalytics: progression events are recorded and printed, nothing is sent.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        static readonly List<string> events = new List<string>();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            Engine.Resetting += () => { events.Clear(); Initialized = false; };
        }

        public static bool Initialized { get; private set; }

        /// <summary>The events sent so far, as "Status:p1:p2:p3[:score]".</summary>
        public static IList<string> SentEvents
        {
            get { return events.AsReadOnly(); }
        }

        public static void Initialize()
        {
            Initialized = true;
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
            if (!Initialized)
            {
                Debug.LogWarning("GameAnalytics is not initialized");
                return;
            }
            events.Add(e);
            Engine.Print("[analytics] " + e);
        }
    }
}
