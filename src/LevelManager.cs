using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;


public class LevelManager : MonoBehaviour
{
    #region FIELDS

    #region MENUS_AND_SUCH
    public static LevelManager Instance;
    [Header("Canvas Menus")]
    public Rater GameRater;
    public Canvas MainCanvas;
    public GameObject BattleDust;
    public GameObject SettingsMenu;
    public GameObject RulesMenu;
    public GameObject GameOver;
    public GameObject SpeedUpParticles;
    public GameObject NextLevelButton;
    public GameObject PathPreviewTitle;
    public DeactivateCanvas RulesAnimator;
    public DeactivateCanvas SettingsAnimator;
    public DeactivateCanvas BlackBackgroundAnimator;
    public DeactivateCanvas PathPreviewAnim;

    [Header("UI Buttons")]
    public DeactivateCanvas UIButtonsAnim;
    public Button StartButton;
    public Button SpeedUpButton;
    public Button Restart;
    public Button MainMenuButton;
    public Button Options;

    public Color TargetColorForPathPreview;
    public Color DefaultColorForPictures;

    public PathPreviewButtons PathPreviewAnimalButtons;
    [Serializable]
    public struct PathPreviewButtons
    {
        public CanvasGroup ButtonManager;
        public Button PandaButton;
        public Button TigerButton;
        public Button ElephantButton;
        public Button MonkeyButton;
        public Button RhinoButton;
    } // Path preview buttons

    [Header("Tutorial Variables")]
    public Tutorial[] TutorialsLevelOne;
    public Tutorial ObtainPerfectSet;
    public Tutorial MainMenuShow;
    public CompletedGame TutCompletedGame;
    public TutorialManager TManager;
    public Animator DialogueBox;

    #endregion

    #region AgentVariables

    [Header("AgentVariables")]
    public Material Black;
    public Material FadedBlack;
    public Material White;
    public Material FadedWhite;

    #endregion

    #region AudioVariables

    [Header("Audio Variables")]
    public AudioSource LvLMAudioSrc;
    public AudioClip AnimalTouch;
    public AudioClip AnimalPop;
    public AudioClip BookPage;
    public AudioClip Tada;
    public AudioClip GameStart;
    public AudioClip Retry;
    public AudioClip CameraSound;
    public AudioSource SpeedUp;
    #endregion

    #region ScoreVariables

    [Header("Score Variables")]
    public int ThreeStarsScore;
    public int TwoStarsScore;
    public int OneStarScore;
    public int AgentsToDestroy;
    public int PlayerScore;
    public int NumberOfClicks;

    #endregion

    #region LevelLoadVariables

    [Header("Level Load Variables")]
    public Animator ScreenFader;
    public int LevelIndex;
    public int PrevIndex;
    public bool Loading;
    public bool PlayInitialFade;
    public bool PlaySecondaryFade;
    public float WaitUntilGameOver = 3;
    public float WaitUntilWinScreen = 2;
    public bool GoingToMenu;
    public bool IsSpeedingUp;

    #endregion

    #region ConditionsInTheGame

    [Header("Game Conditions")]
    public bool GameHasNotStarted;
    public bool ShowingDirections;
    public bool RulesAreOpen;
    public bool Lost;
    public bool Won;
    public bool Paused;

    #endregion

    #region PerfectLevelSelectionCheck

    [Header("PerfectLevelSelectionCheck")]
    public bool HasPerfectSet;
    public bool HasCheckedPerfectSet;
    public bool HasCompletedGame;
    public bool HasCheckedCompleted;
    public int SetNumber;
    #endregion

    #region WinObjects

    [Header("Win Objects")]
    public DeactivateCanvas WinScreenManager;
    public GameObject StarsHolder;
    public GameObject CrownHolder;
    public GameObject FinalHeart;
    public TextMeshProUGUI ClickText;
    public Animator ClickIconsAround;
    public RotateAroundTextNumber[] IconsAround;
    public ParticleGo[] Stars;
    public ParticleGo[] Hearts;
    public ParticleSystem StarWinParticles;
    public ParticleSystem HeartWinParticles;
    public GameObject SuccessParticles;
    public int TotalNumberOfLvls { get; set; } 
    #endregion

    #region CurrentLevelInfo

    [Header("Current Level Info")]
    public List<NavAgent> NavAgents;
    public List<Vector3> FailureAgents;
    public List<SpriteRenderer> Art;
    public Backgroundmusic Music;
    private Coroutine CurCoroutine;
    private float LoadProgress;
    public AsyncOperation Operation;
    private int BlackScreenIndex;

    private float TimeStart, TimeEnterLevel, TimeEnd;
    public float TotalLevelTimeAfterPlay, TotalLevelTimeSinceEnter;
    public float NumberOfTapsBeforeStart;
    #endregion

    #region Analytics Componetents
    [Header("Analytics Componets")]
    [SerializeField] public AnalyticsEventTracker ANSLevelReached;
    [SerializeField] public AnalyticsEventTracker ANSTrackLevelInfo;
    [SerializeField] public AnalyticsEventTracker ANSPlayerLost;
    #endregion

    #endregion + FIELDS

    #region METHODS

    #region MAIN

    /// <summary>
    /// Changes the amount of clicks by the value requested 
    /// </summary>
    /// <param name="Value"></param>
    public void SetNumberOfClicks(int Value)
    {
        NumberOfClicks = Value;
        ClickText.text = Value.ToString();
    }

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

        if (!Music && Backgroundmusic.Instance)
        {
            Music = Backgroundmusic.Instance;
        }

        if (!TManager && TutorialManager.Instance)
        {
            TManager = TutorialManager.Instance;
        }
        TotalNumberOfLvls = SceneManager.sceneCountInBuildSettings - 1;
        RulesAreOpen = false;

        if (!LvLMAudioSrc)
        {
            LvLMAudioSrc = GetComponent<AudioSource>();

        }
        if (SettingsMenu)
        {
            SettingsMenu.SetActive(false);
        }
        if (RulesMenu)
        {
            RulesMenu.SetActive(false);
        }
        if (SpeedUpButton)
        {
            SpeedUpButton.gameObject.SetActive(false);
        }
        HasPerfectSet = CheckAllSets();
        HasCheckedPerfectSet = PlayerPrefs.GetInt("HasCheckedPerfectSet") == 1;
        HasCompletedGame = PlayerPrefs.GetInt("Completed") == 1;
        HasCheckedCompleted = PlayerPrefs.GetInt("HasCheckedCompleted") == 1;
        BlackScreenIndex = BlackBackgroundAnimator.transform.GetSiblingIndex();
    }

    /// <summary>
    /// Resets the HasCheckedPerfectSet and HasCheckedCompleted values in the PlayerPrefs to 0.
    /// It also opens the save manager.
    /// </summary>
    [ContextMenu("The Thing")]
    public void ResetTheThing()
    {
        PlayerPrefs.SetInt("HasCheckedCompleted", 0);
        PlayerPrefs.SetInt("HasCheckedPerfectSet", 0);
        PlayGames.Instance.OpenSave(true);
    }

    /// <summary>
    /// Checks for player input and casts a ray
    /// If the ray results in a hit it attempts to play a sound
    /// </summary>
    private void Update()
    {
        if (DidPlayerTapped())
        {
            RaycastHit Hit;
            Ray Ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(Ray, out Hit))
            {
                if (Hit.collider && Hit.collider.tag != "Tutorial")
                {
                    if (!Lost)
                    {
                        if (Hit.collider.GetComponent<NavAgent>())
                        {
                            var Agent = Hit.collider.GetComponent<NavAgent>();
                            ChangeAgentColorAndIncreaseClicks(Agent);
                        }

                    }
                    if (!Paused && (!Won && !Lost))
                    {
                        if (Hit.collider.GetComponent<Playanimation>())
                        {
                            Animator Anim = Hit.collider.GetComponent<Animator>();
                            Anim.SetTrigger("1");
                        }
                    }

                }
            }

            // Lvl One Tutorial Code
            if (LevelIndex == 1 || TManager.GetCurrenTutorial())
            {
                if (!TManager.DialoguePaused && !TManager.TypingSentence && !IsSpeedingUp)
                {
                    if (EventSystem.current.IsPointerOverGameObject() && EventSystem.current.tag != "Tutorial")
                    {
                        return;
                    }
                    TManager.DisplayNextSentence(0);
                }

            }

        }

        if (Operation != null && !PlayInitialFade && LoadProgress >= 1)
        {
            AllowSceneActivation();
        }
    }
    #endregion

    #region SoundMethods

    /// <summary>
    /// Checks for input
    /// </summary>
    /// <returns></returns>
    public bool DidPlayerTapped()
    {
        if (Application.isMobilePlatform)
        {
            return Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began;
        }
        return Input.GetMouseButtonDown(0);
    }

    /// <summary>
    /// Resets the Icon workflow around the Start and Pause Menu Buttons
    /// </summary>
    public void ResetIconsAround()
    {
        if (!ClickIconsAround.isActiveAndEnabled)
        {
            return;
        }

        ClickIconsAround.SetInteger("Taps", 0);
        foreach (var Icons in IconsAround)
        {
            Icons.ResetPosition();
        }
    }

    /// <summary>
    /// Plays the Next Page Sound Effect
    /// </summary>
    public void PlayNextPageSound()
    {
        RandomizePitch(1.15f, 1.50f);
        PlayClip(BookPage);
    }
    /// <summary>
    /// Plays the Back Page Sound Effect
    /// </summary>
    public void PlayBackPageSound()
    {
        RandomizePitch(0.75f, 0.95f);
        PlayClip(BookPage);
    }
    /// <summary>
    /// Plays the Game Start Sound Effect
    /// </summary>
    public void PlayGameStartSound()
    {
        LvLMAudioSrc.pitch = 1f;
        PlayClip(GameStart);
    }
    /// <summary>
    /// Plays the Random Animal Pop Sound Effect
    /// </summary>
    public void PlayAnimalSound()
    {
        LvLMAudioSrc.pitch = UnityEngine.Random.Range(0.85f, 1.25f);
        PlayClip(AnimalTouch);
    }
    /// <summary>
    /// Plays the Retry Sound Effect
    /// </summary>
    public void PlayRetrySound()
    {
        LvLMAudioSrc.pitch = 1f;
        PlayClip(Retry);
    }
    /// <summary>
    /// Plays the Speed Up Sound Effect
    /// </summary>
    public void PlaySpeedUp()
    {
        SpeedUp.Play();
    }
    /// <summary>
    /// Plays the Level Success Sound Effect
    /// </summary>
    public void PlayPassedLevelSound()
    {
        RandomizePitch(0.85f, 1.15f);
        PlayClip(CameraSound);
    }
    /// <summary>
    /// Plays the Congratulations Sound Effect
    /// </summary>
    public void PlayCongratulationsSound()
    {
        LvLMAudioSrc.pitch = 1f;
        LvLMAudioSrc.volume = 0.425f;
        PlayClip(Tada);
        StartCoroutine(WaitToRestoreVolume());
    }

    /// <summary>
    /// Waits for a time determined by the lenght of the audio clip to restore the volume.
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitToRestoreVolume()
    {
        yield return new WaitForSecondsRealtime(Tada.length);
        LvLMAudioSrc.volume = 1f;

    }
    /// <summary>
    /// Sets a random value to the pitch of the SFX source.
    /// </summary>
    /// <param name="Min">The min</param>
    /// <param name="Max">The max</param>
    public void RandomizePitch(float Min, float Max)
    {
        LvLMAudioSrc.pitch = UnityEngine.Random.Range(Min, Max);
    }
    #endregion

    #region MenuMethods

    /// <summary>
    /// Sets whether the rules tab is open or closed.
    /// </summary>
    /// <param name="Passed">Wether it is open or not.</param>
    public void SetRulesOpen(bool Passed)
    {
        RulesAreOpen = Passed;
    }
    /// <summary>
    /// Sets whether the player is going to the Menu or not.
    /// </summary>
    /// <param name="Passed">Wether it is going to Menu or not.</param>
    public void SetGoingToMenu(bool Passed)
    {
        GoingToMenu = Passed;
    }
    /// <summary>
    /// Opens or closes the Pause Menu or Rules Menu.
    /// </summary>
    public void ActivatePause()
    {
        if (!SettingsMenu.activeInHierarchy && !RulesMenu.activeInHierarchy)
        {
            Paused = true;
            AgentState(false);
            SlowDownAllAgents();
            UIButtonsAnim.SetTrigger("Dissapear");
            SettingsMenu.SetActive(true);
            return;
        }
        if (SettingsMenu.activeInHierarchy || RulesMenu.activeInHierarchy)
        {
            if (RulesMenu.activeInHierarchy)
            {
                RulesMenu.SetActive(false);
            }
            else if (!GameHasNotStarted && !Won)
            {
                AgentState(true);
            }
            Paused = false;
            UIButtonsAnim.SetTrigger("Appear");
        }
    }

    /// <summary>
    /// Restarts the current level
    /// </summary>
    public void loadcurrentscene()
    {
        if (Operation == null)
        {
            WinScreenManager.SetTrigger("GoIdle");
            FlashScreen();
            PlayRetrySound();
            SceneManager.LoadScene(LevelIndex);
        }
    }

    /// <summary>
    /// Fades the screen to black, used to reset the game.
    /// </summary>
    public void FlashScreen()
    {
        BlackBackgroundAnimator.SetTrigger("Flash");
        UIButtonsAnim.SetTrigger("GoIdle");
        BlackBackgroundAnimator.transform.SetSiblingIndex(ScreenFader.transform.GetSiblingIndex() - 1);
    }

    public void SetBlackBackgroundIndex()
    {
        BlackBackgroundAnimator.transform.SetSiblingIndex(BlackScreenIndex);
    }

    /// <summary>
    /// Resets the case that A tutorial has been completed without closing the Dialogue Box first.
    /// </summary>
    public void ResetDialogueBox()
    {
        if (DialogueBox.gameObject.activeInHierarchy)
        {
            DialogueBox.SetBool("IsOpen", false);
            if (LevelIndex != 1)
            {
                TManager.MonkeyTeacher.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Start loading the scene in Async mode.
    /// </summary>
    /// <param name="newScene">The Scene</param>
    public void LoadLevel(string newScene)
    {
        if (Operation == null)
        {
            WinScreenManager.SetTrigger("GoIdle");
            StartCoroutine(LoadAsyncrhonously(newScene));
        }
    }
    /// <summary>
    /// Sets the black screen to go back to disappear, and signals the Screen fader is
    /// Not working on the first part of it's process.
    /// </summary>
    public void IsPlayingFade()
    {
        BlackBackgroundAnimator.SetTrigger("GoIdle");
        PlayInitialFade = false;
        PlaySecondaryFade = true;
    }

    /// <summary>
    /// Signals that the secondary fade is being played
    /// </summary>
    public void IsPlayingFadeTwo()
    {
        PlaySecondaryFade = false;
        switch (LevelIndex)
        {
            case 1:
                {
                    if (!TManager.TutorialHasBeenCompleted && !TManager.CompletedFirstPart)
                    {
                        TManager.SetMonkeyPositionRotationAndOrientation(new Vector2(-520, -370), new Vector3(0, 0, 90), false);
                        TManager.MonkeyAnim.SetTrigger("Appear");
                    }
                    break;
                }
        }
    }
    /// <summary>
    /// Loads the Async Progress while changing the fade of the screen.
    /// </summary>
    /// <param name="SceneName">The scene name</param>
    public IEnumerator LoadAsyncrhonously(string SceneName)
    {
        Operation = SceneManager.LoadSceneAsync(SceneName);

        if (Music)
        {
            Music.FadeOutLevelMusic();
        }

        PlayInitialFade = true;
        Loading = true;
        Operation.allowSceneActivation = false;
        ScreenFader.ResetTrigger("Back");
        ScreenFader.SetTrigger("Fade");
        while ((Operation != null) && !Operation.isDone)
        {
            LoadProgress = Mathf.Clamp01(Operation.progress / 0.9f);
            yield return null;
        }
    }

    /// <summary>
    /// Allows the scene to be activated
    /// </summary>
    public void AllowSceneActivation()
    {
        if (ScreenFader.isActiveAndEnabled)
        {
            ScreenFader.ResetTrigger("Fade");
            ScreenFader.SetTrigger("Back");
        }
        Operation.allowSceneActivation = true;
        Operation = null;
        Loading = false;
        LoadProgress = 0;
    }

    /// <summary>
    /// Synchronizes the start of the fade of the screen with the begining of the music transition.
    /// </summary>
    public void SyncronizeMusicWithScreenFader()
    {
        switch (LevelIndex)
        {
            case 0:
                {
                    if (Music)
                    {
                        Music.FadeInMainMenuMusic();
                    }
                    break;
                }
            case 1:
                {
                    if (!TManager.DontFadeMusic)
                    {
                        if (Music)
                        {
                            Music.FadeInLevelsMusic();
                        }
                    }
                    break;
                }
            default:
                {
                    if (LevelIndex != 1)
                    {
                        if (Music)
                        {
                            Music.FadeInLevelsMusic();
                        }
                    }
                    break;
                }
        }
    }
    /// <summary>
    /// Loads the next level
    /// </summary>
    public void PassedLevel()
    {
        if (Operation == null)
        {
            int NLVL = LevelIndex + 1;
            FlashScreen();
            PlayPassedLevelSound();
            if (NLVL > TotalNumberOfLvls)
            {
                MainMenuButton.gameObject.SetActive(false);
                Restart.gameObject.SetActive(false);
                LoadLevel("MainMenu");
            }
            else
            {
                SceneManager.LoadScene(NLVL);
            }
        }
    }

    /// <summary>
    /// Sets the star value or number for the current level if it is higher than the
    /// previous score.
    /// </summary>
    /// <param name="PassedStars">The Stars Value.</param>
    public void SetStarValue(int PassedStars)
    {
        if (PassedStars > PlayerPrefs.GetInt("Level" + LevelIndex))
        {
            PlayerPrefs.SetInt("Level" + LevelIndex, PassedStars);
        }
    }

    /// <summary>
    /// Quits the Application
    /// </summary>
    public void Exit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Opens the Rules Menu
    /// </summary>
    public void Rulesopen()
    {
        if (RulesMenu)
        {
            RulesAreOpen = true;
            SettingsMenu.SetActive(false);
            RulesMenu.SetActive(true);
        }
    }
    /// <summary>
    /// Closed the Rules Menu
    /// </summary>
    public void Rulesclose()
    {
        RulesAreOpen = false;
        RulesMenu.SetActive(false);
        SettingsMenu.SetActive(true);
    }

    /// <summary>
    /// Checks if the player Music has been Muted or Unmuted
    /// </summary>
    public void CheckIfMusicHasBeenMuted()
    {
        if (Music)
        {
            Music.CheckIfMusicHasBeenMuted();
        }
        else if (Backgroundmusic.Instance)
        {
            Music = Backgroundmusic.Instance;
        }
    }
    /// <summary>
    /// Checks if the player Sfx has been Muted or Unmuted
    /// </summary>
    public void CheckIfSfxHasBeenMuted()
    {
        if (Music)
        {
            Music.CheckIfSfxHasBeenMuted();
        }
        else if (Backgroundmusic.Instance)
        {
            Music = Backgroundmusic.Instance;
        }
    }

    /// <summary>
    /// Disables Music
    /// </summary>
    public void DisableMusic()
    {
        if (Music)
        {
            Music.PlayAndResume();
        }
        else if (Backgroundmusic.Instance)
        {
            Music = Backgroundmusic.Instance;
        }
    }

    /// <summary>
    /// Disables sound effects
    /// </summary>
    public void DisableSoundEffects()
    {
        if (Music)
        {
            Music.MuteSoundEffects();
        }
        else if (Backgroundmusic.Instance)
        {
            Music = Backgroundmusic.Instance;
        }
    }
    /// <summary>
    /// Starts the Game.
    /// </summary>
    public void StartGame()
    {
        TimeStart = Time.time;
        PathPreviewAnim.SetTrigger("Dissapear");
        AgentState(true);
        StartButton.gameObject.SetActive(false);
        SpeedUpParticles.SetActive(false);
        GameHasNotStarted = false;
        SpeedUpButton.gameObject.SetActive(true);
        PlayGameStartSound();
    }

    /// <summary>
    /// Activates the path preview buttons.
    /// </summary>
    /// <param name="AnimalType">The Animal type associated with the buttons.</param>
    public void ActivatePathPreviewButtons(AnimType AnimalType)
    {

        switch (AnimalType)
        {
            case AnimType.Panda:
                {
                    if (!PathPreviewAnimalButtons.PandaButton.gameObject.activeInHierarchy)
                    {
                        PathPreviewAnimalButtons.PandaButton.gameObject.SetActive(true);
                    }
                    break;
                }
            case AnimType.Tiger:
                {
                    if (!PathPreviewAnimalButtons.TigerButton.gameObject.activeInHierarchy)
                    {
                        PathPreviewAnimalButtons.TigerButton.gameObject.SetActive(true);
                    }
                    break;
                }
            case AnimType.Elephant:
                {
                    if (!PathPreviewAnimalButtons.ElephantButton.gameObject.activeInHierarchy)
                    {
                        PathPreviewAnimalButtons.ElephantButton.gameObject.SetActive(true);
                    }
                    break;
                }
            case AnimType.Monkey:
                {
                    if (!PathPreviewAnimalButtons.MonkeyButton.gameObject.activeInHierarchy)
                    {
                        PathPreviewAnimalButtons.MonkeyButton.gameObject.SetActive(true);
                    }
                    break;
                }
            case AnimType.Rhino:
                {
                    if (!PathPreviewAnimalButtons.RhinoButton.gameObject.activeInHierarchy)
                    {
                        PathPreviewAnimalButtons.RhinoButton.gameObject.SetActive(true);
                    }
                    break;
                }
            default:
                break;
        }

    }

    /// <summary>
    /// Activates the path preview for a specific character
    /// </summary>
    /// <param name="AnimalType">The Animal type associated with the path preview</param>
    public void ActivateCharacterPathPreview(AnimType AnimalType)
    {
        ActivatePathPreview();
        ChangeAgentsActiveStateBut(AnimalType, true);
        foreach (var Agent in NavAgents)
        {
            if (Agent && Agent.AnimalType == AnimalType)
            {
                Agent.ChangeLineActiveState(true);
            }
        }
    }

    /// <summary>
    /// Dactivates the path preview of a specific character
    /// </summary>
    /// <param name="AnimalType">The animal type associated with the path preview</param>
    public void DeactivateCharacterPathPreview(AnimType AnimalType)
    {
        DeactivatePathPreview();
        ChangeAgentsActiveStateBut(AnimalType, false);
        foreach (var Agent in NavAgents)
        {
            if (Agent.AgentLine.IsPathActive())
            {
                Agent.ChangeLineActiveState(false);
            }
        }
    }

    /// <summary>
    /// Activates the path preview 
    /// </summary>
    public void ActivatePathPreview()
    {
        ChangeArtWorkColor(TargetColorForPathPreview);
        StartButton.gameObject.SetActive(false);
        Restart.gameObject.SetActive(false);
        Options.gameObject.SetActive(false);
        PathPreviewTitle.SetActive(true);
        ShowingDirections = true;
    }

    /// <summary>
    /// Deactivates the path preview
    /// </summary>
    public void DeactivatePathPreview()
    {
        ChangeArtWorkColor(DefaultColorForPictures);
        StartButton.gameObject.SetActive(true);
        Restart.gameObject.SetActive(true);
        Options.gameObject.SetActive(true);
        PathPreviewTitle.SetActive(false);
        ShowingDirections = false;
    }

    /// <summary>
    /// Enables or Disables Directions Mode.
    /// </summary>
    /// <param name="Value">Wether it is active or not.</param>
    public void DirectionsMode(bool Value)
    {
        if (Value)
        {
            ChangeArtWorkColor(TargetColorForPathPreview);
            StartButton.gameObject.SetActive(false);
            Restart.gameObject.SetActive(false);
            Options.gameObject.SetActive(false);
        }

        else
        {
            StartButton.gameObject.SetActive(true);
            Restart.gameObject.SetActive(true);
            Options.gameObject.SetActive(true);
            ChangeArtWorkColor(DefaultColorForPictures);
        }
        PathPreviewTitle.SetActive(Value);
        ShowingDirections = Value;
    }

    /// <summary>
    /// Checks all of the sets to see if they are perfect, if one is found it breaks loop.
    /// </summary>
    /// <returns>Whether a set is perfect or not.</returns>
    public bool CheckAllSets()
    {
        if (CheckSet(0, 8))
        {
            SetNumber = 0;
            return true;
        }

        if (CheckSet(8, 16))
        {
            SetNumber = 1;
            return true;
        }

        if (CheckSet(16, 24))
        {
            SetNumber = 2;
            return true;
        }
        if (CheckSet(24, 32))
        {
            SetNumber = 3;
            return true;
        }
        if (CheckSet(32, 40))
        {
            SetNumber = 4;
            return true;
        }
        return false;
    }
    private bool CheckSet(int Start, int End)
    {
        for (int i = Start; i < End; i++)
        {
            int LvLIndex = i + 1;
            if (PlayerPrefs.GetInt("Perfect" + LvLIndex) == 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Speeds up all of the agents in the current level.
    /// </summary>
    public void SpeedUpAllAgents()
    {
        PlaySpeedUp();
        SpeedUpParticles.SetActive(true);
        IsSpeedingUp = true;

        if (Music)
            Music.myAudioSource.pitch = 1.25f;

        if (NavAgents != null && NavAgents.Count > 0)
        {
            foreach (NavAgent Agent in NavAgents)
            {
                if (Agent == null)
                {
                    continue;
                }
                Agent.SpeedUp();
            }
        }
    }
    /// <summary>
    /// Deactivates the Speed up button and slows all agents back to normal pace.
    /// </summary>
    public void DeactivateSpeedUpButton()
    {
        SpeedUpButton.interactable = false;
        SpeedUpButton.targetGraphic.raycastTarget = false;
        SlowDownAllAgents();
    }
    /// <summary>
    /// Activates the Speed Up Button
    /// </summary>
    public void ActivateSpeedUpButton()
    {
        SpeedUpButton.interactable = true;
        SpeedUpButton.targetGraphic.raycastTarget = true;
    }
    /// <summary>
    /// Slows all agents back to normal pace.
    /// </summary>
    public void SlowDownAllAgents()
    {
        IsSpeedingUp = false;
        SpeedUp.Pause();
        SpeedUpParticles.SetActive(false);

        if (Music)
            Music.myAudioSource.pitch = 1;

        if (NavAgents != null && NavAgents.Count > 0)
        {
            foreach (NavAgent Agent in NavAgents)
            {
                if (Agent == null)
                {
                    continue;
                }
                Agent.SlowDown();
            }
        }
    }

    /// <summary>
    /// Changes the color of the artwork.
    /// </summary>
    /// <param name="PassedColor">The color that will be applied.</param>
    public void ChangeArtWorkColor(Color PassedColor)
    {
        if (Art.Count > 0)
        {
            foreach (SpriteRenderer Obj in Art)
            {
                if (!Obj)
                {
                    continue;
                }
                Obj.color = PassedColor;
            }
        }
    }

    /// <summary>
    /// Enables or disables all color clicking.
    /// </summary>
    /// <param name="Passed">Wether it is on or off.</param>
    public void AgentState(bool Passed)
    {
        if (NavAgents != null && NavAgents.Count > 0)
        {
            foreach (NavAgent Agent in NavAgents)
            {
                if (Agent == null)
                {
                    continue;
                }
                Agent.enabled = Passed;
            }
        }
    }

    /// <summary>
    /// Applies the effect of the agent and plays the click sound, if it is not in
    /// directions mode it will also increase the number of clicks.
    /// </summary>
    /// <param name="Agent">The agent to be affected.</param>
    public void ChangeAgentColorAndIncreaseClicks(NavAgent Agent)
    {
        if (Agent && !ShowingDirections && !Paused)
        {
            Agent.ApplyEffect();
            Agent.AgentAnimator.enabled = false;
            Agent.SetIconForced();
            if (!Agent.AgentAnimator.enabled)
            {
                Agent.AgentAnimator.enabled = true;
            }
            PlayAnimalSound();
            Agent.AgentAnimator.SetTrigger("Push");

            if (!GameHasNotStarted)
            {
                NumberOfClicks = NumberOfClicks + 1;
                NumberOfClicks = Mathf.Clamp(NumberOfClicks, 0, 100);
                ClickText.text = NumberOfClicks.ToString();


                if (NumberOfClicks > 0)
                {
                    if (NumberOfClicks <= ThreeStarsScore && ClickIconsAround.isActiveAndEnabled)
                    {
                        ClickIconsAround.SetInteger("Taps", 1);
                    }

                    if (NumberOfClicks > ThreeStarsScore && NumberOfClicks <= TwoStarsScore && ClickIconsAround.isActiveAndEnabled)
                    {
                        ClickIconsAround.SetInteger("Taps", 2);
                    }

                    if (NumberOfClicks > TwoStarsScore && NumberOfClicks <= OneStarScore && ClickIconsAround.isActiveAndEnabled)
                    {
                        ClickIconsAround.SetInteger("Taps", 3);
                    }

                    if (NumberOfClicks > OneStarScore && ClickIconsAround.isActiveAndEnabled)
                    {
                        ClickIconsAround.SetInteger("Taps", 4);
                    }
                }


                if (NumberOfClicks == 50)
                {
                    PlayGames.UnlockMatcherFury50();
                }

                if (NumberOfClicks == 100)
                {
                    PlayGames.UnlockMatcherFury100();
                }

            }
            else
            {
                NumberOfTapsBeforeStart++;
            }
        }
    }

    /// <summary>
    /// Changes the active state of the NavAgent according to the bool that is passed in.
    /// </summary>
    /// <param name="PassedType">The Animal Type</param>
    /// <param name="ShowingDirections">Whether its buttons are active or not.</param>
    public void ChangeAgentsActiveStateBut(AnimType PassedType, bool ShowingDirections)
    {
        foreach (var Agent in NavAgents)
        {
            if (Agent.AnimalType != PassedType)
            {
                if (ShowingDirections)
                {
                    Agent.ApplyMaterialsColorOnAffected(FadedBlack, FadedWhite, true);

                }
                else
                {
                    Agent.ApplyMaterialsColorOnAffected(Black, White, false);
                }
            }
        }
    }

    /// <summary>
    /// Called when an agent is destroyed, plays the sfx and checks to see if the player won.
    /// </summary>
    /// <param name="PassedAgent">The agent being destroyed</param>
    public void RunCheck(NavAgent PassedAgent)
    {
        PlayerScore = PlayerScore + 1;
        switch (LevelIndex)
        {
            case 1:
                {
                    if (!TManager.CompletedFirstPart)
                    {
                        if (!TManager.TutorialHasBeenCompleted)
                        {
                            PassedAgent.RemoveAgentFromList();
                        }
                        else
                        {
                            PassedAgent.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        PassedAgent.gameObject.SetActive(false);
                    }
                    break;
                }
            default:
                {
                    NavAgents.Remove(PassedAgent);
                    Destroy(PassedAgent.gameObject);
                    break;
                }
        }



        if (IsSpeedingUp)
        {
            RandomizePitch(1.15f, 1.25f);
        }
        else
        {
            RandomizePitch(0.75f, 1f);
        }
        PlayClip(AnimalPop);

        if (PlayerScore == AgentsToDestroy && !Won)
        {
            Won = true;

            TimeEnd = Time.time;

            TotalLevelTimeAfterPlay = TimeEnd - TimeStart;
            TotalLevelTimeSinceEnter = TimeEnd - TimeEnterLevel;
              
            SpeedUpButton.enabled = false;
            SlowDownAllAgents();
            SaveLevelProgress();
            ANSTrackLevelInfo.TriggerEvent();
            CurCoroutine = StartCoroutine(PlayerHasWon());
        }

    }

    /// <summary>
    /// Plays a clip.
    /// </summary>
    /// <param name="AClip">The Audio Clip</param>
    public void PlayClip(AudioClip AClip)
    {
        LvLMAudioSrc.clip = AClip;
        LvLMAudioSrc.Play();
    }
    /// <summary>
    /// Called when the player loses, plays the smoke bomb effect and starts the process of game over
    /// </summary>
    public void CallLost()
    {
        BattleDust.SetActive(true);
        if (FailureAgents.Count > 1)
        {
            BattleDust.transform.position = (FailureAgents[0] + FailureAgents[1]) / 2 + Vector3.up;
        }
        SlowDownAllAgents();
        CurCoroutine = StartCoroutine(Failure());
    }

    /// <summary>
    /// Loses the game and then provides the proper game over screen
    /// </summary>
    /// <returns></returns>
    public IEnumerator Failure()
    {
        Lost = true;
        AgentState(false);
        ANSPlayerLost.TriggerEvent();
        if (Music)
        {
            Music.myAudioSource.pitch = 1;
        }
        yield return null;
        SpeedUpParticles.SetActive(false);
        SpeedUpButton.enabled = false;
        UnparentRetryButton();
        int Index = ScreenFader.transform.GetSiblingIndex();
        Restart.transform.SetSiblingIndex(Index - 1);
        MainMenuButton.transform.SetSiblingIndex(Index - 2);
        GameOver.transform.SetSiblingIndex(Index - 3);
        UIButtonsAnim.SetTrigger("Dissapear");
        yield return new WaitForSecondsRealtime(WaitUntilGameOver);
        if (Lost)
        {
            GameOver.SetActive(true);
            MainMenuButton.gameObject.SetActive(true);
        }
        CurCoroutine = null;
    }


    /// <summary>
    /// While playing the win sound and performing all of the appropriate checks this method checks if all levels
    /// are perfect and handles the scenario and animations. For example, if the player has won a current level
    /// But still has not completed all of the levels, they will not see a banner of all the levels being completed.
    /// </summary>
    /// <returns></returns>

    public IEnumerator PlayerHasWon()
    {
        switch (LevelIndex)
        {
            case 1:
                {
                    break;
                }
            default:
                {
                    NavAgents = null;
                    break;
                }
        }

        if (SettingsMenu.activeInHierarchy)
        {
            SettingsAnimator.SetTrigger("SettGoUp");
        }

        if (RulesMenu.activeInHierarchy)
        {
            RulesAnimator.SetTrigger("RulesGoUp");
        }

        if (SettingsMenu.activeInHierarchy)
        {
            SettingsAnimator.SetTrigger("GoIdle");
        }

        BlackBackgroundAnimator.SetTrigger("GoIdle");
        UIButtonsAnim.SetTrigger("Dissapear");

        if (LevelIndex == TotalNumberOfLvls)
        {
            PlayGames.UnlockProfessionalMatcherAchievement();
        }

        if (NumberOfClicks > 0)
        {
            yield return new WaitForSecondsRealtime(0.125f);
            StarWinParticles.Play();
            yield return new WaitForSecondsRealtime(WaitUntilWinScreen);
            WinScreenManager.SetTrigger("StarsGoDown");
            if (NumberOfClicks <= ThreeStarsScore)
            {
                SetStarValue(3);
                yield return new WaitForSecondsRealtime(1);
                Stars[0].SetTrigger("Appear");
                yield return new WaitForSecondsRealtime(0.75f);
                Stars[1].SetTrigger("Appear");
                yield return new WaitForSecondsRealtime(0.75f);
                Stars[2].SetTrigger("Appear");

            }

            if (NumberOfClicks > ThreeStarsScore && NumberOfClicks <= TwoStarsScore)
            {
                SetStarValue(2);
                yield return new WaitForSecondsRealtime(1);
                Stars[0].SetTrigger("Appear");
                yield return new WaitForSecondsRealtime(0.75f);
                Stars[1].SetTrigger("Appear");
            }


            if (NumberOfClicks > TwoStarsScore && NumberOfClicks <= OneStarScore)
            {
                SetStarValue(1);
                yield return new WaitForSecondsRealtime(1);
                Stars[0].SetTrigger("Appear");
            }

            if (NumberOfClicks > OneStarScore)
            {
                SetStarValue(0);
                yield return new WaitForSecondsRealtime(1);
            }
            else
            {
                yield return new WaitForSecondsRealtime(0.5f);
            }

            if (PlayerPrefs.GetInt("Reached") >= 8 && GameRater.CanShowRateIt())
            {
                GameRater.ShowAPIRaterFinal();
            }
            else
            {
                DoActivationOfEndButtons();
            }
            CurCoroutine = null;
        }
        else
        {
            SetStarValue(3);
            if (PlayerPrefs.GetInt("Perfect" + LevelIndex) != 1)
            {
                PlayerPrefs.SetInt("Perfect" + LevelIndex, 1);
            }

            if (!PlayGames.IsUnlocked("ACHIEVEMENT_ID_DIVINE_MATCHER"))
            {
                bool divine = true;
                for (int i = 1; i < (TotalNumberOfLvls + 1); i++)
                {
                    if (PlayerPrefs.GetInt("Perfect" + i) != 1)
                        divine = false;
                }

                if (divine)
                {
                    PlayGames.UnlockDivineMatcherAchievement();
                }
            }

            HeartWinParticles.Play();
            yield return new WaitForSecondsRealtime(WaitUntilWinScreen);
            WinScreenManager.SetTrigger("HeartsGoDown");
            PlayGames.UnlockPerfectMatchAchievement();
            yield return new WaitForSecondsRealtime(1.125f);
            Hearts[0].SetTrigger("Appear");
            yield return new WaitForSecondsRealtime(0.425f);
            Hearts[1].SetTrigger("Appear");
            yield return new WaitForSecondsRealtime(0.425f);
            Hearts[2].SetTrigger("Appear");

            if (!HasPerfectSet)
            {
                HasPerfectSet = CheckAllSets();
            }

            yield return new WaitForSecondsRealtime(0.5f);
            if ((!HasPerfectSet && !HasCheckedPerfectSet) || (HasPerfectSet && HasCheckedPerfectSet))
            {
                if (PlayerPrefs.GetInt("Reached") >= 8 && GameRater.CanShowRateIt())
                {
                    GameRater.ShowAPIRaterFinal();
                }
                else if ((!HasCompletedGame && !HasCheckedCompleted) || (HasCompletedGame && HasCheckedCompleted))
                {
                    MainMenuButton.gameObject.SetActive(true);
                    UnparentRetryButton();
                    NextLevelButton.SetActive(true);
                }
                else
                {
                    SetTutorialAndCallMonkey(TutCompletedGame, new Vector2(-520, -370), new Vector3(0, 0, 90), false);
                }
            }
            else
            {
                yield return new WaitForSecondsRealtime(0.25f);
                SetTutorialAndCallMonkey(ObtainPerfectSet, new Vector2(-520, -370), new Vector3(0, 0, 90), false);
            }
            PlayGames.Instance.OpenSave(true);
            CurCoroutine = null;
        }
    }
    /// <summary>
    /// Called after the stars are shown to check if the completed game message should be shown
    /// Or the main menu and next level buttons should be activated instead.
    /// </summary>
    public void DoActivationOfEndButtons()
    {
        if (HasCompletedGame && !HasCheckedCompleted)
        {
            SetTutorialAndCallMonkey(TutCompletedGame, new Vector2(-520, -370), new Vector3(0, 0, 90), false);
        }
        else
        {
            MainMenuButton.gameObject.SetActive(true);
            UnparentRetryButton();
            NextLevelButton.SetActive(true);
            PlayGames.Instance.OpenSave(true);

        }
    }
    /// <summary>
    /// Closes the Dialogue Box according to the inside code.
    /// </summary>
    public void CloseDialogueBox()
    {
        DialogueBox.SetBool("IsOpen", false);
    }

    /// <summary>
    /// Sets the completed game text as the message in the dialogue box.
    /// </summary>
    public void SetCompletedGameTutorial()
    {
        SetTutorialAndCallMonkeyCompleted(TutCompletedGame);
    }


    /// <summary>
    /// Makes the given tutorial the only one, allows the music to fade,
    /// and starts the tutorial manager.
    /// </summary>
    /// <param name="T">The completed game tutorial.</param>
    private void SetTutorialAndCallMonkeyCompleted(Tutorial T)
    {
        TManager.enabled = true;
        TManager.Tutorials.Clear();
        TManager.Tutorials.Add(T);
        T.SetReferences();
        TManager.DontFadeMusic = false;
        TManager.SetNextTutorial(0);
    }

    /// <summary>
    /// Saves the furthest level reached and marks the game as completed once the last level is reached.
    /// </summary>
    public void SaveLevelProgress()
    {
        if (PlayerPrefs.GetInt("Reached") <= TotalNumberOfLvls)
        {
            if (LevelIndex >= (PlayerPrefs.GetInt("Reached")))
            {
                PlayerPrefs.SetInt("Reached", LevelIndex);

                if (PlayerPrefs.GetInt("Reached") == TotalNumberOfLvls && !HasCheckedCompleted)
                {
                    PlayerPrefs.SetInt("Completed", 1);
                    HasCompletedGame = true;
                }
                ANSLevelReached.TriggerEvent();
            }
        }
    }

    /// <summary>
    /// Makes the given tutorial the only one, allows the music to fade, starts the tutorial manager,
    /// and shows the monkey with the dialogue box.
    /// </summary>
    /// <param name="T">The tutorial to show.</param>
    public void SetTutorialAndCallMonkey(Tutorial T, Vector3 Pos, Vector3 Rot, bool Passed)
    {
        TManager.enabled = true;
        T.SetReferences();
        TManager.Tutorials.Clear();
        TManager.Tutorials.Add(T);
        TManager.DontFadeMusic = false;
        TManager.SetNextTutorial(0);
        TManager.SetMonkeyPositionRotationAndOrientation(Pos, Rot, Passed);
        TManager.MonkeyAnim.SetTrigger("Appear");
        DialogueBox.gameObject.SetActive(true);
        DialogueBox.SetBool("IsOpen", true);
    }
    private void OnEnable()
    {
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    public void StopCurrentCoroutine()
    {
        if (CurCoroutine != null)
        {
            StopCoroutine(CurCoroutine);
            CurCoroutine = null;
        }
    }

    public void UnparentRetryButton()
    {
        Restart.transform.SetParent(MainCanvas.transform);
        Restart.transform.SetSiblingIndex(MainMenuButton.transform.GetSiblingIndex() + 1);
    }

    /// <summary>
    /// Sets references according to the level you are on once the loading completes, and resets variables and game state.
    /// </summary>
    /// <param name="scene">The level to load into.</param>
    /// <param name="mode">The loading mode of this level.</param>
    private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        if (CurCoroutine != null)
        {
            StopCoroutine(CurCoroutine);
            CurCoroutine = null;
        }

        if (!Music && Backgroundmusic.Instance)
        {
            Music = Backgroundmusic.Instance;
        }

        TimeStart = 0;
        TimeEnd = 0;
        NumberOfTapsBeforeStart = 0;
        TimeEnterLevel = Time.time;
        MainCanvas.renderMode = RenderMode.ScreenSpaceCamera;
        MainCanvas.worldCamera = Camera.main;
        ReactivateAllButtons();
        StarWinParticles.Stop();
        StarWinParticles.Clear();
        HeartWinParticles.Stop();
        HeartWinParticles.Clear();
        TManager.DontFadeMusic = false;
        Paused = false;

        if (TManager.MonkeyTeacher.gameObject.activeInHierarchy)
            TManager.MonkeyTeacher.gameObject.SetActive(false);

        if (StarsHolder.activeInHierarchy)
        {
            StarsHolder.SetActive(false);
        }
        if (CrownHolder.activeInHierarchy)
        {
            CrownHolder.SetActive(false);
        }

        if (SpeedUpButton.gameObject.activeInHierarchy)
        {
            SpeedUpButton.gameObject.SetActive(false);
            ActivateSpeedUpButton();
        }

        if (GameOver.activeInHierarchy)
        {
            GameOver.SetActive(false);
        }

        if (Restart.transform.parent != UIButtonsAnim.transform)
        {
            Restart.transform.SetParent(UIButtonsAnim.transform);
        }

        if (!SpeedUpButton.enabled)
        {
            SpeedUpButton.enabled = true;
        }

        if (BattleDust.activeInHierarchy)
        {
            BattleDust.SetActive(false);
            BattleDust.transform.position = Vector3.zero;
        }
        if (scene.buildIndex >= 1)
        {
            ResetLevelManager();

        }
        else
        {
            PrevIndex = LevelIndex;
            LevelIndex = 0;
            GoingToMenu = false;

            foreach (var Tuts in TutorialsLevelOne)
            {
                Tuts.StopAllCoroutines();
            }

            StartButton.gameObject.SetActive(false);
            Options.gameObject.SetActive(false);
            Restart.gameObject.SetActive(false);
            MainMenuButton.gameObject.SetActive(false);
            PathPreviewAnim.gameObject.SetActive(false);
            if (!HasPerfectSet || (HasPerfectSet && HasCheckedPerfectSet))
            {
                if (!PlaySecondaryFade)
                {
                    MainCanvas.gameObject.SetActive(false);
                }
                DialogueBox.gameObject.SetActive(false);
            }

            if (NavAgents != null)
            {
                NavAgents.Clear();
            }

            if (Art != null)
            {
                Art.Clear();
            }

            PlayGames.Instance.AssignButtons();

            if (PrevIndex != 0)
            {
                //Checks the current sets to see if any might be perfect.
                MainMenuManager.Instance.DoLevelSelectionScreenCheck();
                //Checks if new busts are unlocked.
                PlayGames.Instance.DoButtonCheck();
                //Checks for the current language
                LanguageButtonsManager.Instance.ActivateButton();

            }
        }
    }

    /// <summary>
    /// Resets the level manager stats and properties
    /// </summary>
    private void ResetLevelManager()
    {
        if (!MainCanvas.gameObject.activeInHierarchy)
        {
            MainCanvas.gameObject.SetActive(true);
        }
        TManager.CurTutoNull();
        TManager.Tutorials = new List<Tutorial>();
        PrevIndex = LevelIndex;
        LevelIndex = SceneManager.GetActiveScene().buildIndex;
        NumberOfClicks = 0;
        AgentsToDestroy = 0;
        PlayerScore = 0;
        ClickText.text = NumberOfClicks.ToString();
        PathPreviewAnim.SetTrigger("GoIdle");
        NavAgents = new List<NavAgent>();
        Art = new List<SpriteRenderer>();
        FailureAgents = new List<Vector3>();
        Won = false;
        Lost = false;
        ShowingDirections = false;
        GameHasNotStarted = true;
        RulesAreOpen = false;
        PathPreviewAnimalButtons.PandaButton.gameObject.SetActive(false);
        PathPreviewAnimalButtons.TigerButton.gameObject.SetActive(false);
        PathPreviewAnimalButtons.ElephantButton.gameObject.SetActive(false);
        PathPreviewAnimalButtons.MonkeyButton.gameObject.SetActive(false);
        PathPreviewAnimalButtons.RhinoButton.gameObject.SetActive(false);

        if (SettingsMenu)
        {
            SettingsMenu.SetActive(false);
        }
        if (RulesMenu)
        {
            RulesMenu.SetActive(false);
        }
        if (PathPreviewTitle)
        {
            PathPreviewTitle.SetActive(false);
        }
        if (!PathPreviewAnim.gameObject.activeInHierarchy)
        {
            PathPreviewAnim.gameObject.SetActive(true);
        }
        if (MainMenuButton.gameObject.activeInHierarchy)
        {
            MainMenuButton.gameObject.SetActive(false);
        }

        if (!StartButton.gameObject.activeInHierarchy)
        {
            StartButton.gameObject.SetActive(true);
        }

        if (!Restart.gameObject.activeInHierarchy)
        {
            Restart.gameObject.SetActive(true);
        }

        if (!Options.gameObject.activeInHierarchy)
        {
            Options.gameObject.SetActive(true);
        }

        ResetIconsAround();

        switch (LevelIndex)
        {
            case 1:
                {
                    if (!TManager.TutorialHasBeenCompleted)
                    {
                        TManager.enabled = true;
                        TManager.ResetVariables();
                        TManager.SetTutorialManagerReferencesOnLevelLoad(TutorialsLevelOne);

                        foreach (var Tuts in TutorialsLevelOne)
                        {
                            if (!Tuts.gameObject.activeInHierarchy)
                            {
                                Tuts.gameObject.SetActive(true);
                            }

                            Tuts.StopAllCoroutines();
                            Tuts.SetReferences();
                            Tuts.IsCompleted = false;
                            Tuts.StopLerp();
                            Tuts.ResetMaxScale();
                        }
                    }
                    else
                    {
                        TManager.enabled = false;
                        if (DialogueBox.gameObject.activeInHierarchy)
                        {
                            DialogueBox.gameObject.SetActive(false);
                        }
                    }
                    break;
                }
            default:
                {
                    TManager.enabled = false;
                    if (DialogueBox.gameObject.activeInHierarchy)
                    {
                        DialogueBox.gameObject.SetActive(false);
                    }
                    break;
                }
        }

    }
    /// <summary>
    /// Checks the delta of the distance between the last position and the current position
    /// Adds it to a local variable and returns that distance.
    /// </summary>
    /// <param name="TargetTransform">The transform of the agent</param>
    /// <param name="LastPos">The last position of the agent</param>
    /// <returns>The delta of the distances</returns>
    public float CheckAgentDistanceMoved(Transform TargetTransform, Vector3 LastPos)
    {
        float Distance = 0;
        Distance += Vector3.Distance(TargetTransform.position, LastPos);
        LastPos = TargetTransform.position;
        return Distance;
    }

    /// <summary>
    /// Activates all the buttons that might have started off deactivated
    /// </summary>
    public void ReactivateAllButtons()
    {
        TManager.TargetSentence = string.Empty;
        ActivateSpeedUpButton();
        StartButton.interactable = true;
        Restart.interactable = true;
        Options.interactable = true;
    }

    /// <summary>
    /// Called when the player is outside the app.
    /// If the game has started, is not lost, not won and is not paused, it opens up the pause menu.
    /// But only if the state is not focused. When the player returns, they get a chance to click on
    /// The resume button.
    /// </summary>
    /// <param name="focus">Gets focus state.</param>
    private void OnApplicationFocus(bool focus)
    {
        if (!GameHasNotStarted && !Lost && !Won && !Paused && !focus && LevelIndex > 1)
        {
            Options.onClick.Invoke();
        }
    }

    #endregion
    #endregion
}
