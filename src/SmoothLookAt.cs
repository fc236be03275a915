using UnityEngine;

public class SmoothLookAt : MonoBehaviour
{
    [SerializeField]
    public Transform Target;

    [SerializeField]
    private float Speed;

    private void LateUpdate()
    {
        Vector3 targetDirection = Target.position - transform.position;

        targetDirection.y = 0;

        transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(targetDirection), Time.deltaTime * Speed);

        transform.LookAt(Target); //For Rotation on Z-Axis as well. Also works on X-Axis as well 
    }
}
