/*
 * Checks that the chosen language reaches the text on screen. A language button or the system
 * culture picks the translation file, and a key missing from that file shows a not-found text.
 * Chinese also switches the font and font material on menu, rules, tutorial and level texts. The
 * choice comes back on a later boot from the saved Language values alone. Each test boots the game
 * afresh through Play.Boot and then drives it with clicks, frames and waits.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LanguageTests
{
    [Fact]
    public void SpanishButtonLoadsTheSpanishFileAndAMissingKeyShowsNotFound()
    {
        Play.Boot();
        Engine.Click("Spanish");

        Assert.Equal("Jugar", Play.Find<TextMeshProUGUI>("Play Label").text);
        // A label is built at run time with a key the Spanish file lacks. After one frame its text
        // is the not-found message.
        var missing = new GameObject("Missing Label", typeof(RectTransform), typeof(TextMeshProUGUI), typeof(LocalizedTMeshPro));
        var label = missing.GetComponent<LocalizedTMeshPro>();
        (label.key, label.Text) = ("NoSuchKey", missing.GetComponent<TextMeshProUGUI>());
        Engine.Frame();
        Assert.Equal("Localized Text Not Found", label.Text.text);
        Assert.Equal(1, PlayerPrefs.GetInt("LanguageSet"));

        // A file name with no matching file leaves an error as the last printed line.
        LanguageButtonsManager.Instance.LoadLanguage("localizedText_xx.json");
        Assert.Equal("error: Cannot find File!", Engine.Lines.Last());
    }

    [Fact]
    public void ChineseReachesEveryTextKindWithItsFontAndIsKeptForTheNextStart()
    {
        Play.Boot(("Reached", 1));
        Engine.Click("Rules Button");
        Engine.Click("Rules Close");
        Engine.Click("Chinese");

        var fonts = LocalizationManager.Instance.GameFonts;
        var play = Play.Find<TextMeshProUGUI>("Play Label");
        Assert.Equal(("开始游戏", fonts.CHINESE), (play.text, play.font));
        Assert.True(GameObject.Find("Chinese Selected"));
        Assert.Equal("你好！我是你的老师。让我来教你怎么玩。", LevelManager.Instance.TutorialsLevelOne[0].Explanations[0]);
        Engine.Click("Rules Button");
        var rules = Play.Find<TextMeshProUGUI>("Menu Rules Text");
        Assert.Equal(("点击动物即可切换它的颜色。", fonts.CHINESE, LocalizationManager.Instance.RMaterials.Chinese), (rules.text, rules.font, rules.fontMaterial));
        Assert.Equal(new Vector2(0, -240), ((RectTransform)GameObject.Find("Rules Play").transform).anchoredPosition);
        Engine.Click("Rules Play");
        Play.OpenLevel(2);
        var number = Engine.Live.First(g => g.name == "Level Number").GetComponent<TextMeshProUGUI>();
        Assert.Equal(("关卡 2", fonts.CHINESE), (number.text, number.font));

        // The reboot keeps only the saved values whose keys contain Language, so the Chinese label
        // must come from the stored choice and not from Reached.
        Play.Boot(PlayerPrefs.All.Where(p => p.Key.Contains("Language")).Select(p => (p.Key, p.Value)).ToArray());
        Assert.Equal("开始游戏", Play.Find<TextMeshProUGUI>("Play Label").text);
    }

    [Fact]
    public void FirstStartShowsTheSystemLanguage()
    {
        Play.Boot("es-ES");

        Assert.Equal("Jugar", Play.Find<TextMeshProUGUI>("Play Label").text);
        Assert.True(GameObject.Find("Spanish Selected"));
        // Typed numbers and clip lengths read the same on a Spanish system.
        Engine.Click("Play Button");
        Engine.Click("Level 1");
        // At 0.25 s after the level click the scene is still MainMenu. By 2 s in total, scene 1
        // has loaded.
        Program.Run("wait 0.25");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Program.Run("wait 1.75");
        Assert.Equal("1", SceneManager.GetActiveScene().name);

        // Booting under the zh-CN culture gives the Simplified Chinese label.
        Play.Boot("zh-CN");
        Assert.Equal("开始游戏", Play.Find<TextMeshProUGUI>("Play Label").text);
    }
}
