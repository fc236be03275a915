/*
 * Explains scoring through the rules menu in four sentence-driven stages, each guarded by its own
 * flag so it runs once. The first hides the path preview, places the monkey and switches the rules
 * pages to the second text. The second raises the dialogue box and monkey above the rules menu and
 * pulses Target. The third opens the rules menu and brings the monkey back in after short delays.
 * A tap on the typed fourth sentence closes the rules and, 0.5 s later, restores the pages and
 * hierarchy. A later tap, once the rules menu is inactive, completes the step.
 */
using System.Collections;
using UnityEngine;

public class ScoreTutorial : Tutorial
{
    private bool ReachedSecond;
    private bool ReachedFirst;
    private bool ReachedThird;
    private bool ReachedFour;
    /// <summary>
    /// Rules menu pages and buttons. They are toggled in the first stage and restored in
    /// WaitToSetTransformIndex.
    /// </summary>
    public GameObject First;
    public GameObject Second;
    public GameObject Next;
    public GameObject Back;

    public override void CheckIfHappenning()
    {
        if (Explanations[0] == TManager.TargetSentence && !ReachedFirst)
        {
            ReachedFirst = true;
            TManager.Manager.PathPreviewAnim.SetTrigger("Dissapear");
            TManager.SetMonkeyPositionRotationAndOrientation(new Vector2(-550, 320), new Vector3(0, 0, 90), true);
            TManager.MonkeyAnim.SetTrigger("Appear");
            First.SetActive(false);
            Second.SetActive(true);
            Next.SetActive(false);
            Back.SetActive(false);
        }

        if (Explanations[1] == TManager.TargetSentence && !ReachedSecond)
        {
            TManager.SetMonkeyHandRotation(15);
            ReachedSecond = true;
            // Index plus one moves each object just after the rules menu in sibling order. In
            // Unity UI this draws it over the menu when they share a parent.
            TManager.Manager.DialogueBox.transform.SetSiblingIndex(TManager.Manager.RulesMenu.transform.GetSiblingIndex() + 1);
            TManager.MonkeyTeacher.SetSiblingIndex(TManager.Manager.RulesMenu.transform.GetSiblingIndex() + 1);
            StartLerp();
        }

        if (Explanations[2] == TManager.TargetSentence && !ReachedThird)
        {
            ReachedThird = true;
            StartCoroutine(WaitToReapearMonkey());
            TManager.Manager.SetRulesOpen(true);
        }

        // Needs both a tap and a finished sentence, so the rules stay open until the player taps
        // after reading.
        if (Explanations[3] == TManager.TargetSentence && !ReachedFour && TManager.Manager.DidPlayerTapped() && !TManager.TypingSentence)
        {
            ReachedFour = true;
            TManager.Manager.SetRulesOpen(false);
            TManager.Manager.RulesAnimator.SetTrigger("RulesGoUp");
            TManager.Manager.BlackBackgroundAnimator.SetTrigger("FadeInScreen");
            StartCoroutine(WaitToSetTransformIndex());
            StopLerp();
        }

        // WaitToSetTransformIndex deactivates RulesMenu only after 0.5 s. So this completion needs
        // a further tap after the fourth-sentence tap.
        if(!TManager.Manager.RulesMenu.activeInHierarchy && ReachedFour && !IsCompleted && TManager.Manager.DidPlayerTapped() && !TManager.TypingSentence)
        {
            TManager.CompletedTutorial();
        }
    }

    private IEnumerator WaitToSetTransformIndex()
    {
        yield return new WaitForSeconds(0.5f);
        TManager.MonkeyTeacher.SetAsFirstSibling();
        TManager.Manager.DialogueBox.transform.SetAsFirstSibling();
        First.SetActive(true); // Rules Text 1
        Second.SetActive(false); // Rules Text 2
        Next.SetActive(true); // Rule Next 1
        Back.SetActive(true); // Rule Back 1

        TManager.Manager.RulesMenu.SetActive(false);
    }

    /// <summary>
    /// At 0.125 s the monkey disappears while the rules drop in and the screen darkens. At 0.375 s
    /// it reappears at a new position.
    /// </summary>
    private IEnumerator WaitToReapearMonkey()
    {
        yield return new WaitForSeconds(0.125f);
        TManager.MonkeyAnim.SetTrigger("Dissapear");
        TManager.Manager.RulesMenu.SetActive(true);
        TManager.Manager.RulesAnimator.SetTrigger("RulesGoDown");
        TManager.Manager.BlackBackgroundAnimator.SetTrigger("FadeOutScreen");
        yield return new WaitForSeconds(0.25f);
        TManager.SetMonkeyPositionRotationAndOrientation(new Vector2(-520, -370), new Vector3(0, 0, 90), false);
        TManager.MonkeyAnim.SetTrigger("Appear");
    }

    public override void SetReferences()
    {
        ReachedSecond = false;
        ReachedFirst = false;
        ReachedThird = false;
        ReachedFour = false;
    }
}
