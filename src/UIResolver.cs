/*
 * Drives language switching from the UI. Start looks up the scene's LangResolver and resolves all
 * texts once. LanguageButton opens the selector panel and slows game time. SelectLanguage loads
 * the chosen language's properties, re-resolves the texts, then restores time and hides the panel.
 * Start must run before SelectLanguage, because langResolver is only assigned there.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIResolver : MonoBehaviour
{
    [SerializeField] private GameObject languageSelector;
    
    private LangResolver langResolver;
    
    private void Start()
    {
        // Returns null if no LangResolver exists in the scene, and the next call would then throw.
        langResolver = FindObjectOfType<LangResolver>();
        
        langResolver.ResolveTexts();
    }

    public void LanguageButton()
    {
        languageSelector.SetActive(true);
        // Slows the game to a tenth of normal speed rather than fully pausing it.
        Time.timeScale = 0.1f;
    }

    public void SelectLanguage(string lang)
    {
        // A name matching no case changes no text, but the code after the switch still restores
        // time and closes the panel.
        switch (lang)
        {
            case "English":
                langResolver.ReadProperties("English");
                langResolver.ResolveTexts();
                break;
            case "Dutch":
                langResolver.ReadProperties("Dutch");
                langResolver.ResolveTexts();
                break;
            case "German":
                langResolver.ReadProperties("German");
                langResolver.ResolveTexts();
                break;
            case "Spanish":
                langResolver.ReadProperties("Spanish");
                langResolver.ResolveTexts();
                break;
            case "Italian":
                langResolver.ReadProperties("Italian");
                langResolver.ResolveTexts();
                break;
            case "Brazilian":
                langResolver.ReadProperties("Brazilian");
                langResolver.ResolveTexts();
                break;
        }

        Time.timeScale = 1;
        languageSelector.SetActive(false);
    }
}
