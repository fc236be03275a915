/*
 * Teaches the speed-up button and decides which BounceOffTutorial branch follows. Once typing
 * ends, it stops the agents, shows the button and pulses Target. The first time IsSpeedingUp is
 * seen, it resumes the agents and hides the dialogue and monkey. On the tutorial animal's first
 * bounce, it compares its SetAffected with that of "Panda Agent T2" to choose success or failure
 * explanations for BounceTutorial, then completes.
 */
using UnityEngine;

public class SpeedUpTutorial : Tutorial
{
    private bool SpeedUpYet;
    private bool ReachedFirst;
    private bool ReachedThird; 
    public BounceOffTutorial BounceTutorial;
    private NavAgent OtherAgent;

    public override void CheckIfHappenning()
    {
        if(!OtherAgent)
        {
            // The agent is found by name and cached once found. Until then the bounce check below
            // cannot pass.
            if (GameObject.Find("Panda Agent T2"))
            {
                OtherAgent = GameObject.Find("Panda Agent T2").GetComponent<NavAgent>();
            }
        }

        if (!ReachedFirst && !SpeedUpYet && !TManager.TypingSentence)
        {
            TManager.Manager.AgentState(false);
            ReachedFirst = true;
            TManager.Manager.ActivateSpeedUpButton();
            StartLerp();
            TManager.SetMonkeyHandRotation(60);
        }

        // SpeedUpYet makes this run only on the first frame the speed-up is seen.
        if (TManager.Manager.IsSpeedingUp && !SpeedUpYet)
        {
            StopLerp();
            SpeedUpYet = true;
            TManager.Manager.AgentState(true);
            TManager.SetMonkeyHandRotation(90);
            TManager.Manager.DialogueBox.SetBool("IsOpen", false);
            TManager.MonkeyAnim.SetTrigger("Dissapear");
        }

        if(TManager.Animal != null && OtherAgent != null && TManager.Animal.Bounced && !ReachedThird)
        {
            ReachedThird = true;

            // If the states differ when the animal bounces, the failure sentences are assigned.
            // The next step then runs its failure branch, which waits for the two states to match.
            if (TManager.Animal.SetAffected != OtherAgent.SetAffected)
            {
                BounceTutorial.Explanations = BounceTutorial.FailureExplanations;
            }
            else
            {
                BounceTutorial.Explanations = BounceTutorial.SuccessExplanations;
                TManager.SetMonkeyOrientation(false);
                TManager.ContinueArrows.SetActive(true);
                // MonkeyStayedLeft is set only on success, and SetReferences clears it.
                TManager.MonkeyStayedLeft = true;
            }

            TManager.MonkeyAnim.SetTrigger("Appear");
            TManager.CompletedTutorial();
        }
    }

    public override void SetReferences()
    {
        SpeedUpYet = false;
        ReachedFirst = false;
        ReachedThird = false;
        TManager.MonkeyStayedLeft = false;
    }
}
