/*
 * Moves play buttons to per-language anchored positions each time the object is enabled, but only
 * when the global language has changed since the positions were last applied.
 */
using UnityEngine;

public class PlayButtonOrganizerRules : MonoBehaviour
{
    public SelectedLanguage CurLanguage;
    public ButtonOrganizer[] PlayButtons;

    private void OnEnable()
    {
        // CurLanguage records the last applied language, so re-enabling under the same language
        // skips the layout work.
        if (CurLanguage != LocalizationManager.Instance.GLanguage)
        {
            CurLanguage = LocalizationManager.Instance.GLanguage;
            // Although ButtonOrganizer is a struct copied into the loop variable, its
            // RectTransform field is a reference, so the position change reaches the real button.
            foreach (ButtonOrganizer Button in PlayButtons)
            {
                switch(CurLanguage)
                {
                    case SelectedLanguage.ENGLISH:
                        Button.Button.anchoredPosition = Button.EnglishPosition;
                        break;
                    case SelectedLanguage.SPANISH:
                        Button.Button.anchoredPosition = Button.SpanishPosition;
                        break;
                    case SelectedLanguage.CHINESE:
                        Button.Button.anchoredPosition = Button.ChinesePosition;
                        break;
                    case SelectedLanguage.KOREAN:
                        Button.Button.anchoredPosition = Button.KoreanPosition;
                        break;
                    // Any language without its own position uses the English layout.
                    default:
                        Button.Button.anchoredPosition = Button.EnglishPosition;
                        break;
                }
            }
            
        }
    }

    /// <summary>
    /// Serializable so each button's four positions and target can be set in the Inspector.
    /// </summary>
    [System.Serializable]
    public struct ButtonOrganizer
    {
        public Vector2 EnglishPosition;
        public Vector2 SpanishPosition;
        public Vector2 ChinesePosition;
        public Vector2 KoreanPosition;
        public RectTransform Button;
    }


}
