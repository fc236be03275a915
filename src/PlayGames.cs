/*
 * Wraps Google Play Games: on Start it configures the client with saved games enabled, activates
 * the platform and signs in. Sign-in results toggle the menu's sign-in and achievements buttons,
 * and success opens the cloud save for reading. Progress is stored in PlayerPrefs and moved
 * through a pipe-separated string: GetSaveString builds it for a commit, and LoadSaveString writes
 * it back when the cloud copy has reached at least as far as local. isSaving carries the read or
 * write choice from OpenSave to the async SaveGameOpened callback.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using System.Text;

public class PlayGames : MonoBehaviour
{
    #region Public Variables
    public static PlayGames Instance { get; private set; }
    #endregion

    #region Private Variables
    /// <summary>
    /// Name of the single cloud save slot used for both reading and writing.
    /// </summary>
    const string SAVE_NAME = "MatchMakerUserSave";
    bool isSaving;
    bool isCloudDataLoaded;
    GameObject SignInButton, AchievementsButton;
    #endregion

    #region Initial Activation Methods
    /// <summary>
    /// Keeps the first instance; a duplicate destroys only this component, not its GameObject.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != null && Instance != this)
        {
            Destroy(this);
        }
    }

    void Start()
    {
        AssignButtons();

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
        .EnableSavedGames()
        .Build();

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
        // Signing in here needs the buttons from AssignButtons, and MainMenuManager.Instance must
        // already exist.
        SignIn();

    }
    #endregion

    #region Sign In Methods
    /// <summary>
    /// This method will get the appropriate buttons every Scene Change,
    /// please call this at the top of the script -> void Start() if those buttons are not saved between scenes.
    /// </summary>
    public void AssignButtons()
    {
        if (!SignInButton)
        {
            SignInButton = MainMenuManager.Instance.SignIn;
        }

        if (!AchievementsButton)
        {
            AchievementsButton = MainMenuManager.Instance.Achievements;
        }
    }

    /// <summary>
    /// Nothing changes unless both buttons were found.
    /// </summary>
    void OnConnectionResponse(bool authenticated)
    {

        if(SignInButton && AchievementsButton)
        {
            if (authenticated)
            {
                SignInButton.SetActive(false);
                AchievementsButton.SetActive(true);
                // false opens the save for reading, which ends in LoadSaveString.
                OpenSave(false);
            }
            else
            {
                SignInButton.SetActive(true);
                AchievementsButton.SetActive(false);
                MainMenuManager.Instance.DoLevelSelectionScreenCheck();
            }
        }
    }

    public void DoButtonCheck()
    {
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            SignInButton.SetActive(false);
            AchievementsButton.SetActive(true);
        }
        else
        {
            SignInButton.SetActive(true);
            AchievementsButton.SetActive(false);
        }
    }

    public void SignIn()
    {
        //OnConnectionResponse is called when this is successful
        PlayGamesPlatform.Instance.Authenticate((bool success) => { OnConnectionResponse(success); });
        // Runs as soon as Authenticate returns, without waiting for the callback.
        MainMenuManager.Instance.DoLevelSelectionScreenCheck();
    }
    #endregion

    #region Achivement Methods
    public static void UnlockAchievement(string id)
    {
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            // Progress 100 reports the achievement as fully complete; the result callback is
            // ignored.
            Social.ReportProgress(id, 100, success => { });
        }
    }

    /// <summary>
    /// This function opens the Play Games Achievements Screen
    /// </summary>
    public static void ShowAchievementsUI()
    {
        Social.ShowAchievementsUI();
    }

    public static bool IsUnlocked(string id)
    {
        // Reporting not unlocked when signed out makes CheckAndUnlock try the unlock, which
        // UnlockAchievement then skips.
        if (PlayGamesPlatform.Instance == null || !PlayGamesPlatform.Instance.IsAuthenticated())
            return false;

        return PlayGamesPlatform.Instance.GetAchievement(id).IsUnlocked;
    }

    public static void CheckAndUnlock(string id)
    {
        if (!IsUnlocked(id))
            UnlockAchievement(id);
    }

    public static void UnlockTutorialAchievement()
    {
        CheckAndUnlock("ACHIEVEMENT_ID_TUTORIAL");
    }

    public static void UnlockPerfectMatchAchievement()
    {
        CheckAndUnlock("ACHIEVEMENT_ID_PERFECT_MATCH");
    }

    public static void UnlockOctoMatchTutorial()
    {
        CheckAndUnlock("ACHIEVEMENT_ID_OCTO_MATCH");
    }

    public static void UnlockProfessionalMatcherAchievement()
    {
        CheckAndUnlock("ACHIEVEMENT_ID_PROFESSIONAL_MATCHER");
    }

    public static void UnlockDivineMatcherAchievement()
    {
        CheckAndUnlock("ACHIEVEMENT_ID_DIVINE_MATCHER");
    }

    public static void UnlockMatcherFury50()
    {
        CheckAndUnlock("ACHIEVEMENT_ID_MATCHER_FURY_50");
    }

    public static void UnlockMatcherFury100()
    {
        CheckAndUnlock("ACHIEVEMENT_ID_MATCHER_FURY_100");
    }
    #endregion

    #region Save/Load Methods
    /// <summary>
    /// Fields 0 to 5 are the scalar flags, then one Perfect/Level pair per reached level: level i
    /// reads data[2i+4] and data[2i+5], so level 1 uses fields 6 and 7 and level 2 uses 8 and 9.
    /// </summary>
    void LoadSaveString(string save)
    {
        string[] data = save.Split('|');

        // Applies the cloud data only when its Reached value is at least the local one, so a save
        // that got less far does not overwrite local progress.
        if (int.Parse(data[0]) >= PlayerPrefs.GetInt("Reached"))
        {
            PlayerPrefs.SetInt("Reached", int.Parse(data[0]));
            PlayerPrefs.SetInt("TutorialHasBeenCompleted", int.Parse(data[1]));
            PlayerPrefs.SetInt("Completed", int.Parse(data[2]));
            PlayerPrefs.SetInt("HasCheckedCompleted", int.Parse(data[3]));
            PlayerPrefs.SetInt("HasCheckedPerfectSet", int.Parse(data[4]));
            PlayerPrefs.SetInt("FirstTimeRater", int.Parse(data[5]));
            // Reads the Reached value just written, so the loop count comes from the cloud data.
            for (int i = 1; i <= PlayerPrefs.GetInt("Reached"); i++)
            {
                PlayerPrefs.SetInt("Perfect" + i, int.Parse(data[i * 2 + 4]));
                PlayerPrefs.SetInt("Level" + i, int.Parse(data[i * 2 + 5]));
            }

            // The level manager's cached flags are refreshed from the new prefs, and CheckedScreen
            // is cleared so the screen check below runs again.
            LevelManager.Instance.HasPerfectSet = LevelManager.Instance.CheckAllSets();
            LevelManager.Instance.HasCheckedPerfectSet = PlayerPrefs.GetInt("HasCheckedPerfectSet") == 1;
            LevelManager.Instance.HasCompletedGame = PlayerPrefs.GetInt("Completed") == 1;
            LevelManager.Instance.HasCheckedCompleted = PlayerPrefs.GetInt("HasCheckedCompleted") == 1;
            MainMenuManager.Instance.CheckedScreen = false;
            MainMenuManager.Instance.DoLevelSelectionScreenCheck();
        }
    }

    /// <summary>
    /// Example with Reached 2: "2|t|c|hc|hp|fr|p1|l1|p2|l2|", which is six scalars and two pairs,
    /// each followed by a pipe.
    /// </summary>
    string GetSaveString()
    {
        string save = string.Empty;
        save += PlayerPrefs.GetInt("Reached");
        save += "|";
        save += PlayerPrefs.GetInt("TutorialHasBeenCompleted");
        save += "|";
        save += PlayerPrefs.GetInt("Completed");
        save += "|";
        save += PlayerPrefs.GetInt("HasCheckedCompleted");
        save += "|";
        save += PlayerPrefs.GetInt("HasCheckedPerfectSet");
        save += "|";
        save += PlayerPrefs.GetInt("FirstTimeRater");
        save += "|";
        for (int i = 1; i <= PlayerPrefs.GetInt("Reached"); i++)
        {
            save += PlayerPrefs.GetInt("Perfect" + i);
            save += "|";
            save += PlayerPrefs.GetInt("Level" + i);
            save += "|";
        }
        return save;
    }

    [ContextMenu("Test String")]
    public void TestString()
    {
        Debug.Log(GetSaveString());
    }

    /// <summary>
    /// isSaving must be stored before the open call because SaveGameOpened reads it when the slot
    /// opens.
    /// </summary>
    public void OpenSave(bool saving)
    {
        //The plugin will not attempt to open save saves
        //unless the user is authenticated
        //Returns Non-Authenticated Error IF Not Signed In
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            isSaving = saving;
            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(SAVE_NAME,
            DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, SaveGameOpened);
        }
    }

    void SaveGameOpened(SavedGameRequestStatus status, ISavedGameMetadata meta)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            if (isSaving)
            {
                // ASCII is enough because the string holds only digits and pipes, and SaveRead
                // decodes it the same way.
                byte[] data = Encoding.ASCII.GetBytes(GetSaveString());

                SavedGameMetadataUpdate update = new SavedGameMetadataUpdate.Builder()
                    .WithUpdatedDescription("Saved at " + System.DateTime.Now.ToString())
                    .Build();

                PlayGamesPlatform.Instance.SavedGame
                .CommitUpdate(meta, update, data, SaveUpdate);
            }
            else
            {
                PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(meta, SaveRead);
            }
        }
    }

    void SaveRead(SavedGameRequestStatus status, byte[] data)
    {
        // An empty blob means no save exists yet, so nothing is loaded.
        if (status == SavedGameRequestStatus.Success && data.Length > 0)
        {
            string save = Encoding.ASCII.GetString(data);
            LoadSaveString(save);
        }
    }

    void SaveUpdate(SavedGameRequestStatus status, ISavedGameMetadata meta)
    {
        Debug.Log(status);
    }
    #endregion
}
