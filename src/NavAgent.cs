using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

/// <summary>
/// Walks an animal around its AIDestinations loop, swaps its black/white colours when it bumps a
/// differently coloured agent, and reports success or failure to the LevelManager.
/// </summary>
public class NavAgent : MonoBehaviour
{
    [Header("Components")]
    public Collider AgentCollider; //so the script can locate the Collider that is assigned to the Player
    public AIDestinationsPoints AIDestinations; //so the script can locate the AIDestination that is assigned to the Player
    public MeshRenderer[] myRenderers; //renderers of the Player Object to showcase the correct model
    public Transform MyTransform; //references the transform of the player
    public AgentLineDraw AgentLine;
    public LevelManager myLevelManager; //reference to my LevelManager
    public Transform ArrowHead;
    public Animator AgentAnimator; //players animator so the script knows where to locate it

    public Sprite Normal;
    public Sprite Angry;
    public SpriteRenderer Icon;
    public SpriteRenderer ArrowIcon;

    public Cage CurCage; //the current cage this agent is at

    public Color ColorForPathPreview;

    [Header("Booleans")]
    [SerializeField]
    bool Affected;    //whether the agent's colors are currently swapped
    [SerializeField]
    public bool Reversing;      //the agents going forwards or backwards
    public bool EnteredCage;
    public bool Bounced;        //used in the NavAgent script

    [Header("Variables")]
    public int NavIndex; //the moment or specific index of the Agents current location/destination
    public float Speed;//the speed the agent will travel at
    public Vector3 newTravelPosition;//the Vector3 pos the agent needs to travel to.
    private Vector3 ArrowTargetDirection;
    public float RotationSpeed = 360;//how quickly arrow object on agent rotates
    public float SpeedMultiplier = 2.5F;

    public AnimColor AnimalColor;  //references AnimatorColor enum which defines the color of this object
    public AnimType AnimalType;  //references AnimatorType enum which defins the Type of Animal this script is assigned to

    private float DefaultSpeed;

    public float MinDistance = .1F;   //the NavAgent Doesnt need exact precision when traveling along the AI destinations.

    #region Gets
    public bool SetAffected
    {
        get
        {
            return Affected;
        }
        set
        {
            Affected = value;
        }
    }
    #endregion

    void Awake()
    {
		if (!AIDestinations) 
		{
			AIDestinations = GetComponent<AIDestinationsPoints> (); //Applies the Destinations values that are assigned to the transform
		}

        if(myRenderers == null || myRenderers.Length == 0) 
		{
			myRenderers = GetComponentsInChildren<MeshRenderer>(); //gets all MeshRenderers from children of this object
		}
        
		if (!AgentLine) 
		{
			AgentLine = GetComponent<AgentLineDraw> ();
		}

		if (!AgentAnimator) 
		{
			AgentAnimator = GetComponent<Animator> (); //applies the AgentAnimator variable to the Player animator.
		}

		if (!MyTransform)//SetsTransform
		{
			MyTransform = transform;
		}     

		if (!Icon) 
		{
			Icon = GetComponentInChildren<SpriteRenderer>();
		}     

        // Starts at -1 so the SetIndex call in Start advances to index 0, the first destination.
        NavIndex = -1; //ensures the navigation works on from the start at the beginning

		// Stored once so SlowDown returns to the Inspector speed however many times SpeedUp has
		// run.
		DefaultSpeed = Speed;

		if (!myLevelManager) {
			myLevelManager = LevelManager.Instance;
		}

		if (myLevelManager) 
		{
			// Paints the starting materials from Affected before any movement, without the path
			// preview tint.
			ApplyMaterialsColorOnAffected (myLevelManager.Black, myLevelManager.White, false);
		}
    }

    private void Start()
    {
        SetIndex();
        
		if (myLevelManager) 
		{
			myLevelManager.NavAgents.Add (this);
			// Each agent adds one to AgentsToDestroy when it registers.
			myLevelManager.AgentsToDestroy++;

            myLevelManager.ActivatePathPreviewButtons(AnimalType);
        }
        // Agents start frozen; Update and collision handling stay off until this component is
        // enabled again.
        enabled = false;
    }

    void Update()
    {
        // While Bounced, the arrival check is skipped; the next SetIndex clears it.
        if (Bounced == false) 
		{
			//Will trigger the Player to move towards the nexous destination set in the SetIndex function once the Player has reached the current destination.
			if (Mathf.Abs (Vector3.Distance (MyTransform.position, newTravelPosition)) <= MinDistance) 
			{
				SetIndex ();
			}
		}

		//moves the Player no matter how high the Frame Rate
		Vector3 direction = newTravelPosition - transform.position;
		// Normalizing keeps the step at Speed units per second whatever the remaining distance.
		MyTransform.Translate (direction.normalized * Speed * Time.deltaTime); 

		//checks the distance from the player to the cage its heading for
		if (EnteredCage && CurCage) 
		{
			if (Vector3.Distance(MyTransform.position, CurCage.transform.position) <= MinDistance)
			{
				CurCage.CheckAnimalToCage (this);
			}
		}

        if (ArrowHead)
        {
            // Turns at most RotationSpeed degrees per second; at 360 a half turn takes half a
            // second.
            ArrowHead.rotation = Quaternion.RotateTowards(ArrowHead.rotation, Quaternion.LookRotation(ArrowTargetDirection), Time.deltaTime * RotationSpeed);
        }
	}

    public void FindDestination()
    {
        // NavIndex must already lie in 0..Length-1; SetIndex keeps it there.
        newTravelPosition = AIDestinations.destinations[NavIndex].pos;

        if (ArrowHead)
        {
            ArrowTargetDirection = newTravelPosition - ArrowHead.position;
            // Flattened so the arrow only turns around the vertical axis.
            ArrowTargetDirection.y = 0;
        }
    }  

    public void SetIndex() //sets the AI to go to its next destination
    {
        if (Reversing == false) //if it is moving forwards it will add to navindex
        {
            NavIndex++;
            // Forward wrap: with 4 points the index runs 0,1,2,3,0.
            if (NavIndex >= AIDestinations.destinations.Length) //if the Navigation is greater or equal to the maximo number index of the AIDestinations then it will reset back to 0 from the List.
            {
                NavIndex = 0;
            }
        }
        else
        {
            NavIndex--;         //otherwise if it is set to be Reversed then it will remove 1 from it and reverse its movement through the array
            if (NavIndex < 0)//if the navigation went below the first destination then it will go to the last destination in the array
            {
                // Backward wrap: with 4 points, stepping back from 0 lands on 3.
                NavIndex = AIDestinations.destinations.Length - 1;
            }
        }
        FindDestination(); //if the player reaches its destination it will find new destination to move towards
        if (Bounced)
        {
            Bounced = false;
        }
    }

	public void SetIconToAngry()
	{
		Icon.sprite = Angry;
	}

	public void SetIconToNormal()
	{
        if (Icon.sprite != Normal)
        {
            Icon.sprite = Normal;
        }
	}

    public void ApplyEffect()//deals with the applying of the effect if the animal has hit another animal
    {
        if (Affected) //if the bool Affected is set to true
                    //then it will change to false and resume the standard material until it hits another agent
                    //the same can be said if this is not set to true, then it is to change 
        {
            // Each call toggles: Affected true means White with swapped materials, false means
            // Black.
            Affected = false;

            if (AnimalColor != AnimColor.Black) 
            {
				AnimalColor = AnimColor.Black;
			}
			//checks if there are renderers and a level manager
			if (myRenderers != null && myLevelManager) 
			{
				// Expects at least two renderers, body at 0 and the second colour at 1.
				myRenderers [0].material = myLevelManager.Black;
				myRenderers [1].material = myLevelManager.White;
			}
        }
        else
        {
            Affected = true;

			if (AnimalColor != AnimColor.White)
			{
				AnimalColor = AnimColor.White;
			}

			if (myRenderers != null && myLevelManager) 
			{
				myRenderers [0].material = myLevelManager.White;
				myRenderers [1].material = myLevelManager.Black;
			}
        }
    }

	/// <summary>
	/// Applies colours for the current Affected state without toggling it; the materials are passed
	/// in so callers can choose which pair to show. ShowingDirections tints Icon and ArrowIcon.
	/// </summary>
	public void ApplyMaterialsColorOnAffected(Material NewBlack, Material NewWhite, bool ShowingDirections)
	{
		if (myLevelManager) 
		{
			if (Affected) 
			{
				if (AnimalColor != AnimColor.White)
				{
					AnimalColor = AnimColor.White;
				}

				if (myRenderers != null) 
				{
                    if (myRenderers[0])
                    {
                        myRenderers[0].material = NewWhite;
                    }
                    if (myRenderers[1])
                    {
                        myRenderers[1].material = NewBlack;
                    }                 
                }
			}
			else
			{
				if (AnimalColor != AnimColor.Black)
				{
					AnimalColor = AnimColor.Black;
				}

				if (myRenderers != null) 
				{
                    if (myRenderers[0])
                    {
                        myRenderers[0].material = NewBlack;
                    }
                    if (myRenderers[1])
                    {
                        myRenderers[1].material = NewWhite;
                    }
                }
			}

            // Only Icon's colour is tested; ArrowIcon is assumed to follow it.
            if (ShowingDirections && Icon.color != ColorForPathPreview)
            {
                Icon.color = ColorForPathPreview;
                ArrowIcon.color = ColorForPathPreview;
            }
            else if (!ShowingDirections && Icon.color == ColorForPathPreview)
            {
                Icon.color = Color.white;
                ArrowIcon.color = Color.white;
            }
        }
	}

	public void SpeedUp()
	{
		// Multiplies the current speed, so two calls give 2.5 × 2.5 = 6.25 times the default.
		Speed = Speed * SpeedMultiplier;
	}

	public void SlowDown()
	{
		Speed = DefaultSpeed;
	}

	void OnTriggerEnter(Collider other)
    {
		if (other.GetComponent<Cage> ()) 
		{
			CurCage = other.GetComponent<Cage> ();
			EnteredCage = true;
		}
		if (other.tag == "Catch") 
		{
			// Parented so the agent moves with the Catch object.
			MyTransform.SetParent (other.transform);
		}
    }

	void OnTriggerExit(Collider other)
	{
		if (other.GetComponent<Cage> ()) 
		{
			EnteredCage = false;
			CurCage = null;
		}
	}

	#region CoroutineAnimations
	/// <summary>
	/// Waits until the end of the frame before turning the agent around and swapping its colours.
	/// </summary>
	IEnumerator ApplyAllEffectsAtOnce()//Plays a delayed animation so the animator doesnt instantly start the animation to change the material colors back and forth 
    {       
        yield return new WaitForEndOfFrame();
        AgentAnimator.enabled = true;
        AgentAnimator.SetTrigger("Push");
        // Reversing has already been flipped, so this steps back to the previous point and clears
        // Bounced.
        SetIndex();
        ApplyEffect();        
    }    
    #endregion

    void OnCollisionEnter(Collision collision)
    {
		// Both agents receive the collision, so each flips its own direction and colour.
		if (enabled) 
		{
			NavAgent AgentToTrigger = collision.collider.GetComponent<NavAgent> ();
			if (!AgentToTrigger) 
			{
				return;
			}

			if (AgentToTrigger) //if an agent has entered a collision
            { 
				Bounced = true;
                //if the bool Reversing is true, then it will be set to false and vica versa
                Reversing = !Reversing;
			    
			    //if the colour of this agent is not the same as the agent that called this function then it will apply all the color effects at once.
			     if(AgentToTrigger.AnimalColor != AnimalColor)
			     {
				    StartCoroutine(ApplyAllEffectsAtOnce());
			      }
			      //otherwise it is still the same color so it will continue to remain at the same position
			      else
			      {
				    ApplyEffect(AgentToTrigger); 
              }
            }			 
		}
    }

    /// <summary>
    /// Stops movement and further collisions before playing the explode trigger.
    /// </summary>
    public void Success()
    {
        enabled = false;
        AgentCollider.enabled = false;
        AgentAnimator.enabled = true;
        AgentAnimator.SetTrigger("Explode");
    }

    void PlayExplodeAnimation()
    {
        // Acts only once the agent has been disabled, as Success does.
        if (enabled)
        {
            return;
        }
		if ((!myLevelManager && LevelManager.Instance)) {
			myLevelManager = LevelManager.Instance;
		}

		if (myLevelManager) {
			myLevelManager.RunCheck(this);	

			SpawnParticle (myLevelManager.SuccessParticles);
		}
    }

	public void Failure()
	{
		// Freezes position so the failed agent stays where it was hit.
		GetComponent <Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;

		if ((!myLevelManager && LevelManager.Instance))
		{
			myLevelManager = LevelManager.Instance;
		}

		if (myLevelManager) 
		{
			myLevelManager.FailureAgents.Add (transform.position);
		}

		StartCoroutine (PlayAngryAnimation ());
	}

	IEnumerator PlayAngryAnimation()
	{
		AgentAnimator.enabled = true;
		yield return new WaitForEndOfFrame ();
		
        // The Lost flag makes CallLost run once even when several agents fail.
        if (myLevelManager && myLevelManager.Lost == false)
        {
            myLevelManager.CallLost();
        }

        if (AgentAnimator) 
		{
			AgentAnimator.SetTrigger ("GoAngry");
		}
	}


    public void ChangeLineActiveState(bool Value)
    {
        AgentLine.AgentRenderer.enabled = Value;
    }

    void SpawnParticle(GameObject ObjectToInstantiate)
	{
		Instantiate(ObjectToInstantiate, transform.position, transform.rotation);
	}

	/// <summary>
	/// Same animal type means a match; any other type is a failure.
	/// </summary>
	void ApplyEffect(NavAgent AgentCollision)//deals with the applying of the effect if the animal has hit another animal
	{
		if(AgentCollision.AnimalType == AnimalType)
		{
			Success();
		}
		else
		{
			Failure();
		}
	}

	/// <summary>
	/// Resets the icon to Normal and re-enables the animator.
	/// </summary>
	public void SetIconForced()
    {
        while (Icon.sprite != Normal)
        {
            Icon.sprite = Normal;
            AgentAnimator.enabled = true;
        }
    }
    public void RemoveAgentFromList()
    {
		// Removing before Destroy means the call from OnDestroy finds the agent gone and does not
		// destroy it twice.
		if (myLevelManager.NavAgents != null && myLevelManager.NavAgents.Contains (this)) 
		{
			myLevelManager.NavAgents.Remove (this);
			Destroy (gameObject);
		}
    }

    private void OnDestroy()
    {
        RemoveAgentFromList();
    }
}
