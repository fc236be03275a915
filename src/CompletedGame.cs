/*
 * Shows the game-completion sequence. The first call pauses the dialogue and reorders the monkey
 * and dialogue box in the hierarchy. When LevelIndex is zero or less, it hides the main menu
 * buttons and shows an image panel after short delays. AppearMonkey brings in the monkey, dialogue
 * box and fireworks, and FinalImageEvent restores the menu. A tap on the typed second sentence
 * stores the completed flag in PlayerPrefs and the game save. At a higher index, a tap on the
 * typed first sentence loads the main menu instead.
 */
using System.Collections;
using UnityEngine;

public class CompletedGame : Tutorial
{
    /// <summary>
    /// Reached guards the one-time pause and reorder. ReachedTwo guards starting WaitToAppear only
    /// once.
    /// </summary>
    private bool Reached;
    private bool ReachedTwo;
    public DeactivateCanvas ImagesAnim;
    public GameObject FireWork;

    public override void CheckIfHappenning()
    {
        if (!Reached)
        {
            TManager.DialoguePaused = true;
            // Setting sibling indices changes UI draw order, where later siblings render on top.
            TManager.MonkeyTeacher.transform.SetSiblingIndex(2);
            TManager.Manager.DialogueBox.transform.SetSiblingIndex(1);
            Reached = true;
        }

        if (TManager.Manager.LevelIndex <= 0)
        {
            if(!ReachedTwo)
            {
                ReachedTwo = true;
                MainMenuManager.Instance.MainMenuUIButtonsAnim.myAnimator.SetBool("Allowed", false);
                StartCoroutine(WaitToAppear());
            }

            // Finishing needs the second sentence fully typed and a tap, so a tap during typing
            // does not end the sequence.
            if (TManager.TargetSentence == Explanations[1] && !TManager.TypingSentence && TManager.Manager.DidPlayerTapped())
            {
                TManager.MonkeyAnim.SetTrigger("Dissapear");
                FireWork.SetActive(false);
                ImagesAnim.SetTrigger("Dissapear");
                TManager.CompletedTutorial();
                //check with playerpref;
                PlayerPrefs.SetInt("HasCheckedCompleted", 1);
                //Set the flag
                TManager.Manager.HasCheckedCompleted = true;
                //Safe the information to play games
                PlayGames.Instance.OpenSave(true);
                MainMenuManager.Instance.AllowedToShow = true;
            }
        }
        else
        {
            // Outside the main menu branch, only the first sentence matters, and the tap loads the
            // "MainMenu" scene.
            if (TManager.TargetSentence == Explanations[0] && !TManager.TypingSentence && TManager.Manager.DidPlayerTapped())
            {
                TManager.Manager.LoadLevel("MainMenu");
            }
        }
    }

    public override void SetReferences()
    {
        Reached = false;
        ReachedTwo = false;
    }

    /// <summary>
    /// There is a 0.5 s wait before the half-dark background and a further 0.125 s before the image
    /// panel is activated and triggered, 0.625 s in all.
    /// </summary>
    private IEnumerator WaitToAppear()
    {
        yield return new WaitForSeconds(0.5f);
        MainMenuManager.Instance.HalfDarkBackground();

        yield return new WaitForSeconds(0.125f);
        ImagesAnim.gameObject.SetActive(true);
        ImagesAnim.SetTrigger("Appear");
    }

    public void AppearMonkey()
    {
        TManager.DisplayNextSentence();
        TManager.Manager.DialogueBox.gameObject.SetActive(true);
        TManager.Manager.DialogueBox.SetBool("IsOpen", true);
        TManager.MonkeyTeacher.gameObject.SetActive(true);
        TManager.MonkeyAnim.SetTrigger("Appear");
        FireWork.SetActive(true);
    }

    public void FinalImageEvent()
    {
        StartCoroutine(Wait());
    }

    /// <summary>
    /// Hides the images, restores the background and re-allows the menu buttons. It deactivates the
    /// monkey one frame after its disappear trigger. After another 0.3 s it brings the buttons
    /// back, hides the dialogue box and unpauses the dialogue.
    /// </summary>
    private IEnumerator Wait()
    {
        ImagesAnim.gameObject.SetActive(false);
        MainMenuManager.Instance.RecoverBackgroundColor();
        MainMenuManager.Instance.MainMenuUIButtonsAnim.myAnimator.SetBool("Allowed", true);
        TManager.MonkeyAnim.SetTrigger("Dissapear");
        yield return null;
        TManager.MonkeyTeacher.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        MainMenuManager.Instance.MainMenuUIButtonsAnim.SetTrigger("Appear");
        TManager.Manager.DialogueBox.gameObject.SetActive(false);
        TManager.DialoguePaused = false;
    }
}
