/*
 * Binds a Dropdown to the "Difficulty" integer in PlayerPrefs. Start shows the saved value, or
 * Easy when none exists, and only then registers OnValueChange, so that first assignment is never
 * written back. After that, each new selection is saved at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameDifficultySwitcher : MonoBehaviour
{
    Dropdown dropdown;
    
    void Start()
    {
        dropdown = GetComponent<Dropdown>();
        dropdown.value = -1;

        if (PlayerPrefs.HasKey("Difficulty"))
        {
            Debug.Log("GET VALUE" + PlayerPrefs.GetInt("Difficulty").ToString());
            dropdown.value = PlayerPrefs.GetInt("Difficulty");
        }
        else
        {
            // Difficulty defaults to Easy when nothing is saved.
            dropdown.value = (int)GameDifficulty.Easy;
        }

        dropdown.onValueChanged.AddListener(OnValueChange);
    }
    
    public void OnValueChange(int value)
    {
        Debug.Log("SET VALUE" + value.ToString());
        PlayerPrefs.SetInt("Difficulty", value);
    }
}
