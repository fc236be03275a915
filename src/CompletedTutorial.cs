/*
 * This is the last step of the in-level tutorial. On a tap after the first sentence is typed, it
 * marks the tutorial finished and unlocks the tutorial achievement. It also makes the start,
 * restart and options buttons usable again and stores the completion in PlayerPrefs. Half a second
 * later it hides the monkey and the dialogue box.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CompletedTutorial : Tutorial
{
    public override void CheckIfHappenning()
    {
        // The arrows are switched back on whenever they are found inactive, so they stay visible
        // while waiting for the tap.
        if (!TManager.ContinueArrows.activeInHierarchy)
        {
            TManager.ContinueArrows.SetActive(true);
        }

        if (Explanations[0] == TManager.TargetSentence && TManager.Manager.DidPlayerTapped() && !TManager.TypingSentence)
        {
            TManager.CompletedTutorial();
            PlayGames.UnlockTutorialAchievement();

            TManager.MonkeyAnim.SetTrigger("Dissapear");

            TManager.Manager.DialogueBox.SetBool("IsOpen", false);
            TManager.Manager.ActivateSpeedUpButton();
            TManager.Manager.StartButton.interactable = true;
            TManager.Manager.Restart.interactable = true;
            TManager.Manager.Options.interactable = true;
            TManager.TutorialHasBeenCompleted = true;
            
            StartCoroutine(DeactivateThings());
            // The PlayerPrefs write is skipped when the stored value is already 1.
            if (PlayerPrefs.GetInt("TutorialHasBeenCompleted") != 1)
            {
                PlayerPrefs.SetInt("TutorialHasBeenCompleted", 1);
            }
        }
    }

    /// <summary>
    /// Runs 0.5 s after the disappear trigger and the dialogue box closing, then deactivates both
    /// objects.
    /// </summary>
    private IEnumerator DeactivateThings()
    {
        yield return new WaitForSeconds(0.5f);
        TManager.MonkeyTeacher.gameObject.SetActive(false);
        TManager.Manager.DialogueBox.gameObject.SetActive(false);
    }
}
