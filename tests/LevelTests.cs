/*
 * Drives whole levels through the host. Every test boots with chosen saved values, and most then
 * open a level. From there they tap animals, click, hold and release buttons, type keys and wait,
 * checking several things: scene names, agent colours, materials, speeds and positions, saved
 * stars and progress, and the lines the run prints. Play.Mark and Play.Since(mark) cut the printed
 * output from one point on, so once-only and ordering checks see only their own step. The helpers
 * fetch agents and objects by name and tap an agent at its ground position.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    static NavAgent Agent(string name) => Play.Find<NavAgent>(name);

    /// <summary>
    /// Searches Engine.Live rather than GameObject.Find, so it also returns inactive objects, as
    /// the badge check needs.
    /// </summary>
    static GameObject Named(string name) => Engine.Live.First(g => g.name == name);

    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Taps the screen at the agent's x and z. With the camera looking straight down, that screen
    /// point lands on the agent.
    /// </summary>
    static void TapOn(NavAgent agent) => Engine.Tap(agent.transform.position.x, agent.transform.position.z);

    /// <summary>
    /// These are the agent's renderer materials in order. Comparing them with the level manager's
    /// materials shows which colour each part shows.
    /// </summary>
    static Material[] Materials(NavAgent agent) => agent.myRenderers.Select(r => r.material).ToArray();

    [Fact]
    public void LevelButtonFadesLoadsAndResetsTheLevelAndASecondClickIsIgnored()
    {
        Play.Boot(("Reached", 5));
        // Play.Since(mark) later returns only the lines printed after this point.
        int mark = Play.Mark;
        Engine.Click("Play Button");
        Engine.Click("Level 2");
        // This click comes while level 2 is loading. The single fade trigger and the scene 2 check
        // below show that it is ignored.
        Engine.Click("Level 3");
        Assert.Equal("MainMenu", Scene);
        Assert.True(LevelManager.Instance.Loading);
        Engine.Wait(2);

        var lines = Play.Since(mark);
        var lm = LevelManager.Instance;
        Assert.Equal("2", Scene);
        Assert.Single(lines, l => l == "trigger: Screen Fader Fade");
        Assert.Contains("sound: MusicManager LevelSong", lines);
        Assert.Equal((2, 0, "0"), (lm.LevelIndex, lm.NumberOfClicks, lm.ClickText.text));
        Assert.All(new[] { "Start", "Restart", "Options", "Panda Preview" }, n => Assert.NotNull(GameObject.Find(n)));
        // Only previews for level 2's animals exist: Panda Preview is present and Tiger Preview is
        // not.
        Assert.Null(GameObject.Find("Tiger Preview"));
        Assert.Equal("Level 2", Named("Level Number").GetComponent<TextMeshProUGUI>().text);
    }

    [Fact]
    public void TapsSwapAndCountThenDifferentColoursBounceAndSameColoursMatch()
    {
        Play.Boot(("Reached", 5));
        Play.OpenLevel(3);
        var (left, right) = (Agent("Tiger Agent 1"), Agent("Tiger Agent 2"));
        Engine.Click("Start");
        Engine.Wait(0.5f);
        Assert.True(left.enabled && right.enabled);
        // Half a second after Start, each tiger has moved inward past x 3.5 from its side.
        Assert.True(left.transform.position.x > -3.5f && right.transform.position.x < 3.5f);

        Engine.Wait(1);
        // With no tap, the two colours differ, so both tigers turn back and no click is counted.
        Assert.Equal((AnimColor.White, AnimColor.Black), (left.AnimalColor, right.AnimalColor));
        Assert.True(left.Reversing && right.Reversing);
        Assert.Equal(0, LevelManager.Instance.NumberOfClicks);

        TapOn(left);
        Assert.Equal(AnimColor.Black, left.AnimalColor);
        Assert.Equal("1", Play.Find<TextMeshProUGUI>("Click Counter").text);
        Engine.Wait(3.5f);
        // A destroyed object tests false, so these checks show both tigers were removed after they
        // matched.
        Assert.False(left);
        Assert.False(right);
        Assert.True(LevelManager.Instance.Won);
    }

    [Fact]
    public void TapsBeforeStartSwapWithoutCountingTutorialAnimalsIgnoreTapsAndTheCageTakesTheWhiteTiger()
    {
        Play.Boot(("Reached", 7));
        Play.OpenLevel(7);
        var lm = LevelManager.Instance;
        var (left, right) = (Agent("Tiger Agent 1"), Agent("Tiger Agent 2"));
        // A Tutorial tag makes taps do nothing: the right tiger stays Black. The left tiger's tap
        // swaps it to White, and before Start neither tap counts.
        right.tag = "Tutorial";
        TapOn(right);
        TapOn(left);
        Assert.Equal((AnimColor.White, AnimColor.Black), (left.AnimalColor, right.AnimalColor));
        Assert.Equal((0, "0"), (lm.NumberOfClicks, lm.ClickText.text));

        int mark = Play.Mark;
        Engine.Click("Start");
        Engine.Wait(1);
        Assert.False(left.enabled);
        // By 1 s, the white tiger is stopped and held near x -2 by the cage, while the black one
        // keeps moving.
        Assert.InRange(left.transform.position.x, -2.1f, -1.9f);
        Assert.True(right.enabled);
        Assert.Contains("trigger: Cage 1", Play.Since(mark));
    }

    [Fact]
    public void PerfectWinSavesStarsAndPerfectShowsHeartsThenNextLevelLoadsTheNext()
    {
        Play.Boot(("Reached", 1));
        Play.OpenLevel(2);
        int mark = Play.Mark;
        Engine.Click("Start");
        Engine.Wait(8);

        var lines = Play.Since(mark);
        // With no tap, the win has zero clicks. That saves three stars and a perfect mark, and
        // raises Reached from 1 to 2.
        Assert.Equal((3, 1, 2), (PlayerPrefs.GetInt("Level2"), PlayerPrefs.GetInt("Perfect2"), PlayerPrefs.GetInt("Reached")));
        Assert.Contains("achievement: ACHIEVEMENT_ID_PERFECT_MATCH", lines);
        Assert.Contains("trigger: Heart 3 Appear", lines);
        Assert.NotNull(GameObject.Find("Main Menu"));
        Engine.Click("Next Level");
        Engine.Wait(1);
        Assert.Equal("3", Scene);
    }

    [Fact]
    public void PerfectWinWithEveryLevelPerfectUnlocksDivineMatcherAndNextAfterTheLastLoadsTheMenu()
    {
        // Every level from 1 to 40 gets Perfect 1 and Level 3, plus the listed flags, so a perfect
        // win on level 40 completes a fully perfect record.
        var prefs = Enumerable.Range(1, 40).SelectMany(n => new[] { ("Perfect" + n, 1), ("Level" + n, 3) })
            .Concat(new[] { ("Reached", 40), ("Completed", 1), ("HasCheckedCompleted", 1), ("HasCheckedPerfectSet", 1), ("FirstTimeRater", 1) });
        Play.Boot(prefs.ToArray());
        Play.OpenLevel(40);
        int mark = Play.Mark;
        Engine.Click("Start");
        Engine.Wait(8);

        Assert.Contains("achievement: ACHIEVEMENT_ID_DIVINE_MATCHER", Play.Since(mark));
        Assert.NotNull(GameObject.Find("Main Menu"));
        // Next Level is still offered after level 40. Two seconds later the scene is MainMenu, not
        // another level.
        Assert.True(Engine.Click("Next Level"));
        Engine.Wait(2);
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void MismatchesLoseWithDustAndGameOverThenRestartReloadsFresh()
    {
        Play.Boot(("Reached", 5));
        Play.OpenLevel(4);
        var left = Agent("Elephant Agent 1");
        TapOn(left);
        Engine.Click("Start");
        TapOn(Agent("Elephant Agent 2"));
        // Only the tap after Start counts. The earlier tap on the first elephant leaves the count
        // at 0.
        Assert.Equal(1, LevelManager.Instance.NumberOfClicks);
        Engine.Wait(1);

        Assert.True(LevelManager.Instance.Lost);
        Assert.NotNull(GameObject.Find("Battle Dust"));
        Assert.All(LevelManager.Instance.NavAgents, a => Assert.False(a.enabled));
        Engine.Wait(2);
        // Game Over is still hidden 3 s after Start and appears by 4.2 s.
        Assert.Null(GameObject.Find("Game Over"));
        Engine.Wait(1.2f);
        Assert.NotNull(GameObject.Find("Game Over"));
        Assert.NotNull(GameObject.Find("Main Menu"));

        Engine.Click("Restart");
        Engine.Wait(1);
        // Restart builds new agents, so the reference is fetched again. The elephant is back to
        // Black at (-4, 0, 0).
        left = Agent("Elephant Agent 1");
        Assert.Equal("4", Scene);
        Assert.Equal((AnimColor.Black, new Vector3(-4, 0, 0)), (left.AnimalColor, left.transform.position));
        Assert.False(LevelManager.Instance.Lost);
        Assert.Equal((0, "0"), (LevelManager.Instance.NumberOfClicks, LevelManager.Instance.ClickText.text));
        Assert.Null(GameObject.Find("Game Over"));
        Assert.Null(GameObject.Find("Battle Dust"));
        Assert.NotNull(GameObject.Find("Start"));

        // Level 6: with no tap the bounced monkeys meet the rhinos in one colour.
        Play.Boot(("Reached", 7));
        Play.OpenLevel(6);
        var lm = LevelManager.Instance;
        Engine.Click("Start");
        Engine.Wait(3);
        var failed = new[] { Agent("Monkey Agent 1"), Agent("Rhino Agent 3") };
        Assert.True(lm.Lost);
        Assert.Equal(2, lm.FailureAgents.Count);
        Assert.All(failed, a => Assert.Equal(RigidbodyConstraints.FreezePosition, a.GetComponent<Rigidbody>().constraints));
        // The dust sits one unit above the midpoint of the two failure positions. For example,
        // (-1, 0, 0) and (1, 0, 0) would put it at (0, 1, 0).
        Assert.Equal((lm.FailureAgents[0] + lm.FailureAgents[1]) / 2 + Vector3.up, lm.BattleDust.transform.position);

        Engine.Click("Restart");
        Engine.Wait(1);
        // Tapping the first monkey before Start changes its colour, and this time the level is
        // won.
        TapOn(Agent("Monkey Agent 1"));
        Engine.Click("Start");
        Engine.Wait(8);
        Assert.True(lm.Won);
        Engine.Click("Restart");
        Engine.Wait(1);
        // After a restart from a won level, the Next Level button is gone.
        Assert.Null(GameObject.Find("Next Level"));
    }

    [Fact]
    public void HoldingSpeedUpSpeedsAnimalsAndMusicUntilReleased()
    {
        Play.Boot(("Reached", 5));
        Play.OpenLevel(2);
        Engine.Click("Start");
        var agents = LevelManager.Instance.NavAgents.ToList();
        var music = Backgroundmusic.Instance.myAudioSource;

        Engine.Press("Speed Up");
        // Holding the button raises the speed from 2.5 to 6.25, that is 2.5 times 2.5, and the
        // music pitch to 1.25. The third argument is the number of decimal places compared.
        Assert.All(agents, a => Assert.Equal(6.25f, a.Speed, 3));
        Assert.Equal(1.25f, music.pitch);
        // Play.Show's text report carries the same pitch and speed.
        string show = Play.Show();
        Assert.Contains("pitch 1.25", show);
        Assert.Contains("moving speed 6.25", show);
        Engine.Release("Speed Up");
        Assert.All(agents, a => Assert.Equal(2.5f, a.Speed, 3));
        Assert.Equal(1f, music.pitch);
    }

    [Fact]
    public void HoldingAPreviewButtonShowsThatPathAndFadesTheRestUnlessTheButtonsAreNotInteractable()
    {
        Play.Boot(("Reached", 5));
        Play.OpenLevel(5);
        var lm = LevelManager.Instance;
        var (panda, tiger) = (Agent("Panda Agent 1"), Agent("Tiger Agent 3"));
        var picture = Play.Find<SpriteRenderer>("Picture 1");

        Engine.Press("Panda Preview");
        Assert.True(panda.AgentLine.IsPathActive());
        Assert.False(tiger.AgentLine.IsPathActive());
        // The previewed panda keeps its materials. The tiger's turn to the faded form of each:
        // White becomes FadedWhite and Black becomes FadedBlack.
        Assert.Equal(new[] { lm.Black, lm.White }, Materials(panda));
        Assert.Equal(new[] { lm.FadedWhite, lm.FadedBlack }, Materials(tiger));
        Assert.Equal(lm.TargetColorForPathPreview, picture.color);
        string show = Play.Show();
        Assert.Contains("Panda Agent 1 Panda Black (-4, 0, 0) stopped speed 2.5 Black/White path", show);
        // Line endings are normalised, so the newline right after the materials shows the tiger's
        // line has no path mark.
        Assert.Contains("Tiger Agent 3 Tiger White (-4, 0, 3) stopped speed 2.5 FadedWhite/FadedBlack\n", show.ReplaceLineEndings("\n"));

        Engine.Release("Panda Preview");
        Assert.False(panda.AgentLine.IsPathActive());
        Assert.Equal(new[] { lm.White, lm.Black }, Materials(tiger));
        Assert.Equal(lm.DefaultColorForPictures, picture.color);

        Engine.Click("Start");
        Engine.Wait(0.5f);
        Engine.Press("Panda Preview");
        // After Start, the preview buttons no longer respond: no path is shown and no materials
        // fade.
        Assert.False(panda.AgentLine.IsPathActive());
        Assert.Equal(new[] { lm.White, lm.Black }, Materials(tiger));
        Engine.Release("Panda Preview");
        Assert.Null(GameObject.Find("Start"));
    }

    [Fact]
    public void OptionsPausesRulesOpenAndCloseResumeAndFocusLossPauseAndMainMenuShowsProgress()
    {
        Play.Boot(("Reached", 5));
        Play.OpenLevel(3);
        var lm = LevelManager.Instance;
        var tiger = Agent("Tiger Agent 1");
        Engine.Click("Start");

        Engine.Click("Options");
        Assert.True(lm.Paused);
        Assert.False(tiger.enabled);
        Assert.NotNull(GameObject.Find("Settings Menu"));
        Engine.Click("Level Rules");
        Assert.NotNull(GameObject.Find("Rules Menu"));
        Assert.Null(GameObject.Find("Settings Menu"));
        Engine.Click("Rules Back");
        Assert.NotNull(GameObject.Find("Settings Menu"));
        Assert.Null(GameObject.Find("Rules Menu"));

        Engine.Click("Resume");
        // Resume does not unpause at once. The tiger stays disabled until some moment within 0.3
        // s.
        Assert.False(tiger.enabled);
        Engine.Wait(0.3f);
        Assert.False(lm.Paused);
        Assert.True(tiger.enabled);
        Assert.Null(GameObject.Find("Settings Menu"));

        Engine.Focus(false);
        Assert.True(lm.Paused);
        Assert.False(tiger.enabled);
        Assert.NotNull(GameObject.Find("Settings Menu"));
        // A focus gain followed by another loss still leaves the game paused and the tiger
        // stopped.
        Engine.Focus(true);
        Engine.Focus(false);
        Assert.True(lm.Paused);
        Assert.False(tiger.enabled);

        // Stands for level 2 having been won earlier in this session.
        PlayerPrefs.SetInt("Level2", 1);
        Engine.Click("Level Main Menu");
        Engine.Wait(2);
        Assert.Equal("MainMenu", Scene);
        Assert.Null(GameObject.Find("Settings Menu"));
        Engine.Click("Play Button");
        // Level2 holds 1, so the first star image is on and the second is off.
        Assert.True(Play.Find<Image>("Level 2 Star 1").enabled);
        Assert.False(Play.Find<Image>("Level 2 Star 2").enabled);
    }

    [Fact]
    public void TypingLeiBlinksHeartedAnimalsSpeedsUpStartsAndWins()
    {
        Play.Boot(("Reached", 5));
        Play.OpenLevel(3);
        var lm = LevelManager.Instance;
        var (left, right) = (Agent("Tiger Agent 1"), Agent("Tiger Agent 2"));
        // Typing l, e and i puts a Heart sprite on the left tiger only. The checks trace it
        // blinking White, Black and White at 0.25, 0.75 and 1.25 s, then the game starting by 1.75
        // s at the raised speed 6.25, and a win by 3.25 s.
        Engine.Key("l");
        Engine.Key("e");
        Engine.Key("i");

        bool Hearted(NavAgent a) => a.GetComponentsInChildren<SpriteRenderer>().Any(s => s.sprite && s.sprite.name == "Heart");
        Assert.True(Hearted(left));
        Assert.False(Hearted(right));
        Engine.Wait(0.25f);
        Assert.Equal(AnimColor.White, left.AnimalColor);
        Engine.Wait(0.5f);
        Assert.Equal(AnimColor.Black, left.AnimalColor);
        Engine.Wait(0.5f);
        Assert.Equal(AnimColor.White, left.AnimalColor);
        Assert.True(lm.GameHasNotStarted);
        Engine.Wait(0.5f);
        Assert.False(lm.GameHasNotStarted);
        Assert.True(left.enabled);
        Assert.Equal(6.25f, left.Speed, 3);

        Engine.Wait(1.5f);
        Assert.True(lm.Won);
    }

    [Fact]
    public void ScenePiecesBadgeNavPointsSwatchTreeWatcherIconsParticlesAndStarSound()
    {
        Play.Boot(("Reached", 5));
        Assert.False(Named("Play Games Badge").activeSelf);
        Play.OpenLevel(3);
        var left = Agent("Tiger Agent 1");
        var points = Engine.Live.Where(g => g.name == "Tiger Agent 1 NavPoint" && g.GetComponent<NavPoint>()).Select(g => g.transform.position);
        // Tiger Agent 1's nav points lie at x -4 and x 4 on the line z 0.
        Assert.Equal(new[] { new Vector3(-4, 0, 0), new Vector3(4, 0, 0) }, points);

        var swatch = Play.Find<Image>("Colour Swatch");
        Engine.Click("Colour Swatch");
        Assert.Equal(Color.black, swatch.color);
        Engine.Click("Colour Swatch");
        Assert.Equal(Color.white, swatch.color);

        int mark = Play.Mark;
        // Screen point (0, -4) is world point (0, 0, -4) under the top-down camera, where the tap
        // reaches Tree 1.
        Engine.Tap(0, -4);
        Assert.Contains("trigger: Tree 1", Play.Since(mark));

        Engine.Click("Start");
        TapOn(left);
        Engine.Wait(1);
        var watcher = GameObject.Find("Watcher").transform;
        // A dot product above 0.999 with the unit direction to the tiger means the watcher faces
        // it within about 2.6 degrees.
        Assert.True(Vector3.Dot(watcher.forward, (left.transform.position - watcher.position).normalized) > 0.999f);
        // It turns at most Speed degrees a second.
        var side = new Vector3(1, 0, 0);
        watcher.rotation = Quaternion.LookRotation(side);
        Engine.Frame();
        // After one frame, forward is still within about 8 degrees of the side direction (the
        // arccosine of 0.99).
        Assert.True(Vector3.Dot(watcher.forward, side) > 0.99f);
        var icon = Play.Find<RectTransform>("Click Icon 1");
        // The icon circles at radius 60, checked to two decimals. A y above 1 shows it has left
        // the start point (60, 0) that ResetPosition restores.
        Assert.Equal(60, ((Vector3)icon.anchoredPosition).magnitude, 2);
        Assert.True(icon.anchoredPosition.y > 1);
        icon.GetComponent<RotateAroundTextNumber>().ResetPosition();
        Assert.Equal(new Vector2(60, 0), icon.anchoredPosition);

        Engine.Wait(1);
        // Two Success Particles objects, each with a Destory component, exist 2 s after Start and
        // are gone by 3 s.
        Assert.Equal(2, Engine.Live.Count(g => g.name == "Success Particles" && g.GetComponent<Destory>()));
        Engine.Wait(1);
        Assert.DoesNotContain(Engine.Live, g => g.name == "Success Particles");
        Engine.Wait(2.5f);
        var lines = Play.Since(mark);
        // The Pop sound must be printed after the Star 1 Appear trigger, not before it.
        Assert.Contains("sound: Star 1 Pop", lines.SkipWhile(l => l != "trigger: Star 1 Appear"));
        Assert.True(GameObject.Find("Star 1").GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void NavAgentIndexWrapsBothWaysAndApplyEffectTogglesColourAndMaterials()
    {
        Play.Boot(("Reached", 5));
        Play.OpenLevel(2);
        var lm = LevelManager.Instance;
        var panda = Agent("Panda Agent 1");
        var points = panda.AIDestinations.destinations;

        // Stepping forward from the last index wraps to 0. With Reversing set, stepping back from
        // 0 wraps to the last index.
        panda.NavIndex = points.Length - 1;
        panda.SetIndex();
        Assert.Equal((0, points[0].pos), (panda.NavIndex, panda.newTravelPosition));
        panda.Reversing = true;
        panda.SetIndex();
        Assert.Equal((points.Length - 1, points[^1].pos), (panda.NavIndex, panda.newTravelPosition));

        // The panda starts Black. Each ApplyEffect flips both its colour and the order of its two
        // materials.
        panda.ApplyEffect();
        Assert.Equal(AnimColor.White, panda.AnimalColor);
        Assert.Equal(new[] { lm.White, lm.Black }, Materials(panda));
        panda.ApplyEffect();
        Assert.Equal(AnimColor.Black, panda.AnimalColor);
        Assert.Equal(new[] { lm.Black, lm.White }, Materials(panda));

        // An array left unassigned in the inspector is empty: Awake collects the child renderers.
        var unassigned = new GameObject("Unassigned Agent");
        // The object is built inactive so that Awake runs at SetActive(true), once the children
        // exist.
        unassigned.SetActive(false);
        unassigned.AddComponent<NavAgent>().myRenderers = new MeshRenderer[0];
        foreach (var part in new[] { "Body", "Colour", "Icon" })
        {
            // myRenderers holds MeshRenderers, so only Body and Colour can be collected, giving
            // the two materials Black and White.
            new GameObject(part, part == "Icon" ? typeof(SpriteRenderer) : typeof(MeshRenderer)).transform.SetParent(unassigned.transform);
        }
        unassigned.SetActive(true);
        Assert.Equal(new[] { lm.Black, lm.White }, Materials(unassigned.GetComponent<NavAgent>()));
    }

    [Fact]
    public void CollisionsBounceDifferentColoursAndMatchSameTypes()
    {
        Play.Boot(("Reached", 5));
        Play.OpenLevel(5);
        var (panda1, panda2) = (Agent("Panda Agent 1"), Agent("Panda Agent 2"));
        var (tiger3, tiger4) = (Agent("Tiger Agent 3"), Agent("Tiger Agent 4"));
        TapOn(tiger4);
        Engine.Click("Start");
        Engine.Wait(1.5f);
        // The tigers' colours differ, so they bounce: both reverse and head for x -4 and x 4 on z
        // 3. The same-type pandas have both colliders off and are gone 0.5 s later.
        Assert.Equal((AnimColor.Black, AnimColor.White), (tiger3.AnimalColor, tiger4.AnimalColor));
        Assert.True(tiger3.Reversing && tiger4.Reversing && tiger3.enabled && tiger4.enabled);
        Assert.Equal((new Vector3(-4, 0, 3), new Vector3(4, 0, 3)), (tiger3.newTravelPosition, tiger4.newTravelPosition));
        Assert.False(panda1.AgentCollider.enabled || panda2.AgentCollider.enabled);
        Engine.Wait(0.5f);
        Assert.False(panda1);
        Assert.False(panda2);
        Assert.False(LevelManager.Instance.Lost);
    }

    [Fact]
    public void StarThresholdsGiveThreeTwoAndOneStarsForOneTwoAndThreeClicksAndNoneForFour()
    {
        Play.Boot(("Reached", 5));
        Play.OpenLevel(3);
        var lm = LevelManager.Instance;
        // Each round resets Level3 to 0 so the new value shows. One to four clicks give 3, 2, 1
        // and 0 stars, both saved and counted as Star Appear triggers.
        for (int clicks = 1; clicks <= 4; clicks++)
        {
            PlayerPrefs.SetInt("Level3", 0);
            lm.SetNumberOfClicks(clicks);
            int mark = Play.Mark;
            lm.StartCoroutine(lm.PlayerHasWon());
            // Waiting 5.5 s lets the win sequence print all its star triggers before they are
            // counted.
            Engine.Wait(5.5f);
            int stars = Play.Since(mark).Count(l => l.StartsWith("trigger: Star ") && l.EndsWith(" Appear"));
            Assert.Equal((4 - clicks, 4 - clicks), (PlayerPrefs.GetInt("Level3"), stars));
        }
    }

    [Fact]
    public void SetStarValueOnlyRaisesAndSaveLevelProgressRaisesReachedAndMarksTheLastLevelCompleted()
    {
        Play.Boot(("Reached", 5), ("Level3", 2));
        Play.OpenLevel(3);
        var lm = LevelManager.Instance;
        // Level3 holds 2. Setting 1 leaves it at 2, and setting 3 raises it.
        lm.SetStarValue(1);
        Assert.Equal(2, PlayerPrefs.GetInt("Level3"));
        lm.SetStarValue(3);
        Assert.Equal(3, PlayerPrefs.GetInt("Level3"));

        // Level 3 is below Reached 5, so Reached stays at 5. At 39 it rises to 39 with Completed
        // still 0, and only level 40 sets Completed and HasCompletedGame.
        lm.SaveLevelProgress();
        Assert.Equal(5, PlayerPrefs.GetInt("Reached"));
        lm.LevelIndex = 39;
        lm.SaveLevelProgress();
        Assert.Equal((39, 0), (PlayerPrefs.GetInt("Reached"), PlayerPrefs.GetInt("Completed")));
        lm.LevelIndex = 40;
        lm.SaveLevelProgress();
        Assert.Equal((40, 1), (PlayerPrefs.GetInt("Reached"), PlayerPrefs.GetInt("Completed")));
        Assert.True(lm.HasCompletedGame);
    }

    [Fact]
    public void CheckAllSetsNamesThePerfectedSecondSet()
    {
        // Range(9, 8) marks levels 9 to 16 perfect, which the level manager reports as set number
        // 1, the second set.
        Play.Boot(Enumerable.Range(9, 8).Select(n => ("Perfect" + n, 1)).ToArray());
        var lm = LevelManager.Instance;
        Assert.True(lm.HasPerfectSet);
        Assert.Equal(1, lm.SetNumber);
        // Clearing one level of that set, level 12, makes CheckAllSets report no perfect set.
        PlayerPrefs.SetInt("Perfect12", 0);
        Assert.False(lm.CheckAllSets());
    }
}
