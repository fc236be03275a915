/*
 * Each refresh stores the localized string for key into TargetT's Explanations slot at index.
 */
using UnityEngine;

public class LocalizedTutorial : LocalizedText
{ 
    public int index;
    public Tutorial TargetT;

    public override void UpdateContent()
    {
        TargetT.Explanations[index] = LocalizationManager.Instance.GetLocalizedValue(key);
        
    }
}
