/*
 * Waits for the player to start the game. On the first sentence it moves the monkey and pulses
 * Target once. When GameHasNotStarted turns false, it completes the step after 0.85 s and untags
 * the animals.
 */
using UnityEngine;

public class GameHasStarted : Tutorial
{
    private bool ReachedOne;

    public override void CheckIfHappenning()
    {
        if (!IsCompleted && TManager.TargetSentence == Explanations[0] && !ReachedOne)
        {
            ReachedOne = true;
            TManager.SetMonkeyPositionRotationAndOrientation(new Vector2(-520, -370), new Vector3(0, 0, 60), true);
            StartLerp();
        }

        // This block has no once-only flag. It repeats on each call until IsCompleted becomes
        // true.
        if (!TManager.Manager.GameHasNotStarted && !IsCompleted)
        {
            TManager.SetMonkeyHandRotation(90);
            StartCoroutine(TManager.CompleteTutorialAndDelayNext(0.85f));
            TManager.SetAnimalsTag("Untagged");
        }
    }

    public override void SetReferences()
    {
        ReachedOne = false;
    }
}
