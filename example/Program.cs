/*
 * Drives the game from standard input. Main registers the scene builders, loads the scene named by
 * the first argument (MainMenu otherwise), runs one frame, and then reads one command per line
 * until quit or the end of input. Each line goes to Run. Unless Run reports that it ran its own
 * frames, one Engine.Frame follows, so every other command, even a rejected one, advances the game
 * by exactly one frame. Lookup and Visible let commands and the screen dump reach objects by name
 * or by their on-screen text.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// The engine's host: builds the scenes, runs the frames and turns typed lines into input.
/// </summary>
public static class Program
{
    const string USAGE = "commands: press BUTTON | key KEY | axis NAME VALUE | select NAME | click NAME | goto NAME | wait SECONDS | screen | quit";

    public static void Main(string[] args)
    {
        Scenes.Register();
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "MainMenu");
        Engine.Frame();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splits on the first space only, so "axis Horizontal 0.5" gives command "axis" and
            // argument "Horizontal 0.5". An empty line gives command "", which falls to the usage
            // text.
            string[] parts = line.Trim().Split(' ', 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            if (parts[0] == "quit")
                return;
            try
            {
                if (Run(parts[0], arg))
                    continue;
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                // Catches bad input from Enum.Parse, float.Parse or an axis line with no value.
                // The frame below still runs afterwards.
                Console.WriteLine(USAGE);
            }
            Engine.Frame();
        }
    }

    // Carries out one command; true when it has run its own frames.
    static bool Run(string command, string arg)
    {
        switch (command)
        {
            case "press":
                Input.PressButton(arg);
                break;
            case "key":
                Input.PressKey(Enum.Parse<KeyCode>(arg));
                break;
            case "axis":
                string[] axis = arg.Split(' ');
                Input.SetAxis(axis[0], float.Parse(axis[1], CultureInfo.InvariantCulture));
                break;
            case "select":
            case "click":
            case "goto":
                GameObject target = Lookup(arg);
                GameObject player = GameObject.FindGameObjectWithTag("Player");
                // goto needs both the target and the object tagged Player. The message names
                // whichever is missing, checking the target first. goto then moves the player to
                // the target's x and z but keeps the player's own height.
                if (target == null || (command == "goto" && player == null))
                    Console.WriteLine("not found: " + (target == null ? arg : "Player"));
                else if (command == "select")
                    EventSystem.current.SetSelectedGameObject(target);
                else if (command == "click")
                    EventSystem.current.Click(target);
                else
                    player.transform.position = new Vector3(target.transform.position.x, player.transform.position.y, target.transform.position.z);
                break;
            case "wait":
                // The wait lasts at least one frame's delta, so "wait 0" still advances time. It
                // returns true because RunSeconds runs the frames itself.
                Engine.RunSeconds(Math.Max(float.Parse(arg, CultureInfo.InvariantCulture), Time.deltaTime));
                return true;
            case "screen":
                // Runs a frame before printing and returns true, so Main does not add another
                // frame.
                Engine.Frame();
                Screen();
                return true;
            default:
                Console.WriteLine(USAGE);
                break;
        }
        return false;
    }

    // The active object of that name, else the nearest Button (the text itself or its parent) showing that text.
    static GameObject Lookup(string name)
    {
        // An exact object name wins over any text match.
        GameObject found = Engine.Find(name), fallback = null;
        if (found != null)
            return found;
        foreach (GameObject go in Engine.Objects)
        {
            Text text = go.GetComponent<Text>();
            if (!Visible(text) || text.text != name)
                continue;
            // Takes a Text that has its own Button at once, or else the Button on its parent. A
            // plain matching Text is kept as the fallback only when it is the first one found, and
            // it is returned only if no button match comes later in Engine.Objects.
            if (go.GetComponent<Button>() != null)
                return go;
            Transform parent = go.transform.parent;
            if (parent != null && parent.GetComponent<Button>() != null)
                return parent.gameObject;
            if (fallback == null)
                fallback = go;
        }
        return fallback;
    }

    /// <summary>
    /// Empty texts count as hidden, so blank labels are skipped by both Lookup and the screen dump.
    /// </summary>
    static bool Visible(Text text) => text != null && text.gameObject.activeInHierarchy && text.enabled && text.text != "";

    static void Screen()
    {
        foreach (GameObject go in Engine.Objects)
        {
            Text text = go.GetComponent<Text>();
            // Double newlines are collapsed first, and then each newline becomes " | ". So
            // "Line1\n\nLine2" prints as "Line1 | Line2".
            if (Visible(text))
                Console.WriteLine(text.text.Replace("\n\n", "\n").Replace("\n", " | "));
        }
        // Handles scenes that have no EventSystem.
        GameObject selected = EventSystem.current == null ? null : EventSystem.current.currentSelectedGameObject;
        Console.WriteLine("selected: " + (selected == null ? "none" : selected.name));
    }
}
