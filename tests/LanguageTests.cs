using TMPro;
using UnityEngine;
using Xunit;

public class LanguageTests
{
    [Fact]
    public void J2_SpanishButtonLoadsTheSpanishFileAndAMissingKeyShowsNotFound()
    {
        Play.Boot();
        Engine.Click("Spanish");

        Assert.Equal("Jugar", Play.Find<TextMeshProUGUI>("Play Label").text);
        var missing = new GameObject("Missing Label", typeof(RectTransform), typeof(TextMeshProUGUI), typeof(LocalizedTMeshPro));
        var label = missing.GetComponent<LocalizedTMeshPro>();
        (label.key, label.Text) = ("NoSuchKey", missing.GetComponent<TextMeshProUGUI>());
        Engine.Frame();
        Assert.Equal("Localized Text Not Found", label.Text.text);
        Assert.Equal(1, PlayerPrefs.GetInt("LanguageSet"));
    }
}
