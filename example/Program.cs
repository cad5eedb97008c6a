// The console host: it does Unity's part for the game, loading its scenes and running frames,
// and reads one command a line: a button tap, a wait, a shot or an escape.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main prints the opening view, then echoes each input line with its reply, stopping at end of
/// input or once a script asks to quit. Each command that is carried out ends with at least one
/// frame and answers with View, so every reply shows the state after the game has reacted. There is
/// no physics, so shoot and escape deliver OnTriggerEnter to both bodies themselves. Any other
/// first word is called by name as a public method of a behaviour in the scene, as a tapped button
/// would call it.
/// </summary>
public static class Host
{
    /// <summary>
    /// At 30 frames a second, wait 3 runs 90 frames.
    /// </summary>
    const float FrameLength = 1f / 30;

    public static void Main()
    {
        Start();
        Console.WriteLine(View());
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.WriteLine(Command(line));
        }
    }

    public static void Start()
    {
        Scenes.Register();
        Engine.Load("mainmenu");
        Frame();
    }

    /// <summary>Carries out one command and returns what the player then sees, or why it can't.</summary>
    public static string Command(string line)
    {
        // Splits into at most two parts, the command and the rest, so "SelectionButton play" gives
        // the argument play.
        var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return View();
        var argument = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "wait":
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
                    return "wait takes a number of seconds";
                // The frame count is rounded: wait 2.8 runs 84 frames and wait 0.1 runs 3, and a
                // wait that rounds to zero runs none.
                for (int i = 0; i < Math.Round(seconds / FrameLength); i++) Frame();
                return View();
            case "shoot":
                var target = GameObject.Find(argument ?? "")?.GetComponent<Collider>();
                if (target == null) return "there is nothing named " + argument + " to shoot at";
                // The press and the release go in separate frames because Engine.Frame clears the
                // button flags after each one. bowAndArrow takes pullStart minus the release
                // point, (0, 0) − (−100, −50), which gives a velocity of (100, 50).
                Engine.Pointer(true, false, new Vector3(0, 0));
                Frame();
                Engine.Pointer(false, true, new Vector3(-100, -50));
                Frame();
                // The last active object with a moving Rigidbody counts as the arrow just shot. If
                // there is none, no arrow was loaded or it didn't move, and nothing is hit.
                var arrow = Engine.Objects.LastOrDefault(o => o.activeInHierarchy && o.GetComponent<Rigidbody>() is Rigidbody r && r.velocity != Vector3.zero);
                if (arrow == null) return "no arrow flew\n" + View();
                // Both sides are told of the touch, each passed the other's collider, as Unity's
                // physics would do.
                arrow.SendMessage("OnTriggerEnter", target);
                target.gameObject.SendMessage("OnTriggerEnter", arrow.GetComponent<Collider>());
                break;
            case "escape":
                var duck = GameObject.Find(argument ?? "");
                if (duck?.GetComponent<DuckAI>() == null) return "there is no duck named " + argument + " in flight";
                // An escape is the duck touching the wall tagged Finish.
                duck.SendMessage("OnTriggerEnter", GameObject.FindWithTag("Finish").GetComponent<Collider>());
                break;
            default:
                // Searches behaviours in scene order for one whose own type declares the public
                // method; the first one found is called.
                var behaviour = Engine.Objects.SelectMany(o => o.GetComponents<MonoBehaviour>())
                    .FirstOrDefault(b => b.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) != null);
                if (behaviour == null) return "no button here calls " + words[0];
                // The whole trimmed line is the key, so only commands that a scene registered as
                // buttons are checked. levelload 4 checks the Level4 button, while Instructions
                // has no button and passes this check.
                if (Scenes.Buttons.TryGetValue(line.Trim(), out var button)
                    && (!button.activeInHierarchy || button.GetComponent<Button>().interactable == false))
                    return "the button for " + line.Trim() + " can't be tapped now";
                // A whole-number argument goes as an int, so levelload 4 passes 4; anything else
                // goes as text, or as null when there is no argument.
                Engine.Call(behaviour, words[0], int.TryParse(argument, out var number) ? number : argument);
                break;
        }
        Frame();
        return View();
    }

    /// <summary>One frame; after a scene load, one more, so the new scene has started when seen.</summary>
    static void Frame()
    {
        if (Engine.Frame(FrameLength)) Engine.Frame(FrameLength);
    }

    /// <summary>The objects shown, each text and slider, the ducks in flight and the arrows left.</summary>
    public static string View()
    {
        var seen = Engine.Objects.Where(o => o.activeInHierarchy).ToList();
        // The shown line holds the active objects tagged show; a button that isn't interactable is
        // marked locked.
        var lines = new List<string>
        {
            "shown: " + string.Join(", ", seen.Where(o => o.tag == "show")
                .Select(o => o.name + (o.GetComponent<Button>()?.interactable == false ? " (locked)" : "")))
        };
        lines.AddRange(seen.Select(o => o.GetComponent<Text>()).Where(t => t != null).Select(t => t.name + ": " + t.text));
        lines.AddRange(seen.Select(o => o.GetComponent<Slider>()).Where(s => s != null).Select(s => s.name + ": " + s.value));
        lines.AddRange(seen.Select(o => o.GetComponent<DuckAI>()).Where(d => d != null)
            .Select(d => "duck in flight: " + d.name + " lane " + (d.duckpos == "" ? "none" : d.duckpos) + " tag " + d.gameObject.tag));
        var bow = seen.Select(o => o.GetComponent<bowAndArrow>()).FirstOrDefault(b => b != null);
        if (bow != null) lines.Add("arrows left: " + bow.arrows);
        return string.Join("\n", lines);
    }
}
