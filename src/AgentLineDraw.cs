using UnityEngine;

public class AgentLineDraw : MonoBehaviour 
{
	public LineRenderer AgentRenderer; 	//will draw the path the Agent will be taking
	public AIDestinationsPoints Destinations;		//The Destinations of the Agent

	void Awake()
	{
		if (!AgentRenderer) 
		{
			AgentRenderer = GetComponent<LineRenderer> ();
		}

		if (!Destinations) 
		{
			Destinations = GetComponent<AIDestinationsPoints> ();
		}

		// One vertex per destination in array order, copied once here; later changes to the
		// destinations are not redrawn.
		AgentRenderer.positionCount = Destinations.destinations.Length;

		for (int i = 0; i < Destinations.destinations.Length; i++) 
		{
			AgentRenderer.SetPosition (i, Destinations.destinations [i].pos);
		}

		AgentRenderer.enabled = false; //hidden from the start; setting it to true is all that is required to show it
	}

	/// <summary>
	/// The path counts as shown exactly when the renderer is enabled.
	/// </summary>
	public bool IsPathActive()
	{
		return AgentRenderer.enabled;
	}
}
