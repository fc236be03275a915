using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scenes on the stand-in engine and plays them as a player would.</summary>
static class Play
{
    public static void Boot(params (string Key, int Value)[] prefs) => Boot("en-US", prefs);

    /// <summary>Boots with the system's culture, which Application.systemLanguage follows.</summary>
    public static void Boot(string culture, params (string Key, int Value)[] prefs)
    {
        CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo(culture);
        Engine.Out = TextWriter.Null;
        Engine.Reset();
        foreach (var (key, value) in prefs)
        {
            PlayerPrefs.SetInt(key, value);
        }
        Scenes.Register();
        Engine.Start();
        Engine.Wait(1);
    }

    /// <summary>Opens the level selection, turns to the level's set and clicks the level, then waits for the fade.</summary>
    public static void OpenLevel(int level)
    {
        Engine.Click("Play Button");
        for (int set = 1; set <= (level - 1) / 8; set++)
        {
            Engine.Click($"Set {set} Next");
        }
        Engine.Click("Level " + level);
        Engine.Wait(2);
    }

    /// <summary>Runs with an environment variable set, as the README's settings are.</summary>
    public static void With(string variable, string value, System.Action run)
    {
        System.Environment.SetEnvironmentVariable(variable, value);
        try
        {
            run();
        }
        finally
        {
            System.Environment.SetEnvironmentVariable(variable, null);
        }
    }

    /// <summary>What the host's show command prints.</summary>
    public static string Show()
    {
        var screen = new StringWriter();
        var console = System.Console.Out;
        System.Console.SetOut(screen);
        Program.Run("show");
        System.Console.SetOut(console);
        return screen.ToString();
    }

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static int Mark => Engine.Lines.Count;

    public static List<string> Since(int mark) => Engine.Lines.Skip(mark).ToList();
}
