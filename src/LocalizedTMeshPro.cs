/*
 * Sets its TextMeshPro text to the localized value for key, passing the component along.
 */
using UnityEngine;
using TMPro;

public class LocalizedTMeshPro : LocalizedText
{
    public TextMeshProUGUI Text;

    public override void UpdateContent()
    {
        Text.text = LocalizationManager.Instance.GetLocalizedValue(key, Text);
    }
}
