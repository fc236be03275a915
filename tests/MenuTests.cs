/*
 * These xUnit tests boot the menu scene on the engine through Play and drive it as a player would:
 * each test seeds PlayerPrefs, clicks objects by name, advances simulated time with Engine.Wait,
 * then checks component state, the audio mixer and the Engine.Lines log. Engine is global, so
 * every Play.Boot resets it and builds a fresh scene, and the tests run one at a time. Play.Mark
 * records the log length so that Play.Since can check only the lines written after that point.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// This property reads MainMenuManager.Instance on every access, so after each Boot it returns
    /// the new scene's manager rather than a stale one.
    /// </summary>
    static LevelSelectionManager Selection => MainMenuManager.Instance.LvlSelectionM;

    /// <summary>
    /// The tests treat -80 as muted and 0 as unmuted for both the MusicVolume and SfxVolume
    /// parameters.
    /// </summary>
    static float Mixer(string name)
    {
        Backgroundmusic.Instance.MainMixer.GetFloat(name, out float value);
        return value;
    }

    [Fact]
    public void StartPlaysMenuMusicLoadsLanguageSignsInAndBuildsTheLevelSelection()
    {
        // With Reached 7, buttons at indices 0 through 7 open. Level1 at 3 lights all three stars
        // on the first button.
        Play.Boot(("Reached", 7), ("Level1", 3));

        Assert.Contains("sound: MusicManager MainMenuSong", Engine.Lines);
        Assert.Equal(0.2f, Backgroundmusic.Instance.myAudioSource.volume, 3);
        Assert.Equal("Play", Play.Find<TextMeshProUGUI>("Play Label").text);
        Assert.True(GameObject.Find("English Selected"));
        Assert.True(GameObject.Find("Achievements"));
        // The player starts signed in because PLAY_GAMES_SIGNED_OUT is unset, so Sign In is hidden
        // and Achievements is shown.
        Assert.False(GameObject.Find("Sign In"));
        Assert.Contains("trigger: Menu Buttons Appear", Engine.Lines);
        var levels = Selection.Levels;
        Assert.True(levels[7].LevelButton.interactable);
        Assert.False(levels[8].LevelButton.interactable);
        Assert.All(levels[0].Stars, s => Assert.True(s.enabled));
        // The next-set button stays shut while Reached is below 8.
        Assert.False(Selection.NextButtons[0].NextButton.interactable);
        Engine.Click("Play Button");
        Assert.True(GameObject.Find("Level Selection"));

        // Paging shows each set in its own design.
        Play.Boot(Enumerable.Range(9, 8).Select(n => ("Perfect" + n, 1)).Append(("Reached", 17)).Append(("HasCheckedPerfectSet", 1)).ToArray());
        // Every level of set 2 (levels 9 to 16) is perfect here, so paging to set 2 swaps in the
        // ultimate design.
        Engine.Click("Play Button");
        Engine.Click("Set 1 Next");
        Assert.True(Selection.UltimateMonkey.activeInHierarchy && GameObject.Find("Set 2"));
        Engine.Click("Set 2 Back");
        // Paging back restores the plain monkey, because set 1 is not all perfect.
        Assert.True(Selection.Monkey.activeInHierarchy && !Selection.UltimateMonkey.activeSelf);
    }

    [Fact]
    public void MuteButtonsSetTheMixerAndSpritesAndTheOtherSceneShowsTheState()
    {
        Play.Boot(("Reached", 7));
        var music = Backgroundmusic.Instance;
        Engine.Click("Settings Button");
        Engine.Click("Music");
        Engine.Click("Sounds");

        // A single click on each button flips it from unmuted to muted.
        Assert.Equal((-80f, -80f), (Mixer("MusicVolume"), Mixer("SfxVolume")));
        Assert.Same(music.MusicMuteSprite, Play.Find<Image>("Music").sprite);
        Assert.Same(music.SfxMuteSprite, Play.Find<Image>("Sounds").sprite);
        Engine.Click("Settings Back");
        // The log is marked here, so the song checks below ignore the MainMenuSong line from boot.
        int mark = Play.Mark;
        Engine.Click("Play Button");
        Engine.Click("Level 2");
        Engine.Wait(0.3f);
        // At 0.3 s the menu music is still fading down from 0.2. By 2 s the level song plays at
        // 0.045.
        Assert.InRange(music.myAudioSource.volume, 0.1f, 0.19f);
        Engine.Wait(1.7f);
        Assert.Contains("sound: MusicManager LevelSong", Play.Since(mark));
        Assert.Equal(0.045f, music.myAudioSource.volume, 3);
        Engine.Click("Options");
        // The level's options read the mute state set in the menu, so their sprites already show
        // muted.
        Assert.Same(music.MusicMuteSprite, Play.Find<Image>("Level Music").sprite);
        Assert.Same(music.SfxMuteSprite, Play.Find<Image>("Level Sounds").sprite);

        Engine.Click("Level Music");
        Assert.Equal(0f, Mixer("MusicVolume"));
        Assert.Same(music.MusicNonMuteSprite, Play.Find<Image>("Level Music").sprite);
        Engine.Click("Level Sounds");
        Assert.Equal(0f, Mixer("SfxVolume"));
        Engine.Click("Level Main Menu");
        // Three seconds is long enough for the fade back to the menu and its song.
        Engine.Wait(3);
        Assert.Contains("sound: MusicManager MainMenuSong", Play.Since(mark));
        Engine.Click("Settings Button");
        Assert.Same(music.MusicNonMuteSprite, Play.Find<Image>("Music").sprite);
        Assert.Same(music.SfxNonMuteSprite, Play.Find<Image>("Sounds").sprite);

        // The level's settings, opened before, show a change made in the menu.
        Engine.Click("Music");
        Engine.Click("Settings Back");
        // This opens the level again after the menu change, and its options must show music muted.
        Play.OpenLevel(2);
        Engine.Click("Options");
        Assert.Same(music.MusicMuteSprite, Play.Find<Image>("Level Music").sprite);
        // Show captures what Program.Run("show") prints to the console, which gives the mixer
        // values and the sprite names as text.
        string show = Play.Show();
        Assert.Contains("music -80 sfx 0", show);
        Assert.Contains("Level Music MusicMuteSprite | Level Sounds SfxNonMuteSprite", show);
    }

    [Fact]
    public void CreditsPlayTheirSongScrollPauseAtTheCapRestartAndResetOnClose()
    {
        Play.Boot();
        Engine.Click("Credits Button");
        var credits = MainMenuManager.Instance.Credits.GetComponent<CreditsManager>();
        var scroll = credits.TargetScroll;

        // Opening the credits switches the music to the credits song and fires their appear
        // trigger.
        Assert.Contains("sound: MusicManager CreditsSong", Engine.Lines);
        Assert.Contains("trigger: Credits Appear", Engine.Lines);
        Engine.Wait(0.4f);
        // Scrolling has not started at 0.4 s. It reaches 150 to 200 by 2.4 s and stops near 300 by
        // 3.6 s.
        Assert.Equal(0, scroll.anchoredPosition.y);
        Engine.Wait(2);
        Assert.InRange(scroll.anchoredPosition.y, 150, 200);
        Engine.Wait(1.2f);
        float paused = scroll.anchoredPosition.y;
        Assert.InRange(paused, 300, 303);
        // After the first pass, FirstScroll is hidden.
        Assert.False(credits.FirstScroll.activeSelf);
        Engine.Wait(0.9f);
        // The scroll holds at the cap for at least 0.9 s, then restarts from near 0, landing at 1
        // to 50 after 0.5 s more.
        Assert.Equal(paused, scroll.anchoredPosition.y);
        Engine.Wait(0.5f);
        Assert.InRange(scroll.anchoredPosition.y, 1, 50);

        int mark = Play.Mark;
        // Closing deactivates the credits, returns the scroll to 0, shows FirstScroll again and
        // brings back the menu song.
        Engine.Click("Credits Close");
        Engine.Wait(0.5f);
        Assert.False(credits.gameObject.activeSelf);
        Assert.Equal(0, scroll.anchoredPosition.y);
        Assert.True(credits.FirstScroll.activeSelf);
        Assert.Contains("sound: MusicManager MainMenuSong", Play.Since(mark));
    }

    /// <summary>Runs with the cloud save in a fresh file, as the README's PLAY_GAMES_CLOUD_FILE.</summary>
    static void WithCloudFile(Action run)
    {
        // The fixed temp path is deleted first so that no save from an earlier run is read back.
        // File.Delete does not throw when the file is absent.
        string cloud = Path.Combine(Path.GetTempPath(), "cloud-save-test.txt");
        File.Delete(cloud);
        Play.With("PLAY_GAMES_CLOUD_FILE", cloud, run);
        File.Delete(cloud);
    }

    [Fact]
    public void SignInButtonsAchievementsAndCloudSaveFollowPlayGames() => WithCloudFile(() =>
    {
        // The player is signed out only during this boot. The variable is cleared once With
        // returns, so clicking Sign In afterwards succeeds.
        Play.With("PLAY_GAMES_SIGNED_OUT", "1", () =>
        {
            Play.Boot(("Reached", 1));
            Assert.True(GameObject.Find("Sign In"));
            Assert.False(GameObject.Find("Achievements"));
        });
        Engine.Click("Sign In");
        Engine.Wait(0.1f);
        Assert.False(GameObject.Find("Sign In"));
        Engine.Click("Achievements");
        Assert.Equal("achievements shown", Engine.Lines.Last());

        Play.OpenLevel(2);
        Engine.Click("Start");
        // Eight seconds lets the level finish with a perfect match, and the achievement must be
        // reported exactly once.
        Engine.Wait(8);
        Assert.Single(Engine.Lines, "achievement: ACHIEVEMENT_ID_PERFECT_MATCH");
        Engine.Menu("MusicManager", "Test String");
        // The Test String menu item logs the save string. The "log: " prefix is stripped so the
        // string can be matched against the cloud write.
        string save = Engine.Lines.Last().Substring("log: ".Length);
        Assert.Contains("cloud save written: " + save, Engine.Lines);

        // The next run, with no local progress, signs in and reads the cloud save back.
        Play.Boot();
        // With no local prefs, the boot adopts the cloud save: Reached 2 and Perfect2 1.
        Assert.Equal((2, 1), (PlayerPrefs.GetInt("Reached"), PlayerPrefs.GetInt("Perfect2")));
        Assert.True(Selection.Levels[2].LevelButton.interactable);
        // More local progress refuses it.
        Play.Boot(("Reached", 5));
        Assert.Contains("cloud save read: " + save, Engine.Lines);
        Assert.Equal((5, 0), (PlayerPrefs.GetInt("Reached"), PlayerPrefs.GetInt("Perfect2")));
    });

    [Fact]
    public void ExitButtonsInTheMenuAndALevelQuit()
    {
        Play.Boot();
        Engine.Click("Exit Button");
        Assert.True(Engine.QuitRequested);
        Assert.Equal("quit", Engine.Lines.Last());

        // A level is reached by booting with Reached 1 and opening level 2, whose options hold the
        // Exit button.
        Play.Boot(("Reached", 1));
        Play.OpenLevel(2);
        Engine.Click("Options");
        Engine.Click("Level Exit");
        Assert.True(Engine.QuitRequested);
        Assert.Equal("quit", Engine.Lines.Last());
    }

    [Fact]
    public void EditorMenuItemsDoWhatTheyName()
    {
        Play.Boot(("Reached", 2), ("FirstTimeRater", 1), ("HasCheckedPerfectSet", 1), ("Level1", 1), ("Perfect1", 1), ("Level2", 2));
        Engine.Menu("MusicManager", "Test String");
        // Compared with the save written below, only the fifth field changes, from 1 to 0, which
        // matches HasCheckedPerfectSet being reset by The Thing.
        Assert.Equal("log: 2|0|0|0|1|1|1|1|0|2|", Engine.Lines.Last());
        Engine.Menu("LevelManager", "The Thing");
        // One frame is advanced before the reset and the cloud write are checked.
        Engine.Frame();
        Assert.Equal(0, PlayerPrefs.GetInt("HasCheckedPerfectSet"));
        Assert.Contains("cloud save written: 2|0|0|0|0|1|1|1|0|2|", Engine.Lines);
        Engine.Menu("Rater", "Reset");
        Assert.Equal(0, PlayerPrefs.GetInt("FirstTimeRater"));

        Engine.Menu("Level Selection", "UnlockData");
        // UnlockData opens 37 levels, marks the tutorial done and gives Level1 and Level37 three
        // stars each.
        Assert.Equal((37, 1, 3, 3), (PlayerPrefs.GetInt("Reached"), PlayerPrefs.GetInt("TutorialHasBeenCompleted"), PlayerPrefs.GetInt("Level1"), PlayerPrefs.GetInt("Level37")));
        Engine.Menu("Level Selection", "SetEverythingPerfect");
        Assert.All(Enumerable.Range(1, 39), n => Assert.Equal(1, PlayerPrefs.GetInt("Perfect" + n)));
        Engine.Menu("Level Selection", "DeleteData");
        // DeleteData removes every key, so the set items below start from an empty store.
        Assert.Empty(PlayerPrefs.All);
        var sets = new[] { "FirstSet", "SecondSet", "ThirdSet", "FourthSet", "FifthSet" };
        // Each set item adds 8 keys. Set index 2, for example, brings the total to 24 and sets
        // Perfect17 through Perfect24.
        for (int set = 0; set < 5; set++)
        {
            Engine.Menu("Level Selection", sets[set]);
            Assert.Equal(8 * (set + 1), PlayerPrefs.All.Count);
            Assert.Equal(1, PlayerPrefs.GetInt("Perfect" + (8 * set + 1)));
            Assert.Equal(1, PlayerPrefs.GetInt("Perfect" + (8 * set + 8)));
        }

        Play.Boot(("Reached", 1));
        Play.OpenLevel(2);
        var icon = (RectTransform)GameObject.Find("Click Icon 1").transform;
        Engine.Wait(1);
        // After a second of play, the icon has moved away from x = 60. Reset puts it back at (60,
        // 0).
        Assert.NotEqual(60, icon.anchoredPosition.x, 1);
        Engine.Menu("Click Icon 1", "Reset");
        Assert.Equal(new Vector2(60, 0), icon.anchoredPosition);
    }

    [Fact]
    public void LevelSelectionOpensLevelsPastReachedShowsStarsOrPerfectAndTheNextSetFromEight()
    {
        Play.Boot(("Reached", 8), ("Level1", 3), ("Level2", 1), ("Level3", 3), ("Perfect3", 1));
        var levels = Selection.Levels;

        // Reached 8 opens nine buttons. The first locked button, levels[9], has its text lowered
        // to -20 at size 30.
        Assert.Equal(9, levels.Count(l => l.LevelButton.interactable));
        Assert.True(levels[8].LevelButton.interactable);
        Assert.Equal((-20f, 30f), (levels[9].TextTransform.anchoredPosition.y, levels[9].LevelText.fontSize));
        Assert.Equal(new[] { 3, 1, 0 }, levels.Take(3).Select(l => l.Stars.Count(s => s.enabled)));
        // Level 3 is perfect, so it shows no stars, uses the perfect sprite and pressed sprite,
        // and draws its number at size 50.
        Assert.Equal(new[] { "LevelPlayed", "LevelPlayed", "LevelPerfect" }, levels.Take(3).Select(l => l.LevelImage.sprite.name));
        Assert.Equal(50f, levels[2].LevelText.fontSize);
        Assert.Same(Selection.SourceImagePerfect, levels[2].LevelButton.spriteState.pressedSprite);
        // Reached 8 opens the next button for set 2 but not the one for set 3.
        Assert.True(Selection.NextButtons[0].NextButton.interactable);
        Assert.False(Selection.NextButtons[1].NextButton.interactable);
        Assert.Equal(new Vector2(0, 300), Selection.Title.anchoredPosition);
        Assert.True(Selection.Monkey.activeSelf);

        Play.Boot(Enumerable.Range(1, 8).Select(n => ("Perfect" + n, 1)).Append(("Reached", 8)).Append(("HasCheckedPerfectSet", 1)).ToArray());
        // When all of set 1 is perfect, the title moves to y = 280 and the ultimate monkey,
        // background and section positions are used.
        Assert.Equal(new Vector2(0, 280), Selection.Title.anchoredPosition);
        Assert.Equal((false, true), (Selection.Monkey.activeSelf, Selection.UltimateMonkey.activeSelf));
        Assert.Same(Selection.UltimateLevelSelection, Selection.LevelSelectionBackground.sprite);
        Assert.Equal(new Vector2(0, 135), Selection.LevelNumbers[0].anchoredPosition);
        Assert.Equal(Selection.PerfectPositionTop, Selection.TopSections[0].anchoredPosition);
        Assert.Equal(Selection.PerfectPositionBottom, Selection.BottomSections[0].anchoredPosition);
    }

    [Fact]
    public void CloudSaveRoundTripsEveryFieldWhenItsReachedEqualsTheLocalOne() => WithCloudFile(() =>
    {
        Play.Boot(("Reached", 2), ("TutorialHasBeenCompleted", 1), ("Completed", 1), ("FirstTimeRater", 1), ("Perfect1", 1), ("Level1", 3), ("Level2", 2));
        Engine.Menu("LevelManager", "The Thing");
        Engine.Frame();
        // The save fields follow the order shown, with Reached first and Level2 last.
        Assert.Equal("cloud save written: 2|1|1|0|0|1|1|3|0|2|", Engine.Lines.Last());
        var saved = PlayerPrefs.All.ToArray();

        // The local Reached matches the cloud's 2, so the save is applied and every key
        // snapshotted above must come back unchanged.
        Play.Boot(("Reached", 2), ("HasCheckedPerfectSet", 1));
        Assert.All(saved, p => Assert.Equal(p.Value, PlayerPrefs.GetInt(p.Key)));
    });

    [Fact]
    public void DeactivateCanvasSetTriggerIgnoresNamesItsControllerLacksAndADisabledAnimator()
    {
        Play.Boot();
        var buttons = MainMenuManager.Instance.MainMenuUIButtonsAnim;
        int mark = Play.Mark;

        // With the animator disabled, both triggers do nothing, and SetTrigger does not enable it
        // again.
        buttons.myAnimator.enabled = false;
        buttons.SetTrigger("Dissapear");
        buttons.SetTrigger("Appear");
        Assert.False(buttons.myAnimator.enabled);
        buttons.myAnimator.enabled = true;
        // "Dissapear" is not a trigger in this controller, so it is ignored. Only Appear logs,
        // once.
        buttons.SetTrigger("Dissapear");
        buttons.SetTrigger("Appear");
        Assert.Equal(new[] { "trigger: Menu Buttons Appear" }, Play.Since(mark));
    }
}
