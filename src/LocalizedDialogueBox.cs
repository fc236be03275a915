/*
 * Refreshes by passing its TextMeshPro field to the manager's localized-value lookup.
 */
using UnityEngine;

public class LocalizedDialogueBox : LocalizedTMeshPro
{
    public override void UpdateContent()
    {
        LocalizationManager.Instance.GetLocalizedValue(Text);
    }
}
