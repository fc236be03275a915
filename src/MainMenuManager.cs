/*
 * Drives the main menu as a scene singleton, mostly through animator triggers and bools that UI
 * animation events and buttons call into. DoLevelSelectionScreenCheck is the entry point after
 * sign-in: it reads the LevelManager and Backgroundmusic singletons, then either plays the
 * perfect-set reveal (ShowLevelArea) or refreshes level selection and shows the menu buttons after
 * a real-time delay. The "Allowed" animator bool and AllowedToShow, together with the perfect-set
 * flags on LevelManager, gate when buttons and the back image accept input. Level loads go through
 * LoadLevel, which is guarded by the manager's pending operation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour
{
    public static MainMenuManager Instance;

    [SerializeField]
    public Animator     PageOneAnim;

    [SerializeField]
    public GameObject SignIn, Achievements;

    [SerializeField]
    public GameObject   LevelManager, Credits, Settings, TutorialQuestion;

    private LevelManager Manager;

    [SerializeField]
    public Animator MainMenuAnimator, MonkeyHead;

    [SerializeField]
    public Button Next;
    [SerializeField]
    public GameObject Back;

    [SerializeField]
    public Image LvlBackImg;

    [SerializeField]
    public Sprite Disabled, Enabled;

    [SerializeField]
    public Image Elephant;
    private Image MonkeyImage;
    public LevelSelectionManager LvlSelectionM;

    [SerializeField]
    public DeactivateCanvas MainMenuUIButtonsAnim,CreditsAnim, BackgroundAnim;

    [SerializeField]
    public GameObject[] LevelSections;

    /// <summary>
    /// Gates the "Appear" trigger in LevelSelectionClosed and ActivateButtons; when false the
    /// buttons stay hidden.
    /// </summary>
    public bool AllowedToShow = true;
    /// <summary>
    /// When true, DoLevelSelectionScreenCheck returns at once; each branch of that method leaves it
    /// false, so later calls run the check again.
    /// </summary>
    public bool CheckedScreen { get; set; }

    private Backgroundmusic myBMusic;

    bool CreditsOpen;

    public Text Debugged;

    private bool ConnectedToGoogleServices;

    /// <summary>
    /// Keeps the first instance as Instance and destroys the whole GameObject of any later copy.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        // Caps rendering at 60 fps, caches the monkey head's Image for raycast toggling, and turns
        // off multi-touch so a single touch drives the UI.
        Application.targetFrameRate = 60;
        MonkeyImage = MonkeyHead.GetComponent<Image>();
        Input.multiTouchEnabled = false;
    }

    public void InitializeServices()
    {
    }

    

    /// <summary>
    /// Caches the music and level manager singletons here, since this runs before most other
    /// methods that use Manager and myBMusic.
    /// </summary>
    public void DoLevelSelectionScreenCheck()
    {
       if(CheckedScreen)
        {
            return;
        }
        myBMusic = Backgroundmusic.Instance;
        Manager = global::LevelManager.Instance;

        

        if (Manager)
        {
            // A perfect set that has not yet been shown takes priority: the back buttons are
            // hidden and the reveal sequence runs instead of the normal refresh.
            if (Manager.HasPerfectSet && !Manager.HasCheckedPerfectSet)
            {
                LvlSelectionM.BackButtonsState(false);
                StartCoroutine(ShowLevelArea());
                CheckedScreen = false;
                return;
            }
            //This gets the right Level Selection Screen
            LvlSelectionM.UpdateLevelSelection();
            //Check For Failed Levels
            LvlSelectionM.CheckIfPassed();
            //Displays Main Menu UI Buttons
            StartCoroutine(ShowUIButtonsWithDelay());

            CheckedScreen = false;
        }
        else
        {
            // Without a LevelManager the normal refresh still runs, and ShowUIButtonsWithDelay
            // falls back to its 0.25 s wait.
            LvlSelectionM.UpdateLevelSelection();
            //Check For Failed Levels
            LvlSelectionM.CheckIfPassed();
            //Get and Show UI Buttons
            StartCoroutine(ShowUIButtonsWithDelay());

            CheckedScreen = false;
        }
    }

    /// <summary>
    /// Real-time waits ignore Time.timeScale, so the delay holds even while the game is paused.
    /// </summary>
    IEnumerator ShowUIButtonsWithDelay()
    {
        //Wait For Animations
        if (Manager)
        {
            // Coming back from a level (PrevIndex above 0) waits 0.75 s for the return animations;
            // a fresh menu waits 0.25 s.
            if (Manager.PrevIndex > 0)
                yield return new WaitForSecondsRealtime(0.75f);
            else
                yield return new WaitForSecondsRealtime(0.25f);
        }
        else
            yield return new WaitForSecondsRealtime(0.25f);

            //Fixes Cut Off At First
        if (!LvlSelectionM.gameObject.activeInHierarchy && !Credits.activeInHierarchy && !Settings.activeInHierarchy && !MainMenuAnimator.GetBool("LvlSelectionIsOpen"))
        {
            MainMenuUIButtonsAnim.SetTrigger("Appear");
            // Waits one frame so the "Appear" trigger is consumed before "Allowed" is cleared.
            yield return null;
            //To Prevent Double Animations when loading from levels
            MainMenuUIButtonsAnim.myAnimator.SetBool("Allowed", false);
        }
    }

    public void LevelSelectionOpen(bool Open)
    {
        MainMenuAnimator.SetBool("LvlSelectionIsOpen", Open);
    }

    /// <summary>
    /// Restores button permission only when AllowedToShow is set; the animator bool is cleared
    /// either way.
    /// </summary>
    public void LevelSelectionClosed()
    {
        LevelSelectionOpen (false);
        if (AllowedToShow)
        {
            MainMenuUIButtonsAnim.myAnimator.SetBool("Allowed", true);
        }
    }

    public void LevelSelectionOpened()
    {
        LevelSelectionOpen(true);
    }

    public void SetAllowedTrue()
    {
        MainMenuUIButtonsAnim.myAnimator.SetBool("Allowed", true);
    }

    public void SetAllowedFalse()
    {
        MainMenuUIButtonsAnim.myAnimator.SetBool("Allowed", false);
    }

    public void ActivateUIbutton()
    {
        MainMenuUIButtonsAnim.SetTrigger("Appear");
    }

    public void ResetVolume()
    {
        // Needs Manager to have been cached by DoLevelSelectionScreenCheck first.
        if (Manager.LvLMAudioSrc.volume != 1)
        {
            Manager.LvLMAudioSrc.volume = 1;
        }
    }

    /// <summary>
    /// Activates only the section whose array index equals Passed; for example Passed 2 with five
    /// sections leaves sections 0, 1, 3 and 4 off, and an out-of-range value turns all of them off.
    /// </summary>
    public void DeactivateAllBut(int Passed)
    {
        for (int i = 0; i < LevelSections.Length; i++)
        {
            if (i == Passed)
            {
                LevelSections[i].SetActive(true);
            }
            else
            {
                LevelSections[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Perfect-set reveal: shows only the current set's section, waits 0.5 s, blocks taps on the
    /// monkey and elephant, lowers the level panel and half-darkens the background, then after
    /// another 1.75 s (2.25 s total) calls the tutorial monkey with the given position and a 90° z
    /// rotation.
    /// </summary>
    IEnumerator ShowLevelArea()
    {
        LvlSelectionM.UpdateLevelSelection();
        DeactivateAllBut(Manager.SetNumber);
        yield return new WaitForSecondsRealtime(0.5f);
        MonkeyImage.raycastTarget = false;
        Elephant.raycastTarget = false;
        // Disabling the animator also stops the monkey head animation until ActivateButtons turns
        // it back on.
        MonkeyHead.enabled = false;
        SetTrigger("LvlGoDown");
        BackgroundAnim.SetTrigger("HalfDark");
        //Wait For Backdrop Animations
        yield return new WaitForSecondsRealtime(1.75f);

        Manager.SetTutorialAndCallMonkey(Manager.MainMenuShow,new Vector2(-520, -370),new Vector3(0,0,90),false);
    }

    /// <summary>
    /// Runs the perfect checks, then the set-specific check chosen by SetNumber; for example
    /// SetNumber 2 calls CheckThirdSet, and values outside 0 to 4 run no set check.
    /// </summary>
    public void SetLevelSelectionToSet()
    {
        PlayGames.UnlockOctoMatchTutorial();
        Manager.PlayCongratulationsSound();
        LvlSelectionM.CheckLevelsForPerfect();
        switch (Manager.SetNumber)
        {
            case 0:
                LvlSelectionM.CheckFirstSet();
                break;
            case 1:
                LvlSelectionM.CheckSecondSet();
                break;
            case 2:
                LvlSelectionM.CheckThirdSet();
                break;
            case 3:
                LvlSelectionM.CheckFourthSet();
                break;
            case 4:
                LvlSelectionM.CheckFifthSet();
                break;
        }

    }

    /// <summary>
    /// The larger absolute axis decides; ties go vertical, so (5, 2) gives Right and (3, -3) gives
    /// Down.
    /// </summary>
    DraggedDirection GetDragDirection(Vector3 dragVector)
    {
        float positiveX = Mathf.Abs(dragVector.x);
        float positiveY = Mathf.Abs(dragVector.y);
        DraggedDirection draggedDir;
        if (positiveX > positiveY)
        {
            draggedDir = (dragVector.x > 0) ? DraggedDirection.Right : DraggedDirection.Left;
        }
        else
        {
            draggedDir = (dragVector.y > 0) ? DraggedDirection.Up : DraggedDirection.Down;
        }
        Debug.Log(draggedDir);

        Debugged.text = draggedDir.ToString();

        return draggedDir;
    }


    /// <summary>
    /// Music fades only when the Backgroundmusic reference has already been cached.
    /// </summary>
    public void CreditsAreOpen(bool Passed)
    {
        CreditsOpen = Passed;
        if(Passed && myBMusic)
        {
            myBMusic.FadeOutMainMenuMusic();
        }
        else if(!Passed && myBMusic)
        {
            myBMusic.FadeInMainMenuMusic();
        }
    }

    public void SetRulesAreOpen(bool PassedBool)
    {
        MainMenuAnimator.SetBool("RulesAreOpen", PassedBool);
    }

    public void ActivateCredits()
    {
        // Acts only after CreditsAreOpen(true) set the flag.
        if (CreditsOpen)
        {
            myBMusic.FadeInCreditsMusic();
            Credits.SetActive(true);

            CreditsAnim.SetTrigger("Appear");
        }
    }

    public void ActivateMonkey()
    {
        MonkeyHead.SetTrigger("GoMonkey");
    }

    public void ActivateButtons()
    {
        // Buttons come back only when the rules are closed, no level is loading and the credits
        // are closed.
        if (!MainMenuAnimator.GetBool("RulesAreOpen") && !Manager.Loading && !CreditsOpen)
        {
            SetAllowedTrue();
            MonkeyImage.raycastTarget = true;
            MonkeyHead.enabled = true;
            Elephant.raycastTarget = true;
            if (AllowedToShow)
            {
                MainMenuUIButtonsAnim.SetTrigger("Appear");
            }
        }
    }

    /// <summary>
    /// global:: is needed because the prefab field LevelManager hides the LevelManager type inside
    /// this class.
    /// </summary>
    private void SetupLevelManager()
    {
        if (global::LevelManager.Instance == null)
        {
            // The new instance is parented under the object tagged MusicManager, which must exist
            // in the scene.
            GameObject Initializer = Instantiate(this.LevelManager, Vector3.zero, Quaternion.identity);
            Initializer.transform.SetParent(GameObject.FindGameObjectWithTag("MusicManager").transform);
        }
    }

    public void LoadLevel(string newScene)
    {
        //Prevents Spam Clicking
        if (Manager.Operation == null)
        {
            #region Level Manager Setup
            SetupLevelManager();
            #endregion
            #region Prep

            // Checks For LVL Selection Menu
            LvlSelectionM.ButtonState(false);
            SetTrigger("LvlGoUp");
            RecoverBackgroundColor();
            Manager.MainCanvas.gameObject.SetActive(true);

            //Fade Out MainMenu Music, Fade In Level Music
            myBMusic.FadeOutMainMenuMusic();

            #endregion

            //Load Level
            StartCoroutine(Manager.LoadAsyncrhonously(newScene));
        }
    }

    /// <summary>
    /// Clears every pending trigger so an earlier queued trigger cannot fire together with the next
    /// one.
    /// </summary>
    public void ResetAllTriggers()
    {
        foreach (var param in MainMenuAnimator.parameters)
        {
            if (param.type == AnimatorControllerParameterType.Trigger)
            {
                MainMenuAnimator.ResetTrigger(param.name);
            }
        }
    }

    public void SetTrigger(string Name)
    {
        // The animator may have been disabled by CheckIfTutorialHasBeenCompletedOnce, and triggers
        // do nothing while it is off.
        if(!MainMenuAnimator.enabled)
        {
            MainMenuAnimator.enabled = true;
        }
        ResetAllTriggers();
        MainMenuAnimator.SetTrigger(Name);
    }

    /// <summary>
    /// Passed sets both tutorial flags, so true skips straight past the tutorial parts and false
    /// replays them; level "1" is then loaded.
    /// </summary>
    public void LoadLevelOneState(bool Passed)
    {
        SetTrigger("LvlGoUp");
        Manager.TManager.CompletedFirstPart = Passed;
        Manager.TManager.TutorialHasBeenCompleted = Passed;
        LoadLevel("1");
    }

    public void CheckIfTutorialHasBeenCompletedOnce()
    {
        // A stored 1 means the tutorial was finished before, so the player is asked first, with
        // Next locked and Back shown; any other value goes straight into the tutorial.
        if (PlayerPrefs.GetInt("TutorialHasBeenCompleted") == 1)
        {
            MainMenuAnimator.enabled = false;
            TutorialQuestion.SetActive(true);
            Next.interactable = false;
            Back.SetActive(true);
        }
        else
        {
            LoadLevelOneState(false);
        }
    }

    public void Exit()
    {
        Application.Quit();
    }

    /// <summary>
    /// A call that finds no cached reference only caches it; the check is forwarded on later calls.
    /// The three methods below follow the same pattern.
    /// </summary>
    public void CheckIfMusicHasBeenMuted()
    {
        if (!myBMusic)
        {
            myBMusic = Backgroundmusic.Instance;

        }
        else
        {
            myBMusic.CheckIfMusicHasBeenMuted();
        }
    }

    public void CheckIfSfxHasBeenMuted()
    {
        if (!myBMusic)
        {
            myBMusic = Backgroundmusic.Instance;
        }
        else
        {
            myBMusic.CheckIfSfxHasBeenMuted();
        }
    }

    public void MuteMusic()
    {
        if (!myBMusic)
        {
            myBMusic = Backgroundmusic.Instance;
        }
        else
        {
            myBMusic.PlayAndResume();
        }
    }

    public void MuteSfx()
    {
        if (!myBMusic)
        {
            myBMusic = Backgroundmusic.Instance;
        }
        else
        {
            myBMusic.MuteSoundEffects();
        }


    }

    public void DeactivateAllLevelButtons()
    {
        SetAllowedFalse();
        LvlSelectionM.ButtonState(false);
       
    }

    public void ActivateAllLevelButtons()
    {
        // Equivalent to !HasPerfectSet || HasCheckedPerfectSet, so the buttons stay locked only
        // while an unseen perfect set is pending.
        if (!Manager.HasPerfectSet || Manager.HasPerfectSet && Manager.HasCheckedPerfectSet)
        {
            LvlSelectionM.ButtonState(true);
            LvlSelectionM.BackButtonsState(true);
        }
    }

    /// <summary>
    /// Paired with ActivateButtonAfterTransition, which restores both raycast and sprite.
    /// </summary>
    public void DeactivateBackButtonForTransition()
    {
        if (Manager.HasPerfectSet && !Manager.HasCheckedPerfectSet)
        {
            LvlBackImg.raycastTarget = false;
            LvlBackImg.sprite = Disabled;
        }
    }

    public void DeactivateBackButton()
    {
        LvlBackImg.raycastTarget = false;
    }

    public void ActivateButtonAfterTransition()
    {
        LvlBackImg.raycastTarget = true;
        LvlBackImg.sprite = Enabled;
    }

    public void ActivateBackButton()
    {
        if (!Manager.HasPerfectSet || Manager.HasPerfectSet && Manager.HasCheckedPerfectSet)
        {
            // The checks only avoid reassigning values that are already set.
            if (LvlBackImg.raycastTarget == false)
            {
                LvlBackImg.raycastTarget = true;
            }

            if (LvlBackImg.sprite != Enabled)
            {
                LvlBackImg.sprite = Enabled;
            }
        }
    }

    public void PlayNextPage()
    {
        Manager.PlayNextPageSound();
    }

    public void PlayAnimalSound()
    {
        Manager.PlayAnimalSound();
    }

    public void PlayBackPage()
    {
        Manager.PlayBackPageSound();
    }

    public void BackgroundGoIdle()
    {
        BackgroundAnim.SetTrigger("GoIdle");
    }

    public void RecoverBackgroundColor()
    {
        BackgroundAnim.SetTrigger("Recover");
    }

    public void HalfDarkBackground()
    {
        BackgroundAnim.SetTrigger("HalfDark");
    }

    public void FullDarkBackground()
    {
        BackgroundAnim.SetTrigger("FullDark");
    }

    /// <summary>
    /// Always revokes button permission; when credits were open, it also half-darkens the
    /// background and clears the flag.
    /// </summary>
    public void CheckIfCreditsAreOpen()
    {
        SetAllowedFalse();
        if (CreditsOpen)
        {
            HalfDarkBackground();
            CreditsOpen = false;
        }
    }

    public void ShowAchievementsUI()
    {
        PlayGames.ShowAchievementsUI();
    }

    public void TryConnection()
    {
        PlayGames.Instance.SignIn();
        
    }

    public void ActivatePageOneRules()
    {
        PageOneAnim.ResetTrigger("GoIdle");
        PageOneAnim.SetTrigger("Go");
    }

    public void ResetPageOneRules()
    {
        // Only touches triggers while the page's animator is active and enabled.
        if (PageOneAnim.isActiveAndEnabled)
        {
            PageOneAnim.ResetTrigger("Go");
            PageOneAnim.SetTrigger("GoIdle");
        }
    }
}
