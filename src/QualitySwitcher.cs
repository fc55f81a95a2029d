/*
 * Keeps Unity's quality level in step with a "Quality" integer in PlayerPrefs. Setup applies any
 * saved level, and Awake calls it before listing the quality names and noting the active one.
 * Start selects that entry and then listens, so later choices are saved and applied at once.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Dropdown))]
public class QualitySwitcher : MonoBehaviour
{
    Dropdown dropdown;

    int index;
    
    public static void Setup()
    {
        // With no saved key the current quality level is left as it is.
        if (PlayerPrefs.HasKey("Quality"))
            QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("Quality"), true);
    }

    void Awake()
    {
        Setup();
        dropdown = GetComponent<Dropdown>();

        Debug.LogWarning(QualitySettings.names[0]);
        Debug.Log(QualitySettings.names.Length);
        for (int a = 0; a < QualitySettings.names.Length; a++)
        {
            dropdown.options.Add(new Dropdown.OptionData(QualitySettings.names[a]));

            // The index is read after Setup, so it reflects the saved level.
            if (a == QualitySettings.GetQualityLevel())
                index = a;
        }
    }

    void Start()
    {
        dropdown.value = -1;
        dropdown.value = index;

        // Registered after the initial assignments, so setting the starting value saves nothing.
        dropdown.onValueChanged.AddListener(OnValueChange);
    }

    public void OnValueChange(int index)
    {
        PlayerPrefs.SetInt("Quality", index);
        QualitySettings.SetQualityLevel(index, true);
    }

}
