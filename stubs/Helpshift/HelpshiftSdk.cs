// Stand-in for the Helpshift SDK's Helpshift.HelpshiftSdk: each panel prints what it would show.
using UnityEngine;

namespace Helpshift
{
    public class HelpshiftSdk
    {
        static HelpshiftSdk instance;
        string appId;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            Engine.Resetting += () => instance = null;
        }

        public static HelpshiftSdk getInstance()
        {
            return instance ?? (instance = new HelpshiftSdk());
        }

        public void install(string apiKey, string domainName, string appId)
        {
            // apiKey and domainName are ignored; the SDK connects with them.
            this.appId = appId;
        }

        public void showFAQs()
        {
            if (Ready()) Engine.Print("[helpshift] Help: frequently asked questions");
        }

        public void showConversation()
        {
            if (Ready()) Engine.Print("[helpshift] Contact us: write your message to the support team");
        }

        public void showFAQSection(string sectionPublishId)
        {
            if (Ready()) Engine.Print("[helpshift] Help section: " + sectionPublishId);
        }

        bool Ready()
        {
            if (appId == null) Debug.LogWarning("Helpshift is not installed");
            return appId != null;
        }
    }
}
