/*
 * Drives the game through the Engine and Play helpers to check the tutorial flow end to end: the
 * level-one steps and their order, the success and failure branches of the bounce step, the replay
 * question, the perfect-set and completed-game messages, and the rating prompt. Each test boots a
 * fresh game, sometimes seeding PlayerPrefs values first, then moves on by tapping the ground or
 * named objects and waiting fixed numbers of seconds. Progress is read from TutorialManager's
 * current step and target sentence, and from the log lines Play records after a Mark. The waits
 * are matched to the game's own delays, so changing those delays can shift which step a check
 * lands on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TutorialTests
{
    static TutorialManager TM => TutorialManager.Instance;
    /// <summary>
    /// Cur can be null, so callers test it with Unity's bool conversion before reading its type.
    /// </summary>
    static Tutorial Cur => TM.GetCurrenTutorial();
    /// <summary>
    /// GameObject.Find returns only active objects, so Shown is false both for hidden objects and
    /// for missing ones.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>
    /// Taps the fixed ground point that every test uses to advance a sentence or step, then lets
    /// the given seconds pass.
    /// </summary>
    static void Ground(float wait)
    {
        Engine.Tap(0, -10);
        Engine.Wait(wait);
    }

    static void TapAnimal(string name, float offset = 0)
    {
        // The position is read once, at call time; x and z become the tap coordinates and the
        // offset moves only x, to tap just beside an animal.
        var p = GameObject.Find(name).transform.position;
        Engine.Tap(p.x + offset, p.z);
    }

    /// <summary>Plays level one from a fresh start into the speed-up step of the second section,
    /// noting each step met and checking the sentence shown belongs to it.</summary>
    static List<string> PlayFirstSection()
    {
        var seen = new List<string>();
        Play.Boot();
        Play.OpenLevel(1);
        Engine.Wait(1);
        Assert.True(Shown("Monkey Teacher") && Shown("Dialogue Box"));
        // Records a step name only when it differs from the last one recorded, so a step seen over
        // several calls appears once; "none" stands for no current step.
        void Note(float wait)
        {
            Engine.Wait(wait);
            string name = Cur ? Cur.GetType().Name : "none";
            if (seen.LastOrDefault() != name)
            {
                seen.Add(name);
            }
            // While a sentence is still being typed, the dialogue text does not yet equal the
            // target, so the checks wait for a finished sentence.
            if (Cur && !TM.TypingSentence)
            {
                Assert.Contains(TM.TargetSentence, Cur.Explanations);
                Assert.Equal(TM.TargetSentence, TM.DialogueText.text);
            }
        }
        // Called before any tap so that the opening step is recorded.
        Note(0);
        Engine.Tap(0, -10);
        Note(2);
        Assert.True(Shown("Rules Menu"));
        Engine.Tap(0, -10);
        Note(2);
        // Tapping the panda answers the tap-on-agent step.
        TapAnimal("Panda Agent T1");
        Note(2);
        Engine.Click("Start");
        Note(3);
        // Six ground taps with these waits; the final 5-second wait is meant to leave the game at
        // the speed-up step, which the callers depend on.
        foreach (float wait in new[] { 2f, 2, 2, 1, 2, 5 })
        {
            Engine.Tap(0, -10);
            Note(wait);
        }
        return seen;
    }

    [Fact]
    public void LevelOneTutorialRunsItsStepsInOrderAndFreesTheLevelButtons()
    {
        var seen = PlayFirstSection();
        // Since(mark) returns only the log lines written after this point, so the achievement
        // check ignores anything from earlier.
        int mark = Play.Mark;
        // Holding speed-up without tapping any animal leads to the success branch, which the next
        // check confirms by the success explanations being the active list.
        Engine.Press("Speed Up");
        Engine.Wait(2);
        Engine.Release("Speed Up");
        Engine.Wait(2);
        var bounce = Assert.IsType<BounceOffTutorial>(Cur);
        Assert.Same(bounce.SuccessExplanations, bounce.Explanations);
        seen.Add(Cur.GetType().Name);
        Ground(2);
        seen.Add(Cur.GetType().Name);
        Ground(2);
        // After the last step Cur is null, which the ternary records as "none".
        seen.Add(Cur ? Cur.GetType().Name : "none");

        Assert.Equal(new[] { "TapOnAgentTutorial", "GameHasStarted", "ScoreTutorial", "CongratTutoFirstPart", "SpeedUpTutorial",
            "BounceOffTutorial", "CompletedTutorial", "none" }, seen);
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialHasBeenCompleted"));
        Assert.Contains("achievement: ACHIEVEMENT_ID_TUTORIAL", Play.Since(mark));
        var lm = LevelManager.Instance;
        Assert.True(lm.StartButton.interactable && lm.Restart.interactable && lm.Options.interactable);
        Assert.False(Shown("Monkey Teacher") || Shown("Dialogue Box"));

        // A restart after completion must leave the manager disabled and the game waiting for
        // Start.
        Assert.True(Engine.Click("Restart"));
        Engine.Wait(2);
        Assert.True(lm.GameHasNotStarted && !TM.enabled && !Shown("Dialogue Box"));
        Engine.Click("Start");
        Assert.False(lm.GameHasNotStarted);
    }

    [Fact]
    public void BounceFailureAsksToTapThePandaIgnoringTheOtherThenMatches()
    {
        PlayFirstSection();
        Engine.Press("Speed Up");
        // Tapping the panda while speed-up is held leads to the failure branch instead.
        TapAnimal("Panda Agent T1");
        Engine.Wait(0.5f);
        Engine.Release("Speed Up");
        Engine.Wait(2);
        var bounce = Assert.IsType<BounceOffTutorial>(Cur);
        Assert.Same(bounce.FailureExplanations, bounce.Explanations);
        Assert.Equal(bounce.Explanations[0], TM.TargetSentence);
        Ground(2);
        Assert.Equal(bounce.Explanations[1], TM.TargetSentence);

        var t1 = GameObject.Find("Panda Agent T1").GetComponent<NavAgent>();
        var t2 = GameObject.Find("Panda Agent T2").GetComponent<NavAgent>();
        // Tapping just beside the second panda must leave its SetAffected unchanged and keep it
        // different from the first panda's value, so only the named panda counts.
        bool before = t2.SetAffected;
        TapAnimal("Panda Agent T2", 0.35f);
        Engine.Frame();
        Assert.Equal("Tutorial", t2.tag);
        Assert.Equal(before, t2.SetAffected);
        Assert.NotEqual(t1.SetAffected, t2.SetAffected);

        // Tapping just beside the first panda and waiting 5 seconds completes the match, which
        // moves the dialogue to the sentence at index 3.
        TapAnimal("Panda Agent T1", -0.35f);
        Engine.Wait(5);
        Assert.Equal(bounce.Explanations[3], TM.TargetSentence);
        Ground(2);
        Assert.IsType<CompletedTutorial>(Cur);
        Assert.True(LevelManager.Instance.Won);
    }

    [Fact]
    public void LaterLevelOneClickAsksWhetherToReplayTheTutorial()
    {
        // Each pass boots again with the tutorial marked completed, so opening level 1 asks the
        // question; "Yes" re-enables the manager at the tap-on-agent step, and "No" leaves it
        // disabled with no dialogue.
        foreach (var (answer, replays) in new[] { ("Yes", true), ("No", false) })
        {
            Play.Boot(("TutorialHasBeenCompleted", 1));
            Engine.Click("Play Button");
            Engine.Click("Level 1");
            Assert.True(Shown("Tutorial Question"));
            Engine.Click(answer);
            Engine.Wait(3);

            Assert.Equal(1, LevelManager.Instance.LevelIndex);
            Assert.Equal(replays, TM.enabled);
            Assert.Equal(replays, Cur is TapOnAgentTutorial);
            Assert.Equal(replays, Shown("Dialogue Box"));
        }
    }

    [Fact]
    public void PerfectSetCongratulatesThenRevealsTheSetInTheMenu()
    {
        // Seeds two values per level for levels 1 to 7; for i = 1 this gives ("Perfect1", 1) and
        // ("Level1", 3). Together with Reached 7, winning level 8 is expected to bring up the
        // perfect-set message.
        Play.Boot(Enumerable.Range(1, 7).SelectMany(i => new[] { ("Perfect" + i, 1), ("Level" + i, 3) })
            .Concat(new[] { ("Reached", 7), ("TutorialHasBeenCompleted", 1) }).ToArray());
        Play.OpenLevel(8);
        Engine.Click("Start");
        Engine.Wait(8);
        var lm = LevelManager.Instance;
        Assert.Same(lm.ObtainPerfectSet, Cur);
        Assert.Equal(Cur.Explanations[0], TM.TargetSentence);
        Assert.True(Shown("Monkey Teacher") && Shown("Dialogue Box"));
        Ground(2);
        Assert.Equal(Cur.Explanations[1], TM.TargetSentence);
        // Two more taps leave the level; the 4-second wait covers the main-menu scene load.
        Ground(1);
        Ground(4);

        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Same(lm.MainMenuShow, Cur);
        Assert.Equal(Cur.Explanations[0], TM.TargetSentence);
        int mark = Play.Mark;
        Ground(2);
        var lines = Play.Since(mark);
        int transition = lines.IndexOf("trigger: Main Menu LvlTransition");
        // The upper bound is the achievement index minus one, so the check needs both lines and
        // needs the transition first; a missing achievement gives -1 and a bound of -2, which
        // fails.
        Assert.InRange(transition, 0, lines.IndexOf("achievement: ACHIEVEMENT_ID_OCTO_MATCH") - 1);
        var selection = MainMenuManager.Instance.LvlSelectionM;
        Assert.True(selection.SetOnePerfect && selection.UltimateMonkey.activeInHierarchy && Shown("Set 1"));
        // The flag stays 0 while the reveal is shown and becomes 1 only on the last tap.
        Assert.Equal(0, PlayerPrefs.GetInt("HasCheckedPerfectSet"));
        Ground(1);
        Assert.Equal(1, PlayerPrefs.GetInt("HasCheckedPerfectSet"));
        Assert.Null(Cur);
        Assert.True(Shown("Level Selection") && Shown("Level 1"));
    }

    [Fact]
    public void WinningTheLastLevelShowsTheCompletedGameInTheMenu()
    {
        // FirstTimeRater 1 keeps the rating prompt from showing after the final win.
        Play.Boot(("Reached", 39), ("TutorialHasBeenCompleted", 1), ("FirstTimeRater", 1));
        Engine.Click("Play Button");
        // Each set's Next button pages the selection forward; four clicks are needed to reach
        // level 40.
        for (int set = 1; set <= 4; set++)
        {
            Engine.Click($"Set {set} Next");
        }
        Engine.Click("Level 40");
        Engine.Wait(2);
        Assert.Equal(40, LevelManager.Instance.LevelIndex);
        Engine.Click("Start");
        Engine.Wait(8);
        Assert.Equal(1, PlayerPrefs.GetInt("Completed"));
        var done = Assert.IsType<CompletedGame>(Cur);
        Assert.Equal(done.Explanations[0], TM.TargetSentence);

        Ground(3);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(Shown("Completed Images") && Shown("Fireworks") && Shown("Monkey Teacher"));
        Assert.Equal(done.Explanations[1], TM.TargetSentence);
        Assert.Equal(0, PlayerPrefs.GetInt("HasCheckedCompleted"));
        Ground(1);
        Assert.Equal(1, PlayerPrefs.GetInt("HasCheckedCompleted"));
        Assert.False(Shown("Fireworks"));
    }

    [Fact]
    public void RatePromptOnceFromLevelEightThenTheEndButtons()
    {
        // Level 8 is won with no tap (hearts), level 9 with one tap (stars): each way asks for the rating.
        foreach (var (level, choice) in new[] { (8, "Rate"), (9, "No Thanks") })
        {
            // Level 9 needs one tiger tap to be won; level 8 needs none.
            void Win()
            {
                Engine.Click("Start");
                if (level == 9)
                {
                    TapAnimal("Tiger Agent 1");
                }
                Engine.Wait(8);
            }
            Play.Boot(("Reached", level), ("TutorialHasBeenCompleted", 1));
            Play.OpenLevel(level);
            int mark = Play.Mark;
            Win();
            Assert.Contains("trigger: Rater Panel RaterGoDown", Play.Since(mark));
            Assert.True(Shown("Rater Panel"));
            Assert.False(Shown("Next Level") || Shown("Main Menu"));

            // A new mark keeps the earlier trigger line out of the log check.
            mark = Play.Mark;
            Engine.Click(choice);
            Engine.Wait(0.5f);
            // Only "Rate" opens the store page, but both choices set FirstTimeRater to 1.
            Assert.Equal(choice == "Rate", Play.Since(mark).Contains("url: http://play.google.com/store/apps/details?id=com.PriteNor.MatchMakerTheVideoGame"));
            Assert.Equal(1, PlayerPrefs.GetInt("FirstTimeRater"));
            Assert.False(Shown("Rater Panel"));
            Assert.True(Shown("Next Level") && Shown("Main Menu"));

            Engine.Click("Restart");
            Engine.Wait(2);
            mark = Play.Mark;
            Win();
            // After a restart, the second win must skip the prompt and show the end buttons
            // straight away.
            Assert.DoesNotContain("trigger: Rater Panel RaterGoDown", Play.Since(mark));
            Assert.True(Shown("Next Level"));
        }

        // Offline, the prompt waits for a later win.
        Play.With("NETWORK_OFFLINE", "1", () =>
        {
            // NETWORK_OFFLINE is set only inside this lambda; with FirstTimeRater left at 0, a
            // later win can still ask.
            Play.Boot(("Reached", 8), ("TutorialHasBeenCompleted", 1));
            Play.OpenLevel(8);
            Engine.Click("Start");
            Engine.Wait(8);
            Assert.False(Shown("Rater Panel"));
            Assert.Equal(0, PlayerPrefs.GetInt("FirstTimeRater"));
        });
    }

    [Fact]
    public void TutorialManager_OrdersStepsDelaysCompletionAndResumesTheSecondSectionRunning()
    {
        Play.Boot();
        // Reversing the level's array before opening the level checks that the manager sorts the
        // steps by Order, 0 to 6, rather than keeping the array order.
        Array.Reverse(LevelManager.Instance.TutorialsLevelOne);
        Play.OpenLevel(1);
        Assert.Equal(Enumerable.Range(0, 7), TM.Tutorials.Select(t => t.Order));
        var tap = Assert.IsType<TapOnAgentTutorial>(Cur);

        // Completion is marked at once, but the next step appears only after the delay: the step
        // is unchanged at 0.4 seconds and is GameHasStarted at 0.6 seconds.
        TM.StartCoroutine(TM.CompleteTutorialAndDelayNext(0.5f));
        Engine.Frame();
        Assert.True(tap.IsCompleted);
        Engine.Wait(0.4f);
        Assert.Same(tap, Cur);
        Engine.Wait(0.2f);
        Assert.IsType<GameHasStarted>(Cur);

        // A step chosen during the wait is kept.
        TM.StartCoroutine(TM.CompleteTutorialAndDelayNext(0.5f));
        // Choosing step 3 during the wait overrides the step that would have come next.
        TM.SetNextTutorial(3);
        Engine.Wait(0.6f);
        Assert.IsType<CongratTutoFirstPart>(Cur);

        // The section change is delayed: CompletedFirstPart is still false at 0.1 seconds and is
        // true after the long wait, with ScoreTutorial current, the game running and the first
        // panda as the manager's animal.
        TM.SetNextTutorial(1);
        TM.StartNextSection(0.2f);
        Engine.Wait(0.1f);
        Assert.False(TM.CompletedFirstPart);
        Engine.Wait(3);
        Assert.True(TM.CompletedFirstPart);
        Assert.IsType<ScoreTutorial>(Cur);
        Assert.False(LevelManager.Instance.GameHasNotStarted);
        Assert.True(TM.Animal && TM.Animal.name == "Panda Agent T1");
    }

    [Fact]
    public void Rater_CanShowOnlyWhileFirstTimeRaterIsZeroAndResetClearsIt()
    {
        Play.Boot();
        var rater = LevelManager.Instance.GameRater;
        // A fresh boot leaves FirstTimeRater at 0; both 1 and 2 block the prompt, so any tested
        // nonzero value disables it.
        Assert.True(rater.CanShowRateIt());
        foreach (int value in new[] { 1, 2 })
        {
            PlayerPrefs.SetInt("FirstTimeRater", value);
            Assert.False(rater.CanShowRateIt());
        }
        // The editor menu item resets the value to 0, which allows the prompt again.
        Assert.True(Engine.Menu("Rater", "Reset"));
        Assert.Equal(0, PlayerPrefs.GetInt("FirstTimeRater"));
        Assert.True(rater.CanShowRateIt());
    }
}
