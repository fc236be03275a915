/*
 * Walks through the main menu. The first sentence turns the monkey's hand, and the second triggers
 * a level transition. A tap on the typed second sentence records in PlayerPrefs and the game save
 * that the perfect-set explanation was seen. It then closes the dialogue, hides the monkey and
 * reactivates the level buttons. If the game is completed but its completion tutorial has not been
 * seen, it also starts that tutorial and sends the level panel up.
 */
using UnityEngine;

public class MainMenuShow : Tutorial
{
    private bool Reached;
    private bool ReachedTwo;
    private MainMenuManager Man;

    public override void CheckIfHappenning()
    {
        // MainMenuManager.Instance is cached on first use.
        if (!Man)
        {
            Man = MainMenuManager.Instance;
        }

        if(TManager.TargetSentence == Explanations[0] && !Reached)
        {
            Reached = true;
            TManager.SetMonkeyHandRotation(0);
        }

        // Because of the else-if, the tap check cannot pass on the call that first reaches the
        // second sentence. It can pass only on a later call.
        if(TManager.TargetSentence == Explanations[1] && !ReachedTwo)
        {
            ReachedTwo = true;
            Man.SetTrigger("LvlTransition");
        }
        else if(!TManager.TypingSentence && TManager.Manager.DidPlayerTapped() && TManager.TargetSentence == Explanations[1])
        {
            Man.AllowedToShow = false;
            TManager.CompletedTutorial();
            //check with playerpref;
            PlayerPrefs.SetInt("HasCheckedPerfectSet", 1);
            //Set the flag
            TManager.Manager.HasCheckedPerfectSet = PlayerPrefs.GetInt("HasCheckedPerfectSet") == 1;
            //Safe the information to play games
            PlayGames.Instance.OpenSave(true);
            // Both branches close the dialogue and reactivate the level buttons. The
            // completed-game branch also starts the completion tutorial and triggers "LvlGoUp".
            if (LevelManager.Instance.HasCompletedGame && !LevelManager.Instance.HasCheckedCompleted)
            {
                LevelManager.Instance.SetCompletedGameTutorial();
                TManager.Manager.DialogueBox.SetBool("IsOpen", false);
                TManager.MonkeyAnim.SetTrigger("Dissapear");
                Man.LvlSelectionM.RunCheckForNextButtons();
                Man.ActivateAllLevelButtons();
                Man.ActivateButtonAfterTransition();
                Man.SetTrigger("LvlGoUp");
            }
            else
            {
                TManager.Manager.DialogueBox.SetBool("IsOpen", false);
                TManager.MonkeyAnim.SetTrigger("Dissapear");
                Man.LvlSelectionM.RunCheckForNextButtons();
                Man.ActivateAllLevelButtons();
                Man.ActivateButtonAfterTransition();
            }
        }
    }
}
