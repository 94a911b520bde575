// The start: the host's part of the engine, no more. It creates the loader scene, registers scene1 (built in
// code by SceneBuilder), runs the player loop, and reads the player's hand from standard input:
//   tap NAME     tap the active object of that name: a button runs its handler, a tile on the field gets OnMouseDown
//   wait SECONDS let game time pass
//   show         print the screen as text
//   quit
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        Boot();
        Play(Console.In, Console.Out);
        // As the engine does when the application quits, PlayerPrefs are written to disk.
        PlayerPrefs.Save();
        return 0;
    }

    /// <summary>Loads the loader scene and lets it load scene1, as the engine would at launch.</summary>
    public static void Boot()
    {
        SceneManager.Register("scene1", SceneBuilder.Build);
        Engine.loading = true;
        new GameObject("Loader").AddComponent<gameLoader>();
        Engine.EndLoad();
        Engine.Run(0.1f);
    }

    public static void Play(TextReader input, TextWriter output)
    {
        string line;
        while ((line = input.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            string arg = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "quit": return;
                case "wait": Engine.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
                case "show": output.Write(TextScreen.Text()); break;
                case "tap": output.WriteLine(Hand.Tap(arg)); Engine.Step(); break;
                default: output.WriteLine("unknown command: " + words[0] + " (tap NAME, wait SECONDS, show, quit)"); break;
            }
        }
    }
}
