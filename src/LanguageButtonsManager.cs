using UnityEngine;

public class LanguageButtonsManager : MonoBehaviour
{
    //The GameObjects (Buttons) on the Language Selection Screen to Set Language
    public GameObject EnglishButton, SpanishButton, ChineseButton, KoreanButton;
    //Singleton. We need to check to make sure as to clear cache when needed.
    public static LanguageButtonsManager Instance;

	//Singleton and caching.
	private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Called from OnLocalize Script to Set Active the correct Language Button so we can cover the text for transition to the next language.
    /// </summary>
    public void ActivateButton()
    {
        switch (LocalizationManager.Instance.GLanguage)
        {
            case SelectedLanguage.ENGLISH:
                EnglishButton.SetActive(true);
                break;
            case SelectedLanguage.SPANISH:
                SpanishButton.SetActive(true);
                break;
            case SelectedLanguage.CHINESE:
                ChineseButton.SetActive(true);
                break;
            case SelectedLanguage.KOREAN:
                KoreanButton.SetActive(true);
                break;
            default:
                EnglishButton.SetActive(true);
                break;
        }
    }
    public void SetLanguage(int index)
    {
        LocalizationManager.Instance.SetLanguage(index);
    }
    public void LoadLanguage(string fileName)
    {
        LocalizationManager.Instance.LoadLocalizedText(fileName);
    }
}
