using UnityEngine;
using System;

public class AIDestinationsPoints : MonoBehaviour
{
    [Header("Navpoint Movement Variables")]
    [SerializeField]
    public Destination[] destinations; //the array number and its position this Agent is set to go towards

    [Serializable]
    public class Destination
    {
        public Vector3 pos; //each array has a different position
    }
}
