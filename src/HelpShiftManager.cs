using UnityEngine;
using Helpshift;

/// <summary>
/// Opens the Helpshift support panels. Callers use Instance without a check, so one is made on
/// demand.
/// </summary>
public class HelpShiftManager : Global<HelpShiftManager>
{
    public string ApiKey = "";
    public string Domain = "example.helpshift.com";
    public string AppId = "example_platform";
    /// <summary>
    /// The FAQ section that holds the walkthrough.
    /// </summary>
    public string WalkthroughSection = "walkthrough";

    public override void Awake()
    {
        base.Awake();
        HelpshiftSdk.getInstance().install(ApiKey, Domain, AppId);
    }

    public void ShowFAQPanel()
    {
        HelpshiftSdk.getInstance().showFAQs();
    }

    public void ShowContactUsPanel()
    {
        HelpshiftSdk.getInstance().showConversation();
    }

    public void ShowWalkthrough()
    {
        HelpshiftSdk.getInstance().showFAQSection(WalkthroughSection);
    }
}
