// Stand-in for the Facebook SDK example scene's Facebook.Unity.Example.MenuBase: an IMGUI menu that prints each response.
using UnityEngine;

namespace Facebook.Unity.Example
{
    public abstract class MenuBase : MonoBehaviour
    {
        string LastResponse;

        protected abstract void GetGui();

        protected virtual void OnGUI()
        {
            GetGui();
        }

        protected bool Button(string label)
        {
            return GUILayout.Button(label);
        }

        protected void HandleResult(IResult result)
        {
            if (result == null)
                LastResponse = "Null Response";
            else if (!string.IsNullOrEmpty(result.Error))
                LastResponse = "Error Response: " + result.Error;
            else if (result.Cancelled)
                LastResponse = "Cancelled Response: " + result.RawResult;
            else
                LastResponse = "Success Response: " + result.RawResult;
            Engine.Print("[facebook] " + LastResponse);
        }
    }
}
