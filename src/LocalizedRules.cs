/*
 * Fills its TextMeshPro text with the manager's rules-specific localized value for key.
 */
using UnityEngine;


public class LocalizedRules : LocalizedTMeshPro
{
    public override void UpdateContent()
    {
        Text.text = LocalizationManager.Instance.GetLocalizedValueRules(key, Text);
    }
}
