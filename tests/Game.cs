using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A player of the example program, with its own level layouts and save file.</summary>
sealed class Game
{
    readonly string folder = Directory.CreateTempSubdirectory("game").FullName;

    /// <summary>Layouts for scenes 2, 3, ...</summary>
    public Game(params string[] layouts)
    {
        for (int i = 0; i < layouts.Length; i++)
        {
            Level(i + 2, layouts[i]);
        }
    }

    public Game Level(int scene, string layout)
    {
        File.WriteAllText(Path.Combine(folder, scene + ".txt"), layout);
        return this;
    }

    /// <summary>A save of a returning player with these stars on levels 1, 2, ...</summary>
    public Game Returning(params int[] stars)
    {
        ES2.FilePath = Path.Combine(folder, "progress.save");
        int[] levelStars = new int[100];
        stars.CopyTo(levelStars, 0);
        ES2.Save(1, "activeWorld");
        ES2.Save(0, "language");
        ES2.Save(levelStars, "levelStars");
        ES2.Save(Enumerable.Repeat(1, 100).ToArray(), "levelTries");
        ES2.Save(false, "soundOff");
        return this;
    }

    /// <summary>Starts the program, gives it the commands and returns what it printed.</summary>
    public string Play(params string[] commands)
    {
        ES2.FilePath = Path.Combine(folder, "progress.save");
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            Host.Run(new StringReader(string.Join("\n", commands)), folder);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString().Replace("\r", "");
    }

    public string Saved
    {
        get { return File.ReadAllText(Path.Combine(folder, "progress.save")); }
    }

    /// <summary>Drags the block of cell (x, y) by so many pixels along x.</summary>
    public static string Drag(int x, int y, int pixels, string how = "drag")
    {
        return how + " " + (154 + 100 * x) + " " + (26 + 100 * y) + " " + (154 + 100 * x + pixels) + " " + (26 + 100 * y);
    }

    /// <summary>Presses on pixel (xs[0], y), moves along x through the other pixels, a frame each, and
    /// lets go at the last, with the mouse or one finger.</summary>
    public static void Hand(bool finger, float y, params float[] xs)
    {
        for (int i = 0; i <= xs.Length; i++)
        {
            Vector3 at = new Vector3(xs[Math.Min(i, xs.Length - 1)], y, 0);
            TouchPhase phase = i == 0 ? TouchPhase.Began : i < xs.Length ? TouchPhase.Moved : TouchPhase.Ended;
            if (finger)
            {
                Input.Set(at, false, false, new Touch { position = at, phase = phase });
            }
            else
            {
                Input.Set(at, i < xs.Length);
            }
            Engine.Frame();
        }
    }

    public static string Click(int x, int y)
    {
        return "click " + (154 + 100 * x) + " " + (26 + 100 * y);
    }
}
