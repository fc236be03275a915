/*
 * The first in-level step. It finds the tutorial animal and opens the rules menu over a dark
 * screen on the second sentence. A tap closes the menu and advances the dialogue. On the third
 * sentence it pulses the animal, and it finishes once the animal's SetAffected is true.
 * SetReferences disables the speed-up button, path preview buttons, click text and the start,
 * restart and options buttons. Start becomes usable again when this step completes.
 */
using System.Collections;
using UnityEngine;

public class TapOnAgentTutorial : Tutorial
{
    private bool FirstSection;
    private bool Reached;

    public GameObject NextOne;
    public GameObject RulesOne;
    public GameObject RulesTwo;
    public GameObject RulesThree;

    public override void CheckIfHappenning()
    {
        // The animal is assigned by name whenever it is missing, and all animals are then tagged
        // "Tutorial".
        if (!TManager.Animal)
        {
             TManager.Animal = TManager.AssingAnimalToAgent("Panda Agent T1");
             TManager.SetAnimalsTag("Tutorial");
        }

        // On first arrival at the second sentence, the dialogue is paused and the dialogue box and
        // monkey move above the rules menu. Only the first rules page is shown, and the next
        // button is hidden.
        if (!FirstSection && TManager.TargetSentence == Explanations[1])
        {
            FirstSection = true;
            TManager.DialoguePaused = true;
            TManager.Manager.DialogueBox.transform.SetSiblingIndex(TManager.Manager.RulesMenu.transform.GetSiblingIndex() + 1);
            TManager.MonkeyTeacher.SetSiblingIndex(TManager.Manager.RulesMenu.transform.GetSiblingIndex() + 1);
            TManager.Manager.SetRulesOpen(true);
            TManager.Manager.RulesMenu.SetActive(true);
            TManager.Manager.BlackBackgroundAnimator.SetTrigger("FadeOutScreen");
            TManager.Manager.RulesAnimator.SetTrigger("RulesGoDown");
            NextOne.gameObject.SetActive(false);
            RulesOne.SetActive(true);
            RulesTwo.SetActive(false);
            RulesThree.SetActive(false);
        }
        else if (TManager.TargetSentence == Explanations[1] && TManager.Manager.DidPlayerTapped() && TManager.Manager.RulesAreOpen && !TManager.TypingSentence)
        {
            TManager.Manager.RulesAnimator.SetTrigger("RulesGoUp");
            TManager.Manager.BlackBackgroundAnimator.SetTrigger("FadeInScreen");
            StartCoroutine(WaitToSetTransformIndex());
            TManager.DisplayNextSentence(0.5f);
        }

        if (Explanations[2] == TManager.TargetSentence && !Reached)
        {
            Reached = true;
            TManager.Animal.tag = "Untagged";
            TManager.ContinueArrows.SetActive(false);
            TManager.Animal.AgentAnimator.enabled = false;
            TManager.SetMonkeyHandRotation(-10);
            // Target becomes the animal so StartLerp pulses its scale. Reached keeps a second
            // coroutine from starting.
            Target = TManager.Animal.transform;
            StartLerp();
        }

        // Completion has no once-only flag. It runs whenever the animal is affected and no
        // sentence is typing.
        if (TManager.Animal && TManager.Animal.SetAffected && !TManager.TypingSentence)
        {
            TManager.DialoguePaused = false;
            TManager.CompletedTutorial();
            TManager.SetAnimalsTag("Untagged");
            TManager.Manager.StartButton.interactable = true;
        }
    }

    /// <summary>
    /// After 0.5 s the monkey and dialogue box move back to the start of the sibling order, and the
    /// next-page button returns.
    /// </summary>
    private IEnumerator WaitToSetTransformIndex()
    {
        yield return new WaitForSeconds(0.5f);
        TManager.MonkeyTeacher.SetAsFirstSibling();
        TManager.Manager.DialogueBox.transform.SetAsFirstSibling();
        NextOne.gameObject.SetActive(true);
    }

    public override void SetReferences()
    {
        Reached = false;
        FirstSection = false;
        TManager.Manager.DeactivateSpeedUpButton();
        TManager.Manager.PathPreviewAnimalButtons.ButtonManager.gameObject.SetActive(false);
        TManager.Manager.ClickText.gameObject.SetActive(false);
        TManager.Manager.Restart.interactable = false;
        TManager.Manager.StartButton.interactable = false;
        TManager.Manager.Options.interactable = false;
    }
}
