/*
 * Destroys its own GameObject once Duration seconds have passed after Start.
 */
using UnityEngine;

    public class Destory : MonoBehaviour
    {
        
	
	public float Duration;
	void Start()
	{
		Destroy(gameObject, Duration);
	}

    }
