/*
 * Runs a list of Tutorial steps in their Order, one at a time. Update polls the current step each
 * frame through CheckIfHappenning, and CompletedTutorial or CompleteTutorialAndDelayNext moves on
 * to the next index. Each DisplayNextSentence call shows one of the step's Explanations, typed
 * into DialogueText a letter per frame by a coroutine that StopTyping cancels. StartNextSection
 * reloads level "1" after storing the next index. The next SetTutorialManagerReferencesOnLevelLoad
 * call then starts from that index, and the following Update restarts the game and finds the named
 * animal again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// Runs the tutorial steps one after another and types the monkey's dialogue.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; a later instance destroys its own game object.
    /// </summary>
    public static TutorialManager Instance;
    public LevelManager Manager;
    public List<Tutorial> Tutorials = new List<Tutorial>();
    public float DurationScaling = 0.5f;
    public float SpeedScaling = 1;
    /// <summary>
    /// The whole sentence being typed, set only once any delay has passed.
    /// </summary>
    public string TargetSentence;
    public bool TypingSentence;
    public bool DialoguePaused;
    public GameObject ContinueArrows;
    public Animator MonkeyAnim;
    public RectTransform MonkeyTeacher;
    public Transform MonkeyHand;
    public TextMeshProUGUI DialogueText;
    public NavAgent Animal;
    /// <summary>
    /// CompletedFirstPart, once set by LoadNextSection, makes the next level load resume at
    /// ResumeIndex instead of step zero.
    /// </summary>
    public bool DontFadeMusic, MonkeyStayedLeft, TutorialHasBeenCompleted, CompletedFirstPart;

    private Tutorial CurTutorial;
    private int CurIndex;
    /// <summary>
    /// -1 means no sentence of the current step has been shown yet; DisplayNextSentence increments
    /// first, so its first call shows Explanations[0].
    /// </summary>
    private int SentenceIndex = -1;
    private Coroutine TypingCoroutine;
    private int ResumeIndex;
    private string AnimalName;
    private bool ResumeSection;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }

        if (!Manager)
        {
            Manager = GetComponent<LevelManager>();
        }
        if (!Manager)
        {
            Manager = LevelManager.Instance;
        }
        // GetInt gives 0 for a missing key, so this stays false until the value 1 has been saved.
        TutorialHasBeenCompleted = PlayerPrefs.GetInt("TutorialHasBeenCompleted") == 1;
    }

    private void Update()
    {
        // The second section goes on with the game running, so it is started once level one is back.
        if (ResumeSection)
        {
            ResumeSection = false;
            if (!string.IsNullOrEmpty(AnimalName))
            {
                // Finds the agent again by the name last given to AssingAnimalToAgent; Find sees
                // only active objects, so this may give null.
                Animal = AssingAnimalToAgent(AnimalName);
            }
            if (Manager.GameHasNotStarted)
            {
                Manager.StartGame();
            }
        }

        if (CurTutorial != null)
        {
            // When CurTutorial is null, no step is polled.
            CurTutorial.CheckIfHappenning();
        }
    }

    public Tutorial GetCurrenTutorial()
    {
        return CurTutorial;
    }

    public void CurTutoNull()
    {
        CurTutorial = null;
    }

    public void ResetVariables()
    {
        StopTyping();
        TargetSentence = string.Empty;
        TypingSentence = false;
        DialoguePaused = false;
        MonkeyStayedLeft = false;
        CurTutorial = null;
        if (ContinueArrows)
        {
            ContinueArrows.SetActive(false);
        }
    }

    /// <summary>
    /// Takes level one's steps in order and starts the first one, or the one after the first part.
    /// </summary>
    public void SetTutorialManagerReferencesOnLevelLoad(Tutorial[] Steps)
    {
        // OrderBy is stable, so steps with equal Order keep their array order; Orders 3, 1, 2 put
        // the Order 1 step at Tutorials[0], and every index used later refers to this sorted list.
        Tutorials = Steps.OrderBy(Step => Step.Order).ToList();
        foreach (Tutorial Step in Tutorials)
        {
            Step.TManager = this;
        }

        if (CompletedFirstPart)
        {
            // The game restart and animal lookup wait for the next Update, while the step itself
            // starts now.
            ResumeSection = true;
            SetNextTutorial(ResumeIndex);
        }
        else
        {
            SetNextTutorial(0);
        }
    }

    public void SetNextTutorial(int Index)
    {
        // An index past the end, such as a ResumeIndex after the last step, leaves no current
        // step.
        if (Index < 0 || Index >= Tutorials.Count)
        {
            CurTutorial = null;
            return;
        }
        CurIndex = Index;
        CurTutorial = Tutorials[Index];
        SentenceIndex = -1;
        DisplayNextSentence();
    }

    public void DisplayNextSentence()
    {
        DisplayNextSentence(0);
    }

    public void DisplayNextSentence(float Delay)
    {
        // Called every frame by some steps, so past the last sentence nothing happens.
        if (CurTutorial == null || CurTutorial.Explanations == null || SentenceIndex + 1 >= CurTutorial.Explanations.Length)
        {
            return;
        }

        // Cancels any sentence still being typed, so only one coroutine writes to DialogueText.
        StopTyping();
        SentenceIndex++;
        TypingSentence = true;
        Manager.DialogueBox.gameObject.SetActive(true);
        Manager.DialogueBox.SetBool("IsOpen", true);
        MonkeyTeacher.gameObject.SetActive(true);
        TypingCoroutine = StartCoroutine(TypeSentence(CurTutorial.Explanations[SentenceIndex], Delay));
    }

    private IEnumerator TypeSentence(string Sentence, float Delay)
    {
        if (Delay > 0)
        {
            // During the delay, TypingSentence is already true while the previous text stays on
            // screen.
            yield return new WaitForSeconds(Delay);
        }

        TargetSentence = Sentence;
        DialogueText.text = string.Empty;
        // One letter per frame, so a 30-letter sentence takes 30 frames.
        foreach (char Letter in Sentence)
        {
            DialogueText.text += Letter;
            yield return null;
        }

        TypingSentence = false;
        TypingCoroutine = null;
    }

    private void StopTyping()
    {
        if (TypingCoroutine != null)
        {
            StopCoroutine(TypingCoroutine);
            TypingCoroutine = null;
        }
    }

    public void CompletedTutorial()
    {
        if (CurTutorial == null)
        {
            return;
        }
        // After the last step, GoOnFrom sets CurTutorial to null, so Update stops polling.
        CurTutorial.IsCompleted = true;
        CurTutorial.StopLerp();
        GoOnFrom(CurIndex);
    }

    public IEnumerator CompleteTutorialAndDelayNext(float Delay)
    {
        // Step and index are captured before waiting because CurTutorial and CurIndex may change
        // during the delay.
        Tutorial Step = CurTutorial;
        if (Step == null)
        {
            yield break;
        }
        Step.IsCompleted = true;
        Step.StopLerp();
        int Index = CurIndex;

        yield return new WaitForSeconds(Delay);

        // A reset during the wait already chose what comes next.
        if (CurTutorial == Step)
        {
            GoOnFrom(Index);
        }
    }

    private void GoOnFrom(int Index)
    {
        if (Index + 1 < Tutorials.Count)
        {
            SetNextTutorial(Index + 1);
        }
        else
        {
            CurTutorial = null;
        }
    }

    /// <summary>
    /// Loads level one again; its load goes on from the step after the current one.
    /// </summary>
    public void StartNextSection(float Delay)
    {
        StartCoroutine(LoadNextSection(Delay));
    }

    private IEnumerator LoadNextSection(float Delay)
    {
        yield return new WaitForSeconds(Delay);
        // Read after the delay, so it is the step after whichever one is current when the wait
        // ends.
        ResumeIndex = CurIndex + 1;
        CompletedFirstPart = true;
        Manager.LoadLevel("1");
    }

    public void SetMonkeyPositionRotationAndOrientation(Vector3 Position, Vector3 HandRotation, bool Orientation)
    {
        MonkeyTeacher.gameObject.SetActive(true);
        MonkeyTeacher.anchoredPosition = Position;
        MonkeyHand.localEulerAngles = HandRotation;
        SetMonkeyOrientation(Orientation);
    }

    public void SetMonkeyHandRotation(float Angle)
    {
        MonkeyHand.localEulerAngles = new Vector3(0, 0, Angle);
    }

    public void SetMonkeyOrientation(bool Orientation)
    {
        // True mirrors the monkey horizontally with an x scale of -1; false restores 1.
        MonkeyTeacher.localScale = new Vector3(Orientation ? -1 : 1, 1, 1);
    }

    public void SetAnimalsTag(string Tag)
    {
        if (Manager.NavAgents == null)
        {
            return;
        }
        foreach (NavAgent Agent in Manager.NavAgents)
        {
            // Null entries are skipped, and a destroyed agent also compares equal to null here.
            if (Agent != null)
            {
                Agent.tag = Tag;
            }
        }
    }

    public NavAgent AssingAnimalToAgent(string Name)
    {
        AnimalName = Name;
        GameObject Obj = GameObject.Find(Name);
        // Null when no active object has that name or that object has no NavAgent.
        return Obj ? Obj.GetComponent<NavAgent>() : null;
    }
}
