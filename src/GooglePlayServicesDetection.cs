/*
 * Disables its own GameObject in Awake on every platform except Android.
 */
using UnityEngine;

public class GooglePlayServicesDetection : MonoBehaviour
{
    private void Awake()
    {
        if (Application.platform != RuntimePlatform.Android)
            gameObject.SetActive(false);
    }
}
