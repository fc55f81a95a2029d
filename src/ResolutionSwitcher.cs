/*
 * Lists each resolution in Screen.resolutions in a Dropdown as "widthxheight" and selects the one
 * that matches the current resolution. OnValueChanged applies the chosen entry and keeps the
 * fullscreen state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResolutionSwitcher : MonoBehaviour
{
    Dropdown dropdown;
    
    void Start()
    {
        dropdown = GetComponent<Dropdown>();
        
        int index = 0;
        for(int i = 0; i < Screen.resolutions.Length; i++)
        {
            Resolution current = Screen.resolutions[i];

            // If no entry equals the current resolution, index stays 0 and the first entry is
            // shown.
            if (current.Equals(Screen.currentResolution))
                index = i;

            dropdown.options.Add(new Dropdown.OptionData(current.width + "x" + current.height));
        }
        dropdown.value = index;
        // Setting the value it already holds (0) shows nothing, so the caption is refreshed here.
        dropdown.RefreshShownValue();
    }
    
    public void OnValueChanged(int newValue)
    {
        // newValue indexes the same Screen.resolutions array the options were built from, so each
        // option maps to its entry.
        Resolution selectedResolution = Screen.resolutions[newValue];
        Screen.SetResolution(selectedResolution.width, selectedResolution.height, Screen.fullScreen);
    }
}
