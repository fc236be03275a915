using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Handles Level Selection Scene on what appears when loading the scene. Mainly this script handles which levels are unlocked, if they have been played, if the player has earned a perfect solution and much more.
/// </summary>
public class LevelSelectionManager : MonoBehaviour
{
    //CONSTANTS TEXT PROPERTIES TO HANDLE LOCKED AND UNLOCKED LEVELS WHEN TEXT SCALES DIFFERENTLY PER LANGUAGE
    public float TextLockedY, TextPositionUnlocked, StarsObtained;
    public int LockedFontSize;
    //NEXT BUTTON SECTION
    //We store the index of the level we need to reach +1
    //We check for which button needs to be turned on or off based on the player's PlayerPrefs
    [System.Serializable]
    public struct NextLevelButton
    {
        public int RequiredStars;
        public Button NextButton;
    }
    //Stores all the NextButtons at the end of every Level Selection Section
    public NextLevelButton[] NextButtons;
    [System.Serializable]
    public struct BackLevelButton
    {
        public Button BackButton;
        public RectTransform BackButtonTransform;
    }
    //Stores all the BackButtons at the begininng of every Level Selection Section
    public BackLevelButton[] BackButtons;
    //Vector2 Position for the Back Button if the section has been set to perfect
    public Vector2 BackPos;
    //STRUCT FOR STORING LEVELS
    //This is to properly set and update all of the levels
    //The boolean "IsPerfect" is to store if the player has beaten this level with a perfect solution
    //Stars is an array of 3 (since player can earn 3 stars per level)
    //Level Index stores the level index so we can set the score from here
    //ImageRectTransform is where the image transform is stored so when we get a perfect solution the background square size is updated
    //LevelImage is the RawImage that stores the background for the level. We change this so we can show the number of Stars it was beaten with
    //Same goes for LevelButton which holds the available events for the button and like LevelImage the spriteState is changed so we have a different color to distinguish if the player has beaten with a perfect or only earned 3 stars.
    //LevelText is the TextMeshProUGUI used for scaling the font if the text gets cut-off. Like LevelImage and LevelButton the fontSize is changed so we can distinguish when the player has beaten with a perfect.
    [System.Serializable]
    public struct Level
    {
        public bool IsPerfect;
        public int LevelIndex;
        public Image[] Stars;
        public RectTransform ImageRectTransform;
        public Image LevelImage;
        public Button LevelButton;
        public TextMeshProUGUI LevelText;
        public RectTransform TextTransform;

    }
    //To store every level from the levels set.
    public Level[] Levels;
    //For the level background, stores what to set when not all levels are perfect
    //ObtainedStars sets the sprite to the sprite that distinguishes beaten levels without perfect solutions
    [Header("Sprites For When Level Has Been Played")]
    public Sprite SourceImage;
    public SpriteState ObtainedStars;
    //Stores the sprite for when the player has beaten the level with a perfect solution
    //PerfectSolution sets the sprite on the button to the alternativelevel sprite
    [Header("Sprites For Perfect Solution")]
    public Sprite SourceImagePerfect;
    public SpriteState PerfectSolution;
    //Stores the level selection components to set on which to show when a player has beaten a whole set with perfect solutions
    [Header("Level Selection Components")]
    public Image LevelSelectionBackground;
    public Sprite DefaultBackground, UltimateLevelSelection;
    public RectTransform Title;
    public RectTransform[] LevelNumbers;
    [Header("Monkey Components")]
    public GameObject Monkey, UltimateMonkey;
    //SET OF LEVELS TOP AND BOTTOM SECTIONS
    //This is to set especial positions for when the set has been perfected
    //Level Sets can shif up on the Y axis so we can acommodate more background
    [Header("Level Holders")]
    public RectTransform[] TopSections;
    public RectTransform[] BottomSections;
    //CONSTANT VECTOR2
    Vector2 TargetPos = new Vector2(0, 135);
    //PerfectPosition for the Bottom, for when a level set is conquered
    //This acommodates more background so we can put the 3rd toy at the bottom
    public Vector2 PerfectPositionTop, PerfectPositionBottom;
    //Boolean checks
    public bool SetOnePerfect, SetTwoPerfect, SetThreePerfect, SetFourPerfect, SetFivePerfect;
    /// <summary>
    /// Updates the Level Selection from the PlayerPrefs
    /// If the player hasn't beaten a certain level, it will disable the button and set the text position to the locked position
    /// If the player has beaten levels, it will enable the interactable property of the Button and set the child of that button to not block the interactability of the button.
    /// Also if the player has beaten that level, it will turn on the stars depending on the players earned score.
    /// </summary>
    public void UpdateLevelSelection()
    {
        int ReachedIndex = 0;
        //Gets the currently reached level the player has beaten
        ReachedIndex = PlayerPrefs.GetInt("Reached", 0);
        for(int x = 0; x < Levels.Length; x++)
        {
            //If the level has not been reached, disable the button so the player can't interact with it & set text to locked position
            if(x > ReachedIndex)
            {
                Levels[x].LevelButton.interactable = false;
                Levels[x].TextTransform.anchoredPosition = new Vector3(0, TextLockedY, 0);
                Levels[x].LevelText.fontSize = LockedFontSize;
               
            }
            else
            {
                Levels[x].LevelButton.interactable = true;
                Levels[x].TextTransform.anchoredPosition = new Vector3(0, TextPositionUnlocked, 0);
                //If the level has been reached, enable the button so the player can select it & get the stars set to the level and turn those on.
                float LevelStars = PlayerPrefs.GetInt("Level" + Levels[x].LevelIndex);
                //Get the level index plus the amount of stars obtained (could be 3 being the most, so we cap it at 3)
                //Also store StarsObtained so we can calculate how many stars the player has already earned... this will help with the shop, which will
                //use this variable to set how many stars are autocompleted on specific level
                StarsObtained += LevelStars;
                //Check if the level has been beaten with perfect solution
                Levels[x].IsPerfect = PlayerPrefs.GetInt("Perfect" + Levels[x].LevelIndex) == 1;
                //If the player has beaten the level
                if(ReachedIndex >= Levels[x].LevelIndex)
                {
                    //And it has been beaten with perfect solution
                    if (Levels[x].IsPerfect)
                    {
                        //Set the level sprite for the button to show that it has beaten the level
                        Levels[x].LevelImage.sprite = SourceImagePerfect;
                        //Sets the spriteState so the child of the button does not block interactability... we need this since LevelImage is the child of LevelButton so child would overwrite interactability
                        Levels[x].LevelButton.spriteState = PerfectSolution;
                        //Set the fontsize for the level so the player can identify that this level has been beaten with a perfect solution
                        Levels[x].LevelText.fontSize = 50;
                    }
                    else
                    {
                        //And it has not been beaten with perfect solution
                        Levels[x].LevelImage.sprite = SourceImage;
                        Levels[x].LevelButton.spriteState = ObtainedStars;
                    }
                }
                if (Levels[x].Stars.Length > 0)
                {
                    if (!Levels[x].IsPerfect)
                    {
                        for (int y = 0; y < LevelStars; y++)
                        {
                            Levels[x].Stars[y].enabled = true;
                        }
                    }
                    else
                    {
                        foreach(Image IMG in Levels[x].Stars)
                        {
                            IMG.enabled = false;
                        }
                    }
                }
            }
        }
    }
    //Function that runs all the checks that handle all of the buttons. Called from PassLevelpanel screen when loading scenes.
    public void CheckIfPassed()
    {
        //Runs Perfect and next button, setting them to their appropriate setup
        RunCheckForNextButtons();
        CheckLevelsForPerfect();
        //Then runs the first checks to set the background correctly and change the levels to the best design
        CheckFirstSet();
    }
    /// <summary>
    /// Iterates through every set of buttons and sees if the player has reached the requirement to play the next level
    /// It them sets the button.interactable to true based on the PlayerPref so the player can no only play but advance to the next part of the game.
    /// </summary>
    public void RunCheckForNextButtons()
    {
        //As we are using singleton to split scenes but to keep sounds, this happens when LevelSelectionManager is at the Passedpanel... so we need to check with is true with the next if
        if (LevelManager.Instance)
        {
            //If the levels is not a demo level
            if(!LevelManager.Instance.HasPerfectSet || (LevelManager.Instance.HasPerfectSet && LevelManager.Instance.HasCheckedPerfectSet))
            {
                int ReachedIndex = PlayerPrefs.GetInt("Reached");
                for (int x = 1; x <= NextButtons.Length; x++)
                {
                    //We update the buttonss so the player can advance to the next level section now that we have finished the demo
                    if (ReachedIndex >= x * 8)
                    {
                        NextButtons[x - 1].NextButton.interactable = true;
                    }
                }
            }
            
        }
    }
    public void BackButtonsState(bool Passed)
    {
        foreach (BackLevelButton backlvlbtn in BackButtons)
        {
            backlvlbtn.BackButton.interactable = Passed;
        }
    }
    /// <summary>
    /// Sets the first set of levels to the perfect design if the whole set has been perfected, otherwise uses the default background information and setup.
    /// </summary>
    public void CheckFirstSet()
    {
        if (SetOnePerfect)
        {
            SetLevelSelectionPerfect(0);
        }
        else
        {
            SetLevelSelectionDefault(0);
        }
    }
    public void CheckSecondSet()
    {
        if (SetTwoPerfect)
        {
            SetLevelSelectionPerfect(1);
        }
        else
        {
            SetLevelSelectionDefault(1);
        }
    }
    public void CheckThirdSet()
    {
        if (SetThreePerfect)
        {
            SetLevelSelectionPerfect(2);
        }
        else
        {
            SetLevelSelectionDefault(2);
        }
    }
    public void CheckFourthSet()
    {
        if (SetFourPerfect)
        {
            SetLevelSelectionPerfect(3);
        }
        else
        {
            SetLevelSelectionDefault(3);
        }
    }
    public void CheckFifthSet()
    {
        if (SetFivePerfect)
        {
            SetLevelSelectionPerfect(4);
        }
        else
        {
            SetLevelSelectionDefault(4);
        }
    }
    /// <summary>
    /// Sets the levels to the perfect template, this changes
    /// the Title RectTransform anchored Position
    /// the monkey is disabled and the special "Ultimate" monkey is enabled
    /// the checkpoint background is set to the "Ultimate" sprite
    /// plus all 3 Vector2's are set for the second level toy
    /// the perfect position Top and Bottom attribute is set for the top and bottom level sections
    /// </summary>
    public void SetLevelSelectionPerfect(int Index)
    {
        //Title gets moved down 20 pixels into the Y axis
        Title.anchoredPosition = new Vector2(0, 280);
        //Monkey turns disabled
        Monkey.SetActive(false);
        //Ultimate Monkey appears in the Monkey checkpoitn
        UltimateMonkey.SetActive(true);
        //Level Selection Background is changed to the sprite that corresponds to the Ultimate Level Selection Sprite
        LevelSelectionBackground.sprite = UltimateLevelSelection;
        //Move to the middle of the checkpoint
        LevelNumbers[Index].anchoredPosition = TargetPos;
        //Move to the left of the checkpoint if is not the first one
        if (Index != 0)
            BackButtons[Index - 1].BackButtonTransform.anchoredPosition = BackPos;
        //Move To the special perfect positions
        TopSections[Index].anchoredPosition = PerfectPositionTop;
        BottomSections[Index].anchoredPosition = PerfectPositionBottom;
    }
    public void SetLevelSelectionDefault(int Index)
    {
        //Title gets moved back up 20 Pixels
        Title.anchoredPosition = new Vector2(0, 300);
        //Monkey turns enabled
        Monkey.SetActive(true);
        //Ultimate monkey in checkpoint turns disabled
        UltimateMonkey.SetActive(false);
        //Level Selection background is changed back to the default sprite
        LevelSelectionBackground.sprite = DefaultBackground;
        //Move the Level number back to its default position
        LevelNumbers[Index].anchoredPosition = new Vector2(0, 145);
        //All the back buttons and things that have been changed from the script are moved back if level index is either back to the required position
        if (Index != 0)
            BackButtons[Index - 1].BackButtonTransform.anchoredPosition = new Vector2(-692.5f, -120);
        //Back for the top and bottom toys to their old place
        TopSections[Index].anchoredPosition = new Vector2(-380, -25);
        BottomSections[Index].anchoredPosition = new Vector2(-380, -225);            
    }
    //Will be the level data changed from the game, this will set which set has been done with the perfect condition done
    public void CheckLevelsForPerfect()
    {
        SetOnePerfect = CheckSetOfLevels(0, 8);
        SetTwoPerfect = CheckSetOfLevels(8, 16);
        SetThreePerfect = CheckSetOfLevels(16, 24);
        SetFourPerfect = CheckSetOfLevels(24, 32);
        SetFivePerfect = CheckSetOfLevels(32, 40);
    }
    /// <summary>
    /// Loops through a set of levels and checks if they are all perfect
    /// This function becomes versatile by letting us choose the length of the set.
    /// </summary>
    bool CheckSetOfLevels(int start = 0, int end = 8)
    {
        //This keeps track of every level until we finished checking the whole set
        bool IsPerfect = true;
        for(int x = start; x < end; x++)
        {
            //If even one level is not perfect, then heck IsPerfect condition to false so we can ignore the if in function
            if (!Levels[x].IsPerfect)
            {
                IsPerfect = false;
            }
        }
        //If the whole set of levels is set to perfect, return true, else return false
        if (IsPerfect)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Debug function, used to reset progress for testing
    /// </summary>
    [ContextMenu("DeleteData")]
    public void DeleteAllData()
    {
        PlayerPrefs.DeleteAll();
    }
    /// <summary>
    /// Debug function, used to set all levels to beaten
    /// </summary>
    [ContextMenu("UnlockData")]
    public void UnlockAllData()
    {
        PlayerPrefs.SetInt("Reached", 37);
        PlayerPrefs.SetInt("TutorialHasBeenCompleted", 1);
        for (int x = 1; x < Levels.Length - 2; x++)
        {
            Debug.Log(x);
            PlayerPrefs.SetInt("Level" + x, 3);
        }       
    }
    [ContextMenu("SetEverythingPerfect")]
    public void SetAllLevelsToPerfect()
    {
        for (int x = 0; x < Levels.Length - 1; x++)
        {
            PlayerPrefs.SetInt("Perfect" + Levels[x].LevelIndex, 1);
        }
    }
    [ContextMenu("FirstSet")]
    public void SetFirstSetToPerfect()
    {
        for (int x = 0; x < 8; x++)
        {
            PlayerPrefs.SetInt("Perfect" + Levels[x].LevelIndex, 1);
        }
    }
    [ContextMenu("SecondSet")]
    public void SetSecondSetToPerfect()
    {
        for (int x = 8; x < 16; x++)
        {
            PlayerPrefs.SetInt("Perfect" + Levels[x].LevelIndex, 1);
        }
    }
    [ContextMenu("ThirdSet")]
    public void SetThirdSetToPerfect()
    {
        for (int x = 16; x < 24; x++)
        {
            PlayerPrefs.SetInt("Perfect" + Levels[x].LevelIndex, 1);
        }
    }
    [ContextMenu("FourthSet")]
    public void SetFourthSetToPerfect()
    {
        for (int x = 24; x < 32; x++)
        {
            PlayerPrefs.SetInt("Perfect" + Levels[x].LevelIndex, 1);
        }
    }
    [ContextMenu("FifthSet")]
    public void SetFifthSetToPerfect()
    {
        for (int x = 32; x < 40; x++)
        {
            PlayerPrefs.SetInt("Perfect" + Levels[x].LevelIndex, 1);
        }
    }
    public void ButtonState(bool Passed)
    {
        foreach (Level lvl in Levels)
        {
            lvl.LevelImage.raycastTarget = Passed;
        }
    }
}
