/*
 * Runs the game from a text script with no window. Run resets the engine, hooks its scene loader
 * to Scenes and loads the title, then reads one command per line; Command turns each command into
 * pointer input, a button press, a pause or a printout of live objects. Time only moves through
 * Frames, and 120 frames (two seconds at 60 a second) follow the title and every command so
 * scripts, coroutines and scene loads can settle.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Does the engine's part: loads the scenes, feeds the player's commands in as input
/// and shows the screen as text.</summary>
public static class Host
{
    /// <summary>
    /// Last pointer position set by click, drag or touch; key reuses it.
    /// </summary>
    static Vector3 mouse;

    public static void Main(string[] args)
    {
        // The levels folder is the first argument, else one beside the executable; commands come
        // from standard input until it ends.
        Run(Console.In, args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "levels"));
    }

    /// <summary>Starts the game at the title and runs each command, then 120 frames.</summary>
    public static void Run(TextReader input, string levels)
    {
        Engine.Reset();
        // Scene 0 is the title, 1 the level select, and 2 and up the level files in the levels
        // folder.
        Engine.Scenes = n => Scenes.Get(n, levels);
        Engine.LoadScene(0);
        Frames(120);
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            // Empty words are dropped, so extra spaces are harmless; the whole line goes along for
            // commands whose argument holds spaces.
            Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries), line);
            Frames(120);
        }
    }

    static void Command(string[] words, string line)
    {
        switch (words[0])
        {
            case "key":
                // One frame at the last pointer position with the third Input.Set flag on.
                Input.Set(mouse, false, true);
                Frames(1);
                break;
            case "click":
                // Button down for one frame, up the next: 'click 2 3' presses at (2, 3, 0).
                mouse = Point(words, 1);
                Input.Set(mouse, true);
                Frames(1);
                Input.Set(mouse, false);
                Frames(1);
                break;
            case "drag":
            case "touch":
                Slide(words[0] == "touch", Point(words, 1), Point(words, 3));
                break;
            case "press":
                // 'press ' is six characters, so the name keeps its spaces, as in 'press Level
                // 12'.
                Press(line.Substring(6).Trim());
                break;
            case "wait":
                // Seconds become frames at 60 a second: 'wait 1.5' runs 90 frames.
                Frames((int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) * 60));
                break;
            case "show":
                // No argument gives an empty filter, which every name contains, so all listed
                // kinds print.
                Show(words.Length > 1 ? line.Substring(5).Trim() : "");
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    // Pressed at from, moved to the end over 10 frames, released there.
    static void Slide(bool finger, Vector3 from, Vector3 to)
    {
        // Frame 0 presses at from, frames 1 to 10 move a tenth each, frame 11 stays at the end and
        // releases: from (0, 0) to (5, 0), frame 3 is at (1.5, 0).
        for (int i = 0; i <= 11; i++)
        {
            mouse = i == 0 ? from : from + (to - from) * (Math.Min(i, 10) / 10f);
            TouchPhase phase = i == 0 ? TouchPhase.Began : i == 11 ? TouchPhase.Ended : TouchPhase.Moved;
            if (finger)
            {
                Input.Set(mouse, false, false, new Touch { position = mouse, phase = phase });
            }
            else
            {
                Input.Set(mouse, i < 11);
            }
            Frames(1);
        }
    }

    // The newest active button of that name takes the click, unless it is not interactable or a
    // level button lies under its world's lock.
    static void Press(string name)
    {
        // Live keeps creation order, so FindLast takes the newest match.
        GameObject found = Engine.Live().FindLast(go => go.name == name && go.GetComponent<Button>() != null);
        if (found == null || !found.GetComponent<Button>().interactable)
        {
            return;
        }
        // Worlds go in tens: Level 12 gives (11 / 10) + 1 = 2 and is ignored while World 2 Locked
        // is found; levels 1 to 10 ask for World 1 Locked, which Scenes never builds.
        if (name.StartsWith("Level ") && int.TryParse(name.Substring(6), out int level)
            && GameObject.Find("World " + ((level - 1) / 10 + 1) + " Locked") != null)
        {
            return;
        }
        found.GetComponent<Button>().onClick();
    }

    static void Show(string word)
    {
        foreach (GameObject go in Engine.Live())
        {
            string shown = "";
            Text text = go.GetComponent<Text>();
            if (text != null)
            {
                shown += " \"" + text.text + "\"";
            }
            SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
            Image image = go.GetComponent<Image>();
            if (renderer != null || image != null)
            {
                Sprite sprite = renderer != null ? renderer.sprite : image.sprite;
                float alpha = renderer != null ? renderer.color.a : image.color.a;
                shown += sprite != null ? " sprite " + sprite.name : "";
                shown += alpha < 1 ? " alpha " + alpha.ToString("0.00", CultureInfo.InvariantCulture) : "";
            }
            Button button = go.GetComponent<Button>();
            if (button != null)
            {
                shown += button.interactable ? " button on" : " button off";
            }
            Animator animator = go.GetComponent<Animator>();
            if (animator != null)
            {
                shown += " animation " + (animator.state ?? "none");
            }
            // Printed only with text, a picture, a button or an animator, and a matching name;
            // alpha shows only below 1.
            if ((text != null || renderer != null || image != null || button != null || animator != null) && go.name.Contains(word))
            {
                Vector3 p = go.transform.position;
                Console.WriteLine(go.name + " (" + p.x.ToString("0.00", CultureInfo.InvariantCulture) + ", "
                    + p.y.ToString("0.00", CultureInfo.InvariantCulture) + ")" + shown);
            }
        }
    }

    static Vector3 Point(string[] words, int at)
    {
        // Invariant culture, so '2.5' parses in any locale.
        return new Vector3(float.Parse(words[at], CultureInfo.InvariantCulture), float.Parse(words[at + 1], CultureInfo.InvariantCulture), 0);
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }
}
