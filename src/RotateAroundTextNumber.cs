/*
 * Spins a UI element around a target at 20 degrees per second about the target's forward axis; the
 * position and rotation captured in Awake can be restored from the context menu.
 */
using UnityEngine;

public class RotateAroundTextNumber : MonoBehaviour
{
    [SerializeField]
    private RectTransform ThisOBJ, Target;

    Vector3 StartPos, StartRot;

    private void Awake()
    {
        StartPos = ThisOBJ.anchoredPosition;
        StartRot = ThisOBJ.localEulerAngles;
    }

    void Update()
    {
        // Scaling by deltaTime keeps the speed frame-rate independent, for example 0.33° per frame
        // at 60 fps.
        ThisOBJ.RotateAround(Target.position, Target.forward, 20 * Time.deltaTime);
    }

    [ContextMenu("Reset")]
    public void ResetPosition()
    {
        ThisOBJ.anchoredPosition = StartPos;
        ThisOBJ.localEulerAngles = StartRot;
    }
}
