/*
 * A two-tap finish. A tap on the typed second sentence sets IsCompleted, and the next tap loads
 * the main menu and completes the tutorial.
 */
using UnityEngine;

public class PerfectSetCongratulations : Tutorial
{
    public override void CheckIfHappenning()
    {
        if(TManager.TargetSentence == Explanations[0] && !TManager.ContinueArrows.activeInHierarchy)
        {
            TManager.ContinueArrows.SetActive(true);
        }

        // The IsCompleted branch is checked first, so the tap that sets the flag cannot also load
        // the menu in the same call.
        if (IsCompleted && !TManager.TypingSentence && TManager.Manager.DidPlayerTapped())
        {
            TManager.Manager.LoadLevel("MainMenu");
            TManager.CompletedTutorial();
        }
        else if (TManager.TargetSentence == Explanations[1] && !TManager.TypingSentence && TManager.Manager.DidPlayerTapped())
        {
            IsCompleted = true;
        }
    }
}
