/*
 * Scrolls a credits panel upward after a delay and hides the first section once the panel passes
 * MaximumCap. It then pauses and restarts from the origin, and disabling the panel resets it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreditsManager : MonoBehaviour 
{
	public RectTransform TargetScroll;
	public GameObject FirstScroll;
	public float Speed;
	public float MaximumCap;
	public float WaitToScroll;
    public float WaitToReapear;
	public bool AbleToScroll;

	void Update()
	{
		if (AbleToScroll) 
		{
			TargetScroll.anchoredPosition = TargetScroll.anchoredPosition + Vector2.up*Speed*Time.deltaTime;

			if (TargetScroll.anchoredPosition.y > MaximumCap) 
			{
				FirstScroll.SetActive (false);

				// The coroutine sets AbleToScroll to false before its first yield, so Update does
				// not start another coroutine on later frames.
				StartCoroutine (WaitToSetScroll (WaitToReapear));
			}
		}
	}

	void OnEnable()
	{
		StartCoroutine (WaitToSetScroll (WaitToScroll));
	}

	IEnumerator WaitToSetScroll(float duration)
	{
		AbleToScroll = false;

		// Waits in real time, so a time scale of zero does not stall the pause.
		yield return new WaitForSecondsRealtime (duration);

		AbleToScroll = true;

		TargetScroll.anchoredPosition = Vector3.zero;
	}

	void OnDisable()
	{
		StopAllCoroutines ();

		TargetScroll.anchoredPosition = Vector3.zero;

		FirstScroll.SetActive (true);
	}
}
