/*
 * Each content update stores the localized string for key into the tutorial's success or failure
 * explanation array at index, chosen by Success.
 */
using UnityEngine;

public class LocalizedBounceTutorial : LocalizedText
{
    public int index;
    public bool Success;
    public BounceOffTutorial Tutorial;

    public override void UpdateContent()
    {
        if(Success)
        {
            Tutorial.SuccessExplanations[index] = LocalizationManager.Instance.GetLocalizedValue(key);
        }
        else
        {
            Tutorial.FailureExplanations[index] = LocalizationManager.Instance.GetLocalizedValue(key);
        }
    }
}
