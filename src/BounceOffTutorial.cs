/*
 * Runs the step after the bounce and picks its branch by which array was assigned to Explanations.
 * The speed-up step assigns one of the two. On success it waits for a tap on the typed first
 * sentence. On failure it pauses the dialogue and pulses the tutorial animal until its SetAffected
 * matches that of the agent named "Panda Agent T2". It then waits for a bounce with matching
 * state, resumes the dialogue and finishes on a tap at the fourth sentence.
 */
using UnityEngine;

public class BounceOffTutorial : Tutorial
{
    [TextArea(3, 10)]
    public string[] SuccessExplanations;

    [TextArea(3, 10)]
    public string[] FailureExplanations;

    /// <summary>
    /// Once-only flags for the failure branch. SetReferences clears both so the step can run again.
    /// </summary>
    private bool Reached;
    private bool ReachedSecond;
    private NavAgent OtherAgent;

    public override void CheckIfHappenning()
    {
        // The other agent is looked up by name on each call until it is found.
        if (!OtherAgent)
        {
            GameObject OtherAgentObject = GameObject.Find("Panda Agent T2");

            if (OtherAgentObject)
            {
                OtherAgent = OtherAgentObject.GetComponent<NavAgent>();
            }
        }

        // This is a reference comparison. It is true only when Explanations is the very array
        // assigned, not an equal copy.
        if (Explanations == SuccessExplanations)
        {
            if (Explanations[0] == TManager.TargetSentence && TManager.Manager.DidPlayerTapped() && !TManager.TypingSentence)
            {
                TManager.CompletedTutorial();
            }
        }
        else if (Explanations == FailureExplanations)
        {
            if (TManager.TargetSentence == Explanations[0])
            {
                TManager.SetAnimalsTag("Tutorial");
                TManager.ContinueArrows.SetActive(true);
                TManager.SetMonkeyPositionRotationAndOrientation(new Vector2(600, -100), new Vector3(0, 0, 37), true);
                TManager.Manager.AgentState(false);
                TManager.Animal.AgentAnimator.enabled = false;
                Target = TManager.Animal.transform;
            }

            // Runs once on the second sentence. It untags the animal, pauses the dialogue and
            // starts pulsing the Target set above. The flag keeps StartLerp from starting a second
            // coroutine on later calls.
            if (!Reached && TManager.TargetSentence == Explanations[1])
            {
                TManager.Animal.tag = "Untagged";
                Reached = true;
                TManager.DialoguePaused = true;
                TManager.ContinueArrows.SetActive(false);
                StartLerp();
            }

            // Fires once, when both agents share the same SetAffected value. It stops the pulse,
            // reverses the AgentState(false) call above and advances the dialogue.
            if (TManager.Animal.SetAffected == OtherAgent.SetAffected && !ReachedSecond)
            {
                TManager.SetAnimalsTag("Untagged");
                ReachedSecond = true;
                StopLerp();
                TManager.Manager.AgentState(true);
                TManager.Manager.ActivateSpeedUpButton();
                TManager.DisplayNextSentence();
            }

            // After the animal has bounced with matching state, the dialogue resumes and the
            // continue arrows return.
            if (TManager.Animal != null && OtherAgent != null && TManager.Animal.Bounced && TManager.Animal.SetAffected == OtherAgent.SetAffected)
            {
                TManager.DisplayNextSentence();
                TManager.DialoguePaused = false;
                TManager.ContinueArrows.SetActive(true);
            }

            if (Explanations[3] == TManager.TargetSentence && TManager.Manager.DidPlayerTapped() && !TManager.TypingSentence)
            {
                TManager.CompletedTutorial();
            }
        }
    }

    public override void SetReferences()
    {
        Reached = false;
        ReachedSecond = false;
    }
}
