using UnityEngine;

public class SmoothLookAt : MonoBehaviour
{
    [SerializeField]
    public Transform Target;

    [SerializeField]
    private float Speed;

    private void LateUpdate()
    {
        Vector3 targetDirection = Target.position - transform.position; //Height kept, so it turns on the X-Axis as well

        transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(targetDirection), Time.deltaTime * Speed);
    }
}
