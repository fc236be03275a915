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
    public static void Boot(params (string Key, int Value)[] prefs)
    {
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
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

    /// <summary>Opens the level selection and clicks a level, then waits for the fade.</summary>
    public static void OpenLevel(int level)
    {
        Engine.Click("Play Button");
        Engine.Click("Level " + level);
        Engine.Wait(2);
    }

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static int Mark => Engine.Lines.Count;

    public static List<string> Since(int mark) => Engine.Lines.Skip(mark).ToList();
}
