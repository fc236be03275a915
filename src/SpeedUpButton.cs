/*
 * Speeds up all agents while the button is held with the left button.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SpeedUpButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public LevelManager Manager;

    public void OnPointerDown(PointerEventData eventData)
    {
        if(eventData.button == PointerEventData.InputButton.Left)
        {
            Manager.SpeedUpAllAgents();
        }
    }

    /// <summary>
    /// Release is not filtered by button, so any pointer-up calls SlowDownAllAgents.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        Manager.SlowDownAllAgents();
    }
}
