/*
 * Shows a localized level label and fires the UI button animator's Appear trigger for the level.
 */
using UnityEngine;
using TMPro;

public class LevelText : MonoBehaviour
{
    public TextMeshProUGUI Text;
    public LevelManager Manager;

    private void OnEnable()
    {     
        if (!Manager)
        {
            Manager = LevelManager.Instance;
           
        }
        if (Text)
        {
            // The label is rebuilt on every enable, e.g. the localized word plus LevelIndex 3, so
            // Activate refreshes it.
            Text.text = LocalizationManager.Instance.GetLocalizedValue("Level", Text) + " " + Manager.LevelIndex;
        }
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }

    public void FadeButtonsUIIn()
    {
        Manager.UIButtonsAnim.SetTrigger("Appear");
    }

    public void Activate()
    {
        gameObject.SetActive(true);
    }
}
