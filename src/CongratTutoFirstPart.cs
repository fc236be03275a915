/*
 * Ends the first part of the tutorial. The first tap after typing finishes starts a screen fade,
 * turns the monkey's hand and schedules the next section after 1.125 s.
 */
using UnityEngine;

public class CongratTutoFirstPart : Tutorial
{
    private bool Reached;

    public override void CheckIfHappenning()
    {
        if(!TManager.ContinueArrows.activeInHierarchy && !IsCompleted)
        {
            TManager.ContinueArrows.SetActive(true);
        }

        // Reached makes this block run once even if taps keep arriving. ResetTrigger("Back")
        // clears any pending "Back" trigger before "Fade" is set.
        if (!Reached && !TManager.TypingSentence && TManager.Manager.DidPlayerTapped())
        {
            TManager.DontFadeMusic = true;
            TManager.Manager.ScreenFader.ResetTrigger("Back");
            TManager.Manager.ScreenFader.SetTrigger("Fade");
            TManager.SetMonkeyHandRotation(90);
            TManager.StartNextSection(1.125f);
            Reached = true;
        }
    }

    public override void SetReferences()
    {
        Reached = false;
    }
}
