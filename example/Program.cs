using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the engine's part: loads the first scene, then runs one typed command a line until input
/// ends or the game quits. PlayerPrefs are read from and saved to the file named by the argument.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string prefsFile = args.Length > 0 ? args[0] : null;
        Engine.Reset();
        if (prefsFile != null && File.Exists(prefsFile))
        {
            foreach (var parts in File.ReadAllLines(prefsFile).Select(l => l.Split(' ')).Where(p => p.Length == 2))
            {
                PlayerPrefs.SetInt(parts[0], int.Parse(parts[1]));
            }
        }
        Scenes.Register();
        Engine.Start();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Run(line.Trim());
            if (prefsFile != null)
            {
                File.WriteAllLines(prefsFile, PlayerPrefs.All.Select(p => p.Key + " " + p.Value));
            }
        }
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        string rest = string.Join(" ", words.Skip(1));
        bool found = true;
        switch (words[0])
        {
            case "wait":
                Engine.Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                break;
            case "tap":
                Engine.Tap(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "click":
                found = Engine.Click(rest);
                break;
            case "press":
                found = Engine.Press(rest);
                break;
            case "release":
                found = Engine.Release(rest);
                break;
            case "key":
                Engine.Key(rest);
                break;
            case "menu":
                found = Enumerable.Range(2, Math.Max(0, words.Length - 2))
                    .Any(i => Engine.Menu(string.Join(" ", words[1..i]), string.Join(" ", words[i..])));
                break;
            case "focus":
                Engine.Focus(rest == "on");
                break;
            case "show":
                Scenes.Show();
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                return;
        }
        if (!found)
        {
            Console.WriteLine("no object: " + rest);
        }
    }
}
