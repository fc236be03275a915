/*
 * Shows an animal's path preview while its button is held: pressing with the primary button starts
 * the preview for Target and releasing ends it, both only while the preview button group is
 * interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PathPreviewForAnimals : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public LevelManager Manager;
    public AnimType Target;

    private void Awake()
    {
        if (!Manager)
        {
            Manager = LevelManager.Instance;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if(eventData.button == PointerEventData.InputButton.Left && Manager.PathPreviewAnimalButtons.ButtonManager.interactable)
        {
            Manager.ActivateCharacterPathPreview(Target);
        }
        
    }

    /// <summary>
    /// Checks no mouse button, so any release ends the preview.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (Manager.PathPreviewAnimalButtons.ButtonManager.interactable)
        {
            Manager.DeactivateCharacterPathPreview(Target);
        }
    }
}
