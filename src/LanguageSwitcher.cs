/*
 * Fills a Dropdown with the TranslationManager's language names and selects the current one.
 * Choosing another saves its name under "Language" and reloads the "Options" scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(TranslationManager))]
[RequireComponent(typeof(Dropdown))]
public class LanguageSwitcher : MonoBehaviour
{
    Dropdown dropdown;
    TranslationManager translation;

    int index;
    
    void Awake()
    {
        dropdown = GetComponent<Dropdown>();

        translation = GetComponent<TranslationManager>();
        for (int a = 0; a < translation.Languages.Length; a++)
        {
            dropdown.options.Add(new Dropdown.OptionData(translation.Languages[a]));

            // If no entry equals CurrentLanguage, index keeps its default of 0 and the first
            // language is shown.
            if (TranslationManager.CurrentLanguage == translation.Languages[a])
                index = a;
        }
    }

    void Start()
    {
        dropdown.value = -1;
        dropdown.value = index;

        // The listener is added after both assignments, so setting the starting selection saves
        // nothing and triggers no reload.
        dropdown.onValueChanged.AddListener(OnValueChange);
    }

    public void OnValueChange(int index)
    {
        PlayerPrefs.SetString("Language", translation.Languages[index]);

		// Se hace esto para recargar el menú con los textos en el idioma indicado
        SceneManager.LoadScene("Options");
    }

}
