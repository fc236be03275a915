using UnityEngine;

public class Cage : MonoBehaviour
{
    public NavAgent AnimalToCage;         //animal that it wants towards this cage
    public AnimColor CageColor;     //the color its about to recieve
    public Animator cageanimator; //change the cages color! (1 change it to black and back to white)

    public void CheckAnimalToCage(NavAgent PassedAnimal)
    {
        // The expected animal in the cage colour is caged; a different animal in the cage colour
        // fails; any other animal is ignored.
        if (AnimalToCage == PassedAnimal && AnimalToCage.AnimalColor == CageColor)
        {
			AnimalToCage.AgentAnimator.SetTrigger("GoAngry");

			AnimalToCage.enabled = false;
            cageanimator.SetTrigger("1");
        }
		else if(AnimalToCage != PassedAnimal && PassedAnimal.AnimalColor == CageColor)
		{
			PassedAnimal.Failure ();
            cageanimator.SetTrigger("1");
        }
    }
}
