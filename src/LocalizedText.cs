/*
 * Base component that adds itself once to the localization manager's list on Start and refreshes
 * at once; subclasses override UpdateContent, and destruction removes the entry.
 */
using UnityEngine;

public class LocalizedText : MonoBehaviour
{
    public string key;

    public void Start()
    {
        if (!LocalizationManager.Instance.myLocalizedText.Contains(this))
        {
            LocalizationManager.Instance.myLocalizedText.Add(this);
        }

        UpdateContent();
    }

    public virtual void UpdateContent()
    {

    }

    private void OnDestroy()
    {
        // Unity's object truth test skips removal when the manager is already gone, for example
        // during scene teardown.
        if(LocalizationManager.Instance)
            LocalizationManager.Instance.myLocalizedText.Remove(this);
    }
}
