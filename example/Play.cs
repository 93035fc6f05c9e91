// The start: plays the host's part (the Unity player) for one scene of the game. It builds the
// scene named on the command line, activates it and plays it from commands on standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Play
{
    public static void Main(string[] args)
    {
        if (args.Length != 1 || args[0] != "xiaoxiao" && args[0] != "diedie")
        {
            Console.WriteLine("usage: dotnet run --project example -- xiaoxiao|diedie");
            Environment.Exit(2);
        }

        Start(args[0]);
        Console.WriteLine("commands: tap NAME [N], press NAME [N], move DX DY, release, wait SECONDS, show");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>
    /// A fresh engine with the scene built, activated and its first frame run.
    /// </summary>
    public static void Start(string scene)
    {
        Host.Reset();
        Application.identifier = "com.example." + scene;
        (scene == "diedie" ? Scenes.Diedie() : Scenes.Xiaoxiao()).SetActive(true);
        Host.Frame();
    }

    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "tap":
                    if (Press(words))
                    {
                        Release();
                    }
                    break;
                case "press":
                    Press(words);
                    break;
                case "move":
                    Input.mousePosition += new Vector3(float.Parse(words[1]), float.Parse(words[2]));
                    Host.Frame();
                    break;
                case "release":
                    Release();
                    break;
                case "wait":
                    Wait(float.Parse(words[1]));
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            Console.WriteLine("bad command: " + line);
        }
    }

    static void Wait(float seconds)
    {
        for (float t = 0; t < seconds; t += Time.deltaTime)
        {
            Host.Frame();
        }
    }

    /// <summary>
    /// The N-th (from 1) active object with that name, or null.
    /// </summary>
    public static Transform Find(string name, int n = 1) =>
        Object.FindObjectsOfType<Transform>().Where(t => t.name == name).Skip(n - 1).FirstOrDefault();

    /// <summary>
    /// Clicks a button, or holds the mouse down where the camera shows a scene object; true for
    /// the latter.
    /// </summary>
    static bool Press(string[] words)
    {
        var target = Find(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
        if (target == null)
        {
            Console.WriteLine("no active object called " + words[1]);
            return false;
        }

        var button = target.GetComponent<Button>();
        if (button)
        {
            button.onClick.Invoke();
        }
        else
        {
            var p = Camera.main.WorldToScreenPoint(target.position);
            Input.mousePosition = new Vector3(p.x, p.y);
            Input.mouseHeld = true;
        }

        Host.Frame();
        return !button;
    }

    static void Release()
    {
        Input.mouseHeld = false;
        Host.Frame();
    }

    /// <summary>
    /// What the screen shows: texts, buttons, icons, and the pieces with their screen positions.
    /// </summary>
    static void Show()
    {
        foreach (var t in Object.FindObjectsOfType<Transform>())
        {
            var shown = new List<string>();
            var text = t.GetComponent<Text>();
            var image = t.GetComponent<Image>();
            if (text)
            {
                shown.Add($"\"{text.text}\"");
            }

            if (t.GetComponent<Button>())
            {
                shown.Add("[button]");
            }

            if (image)
            {
                shown.Add(image.enabled && image.sprite ? "icon " + image.sprite.name : "empty");
            }

            if (t.GetComponent<Rigidbody>())
            {
                var p = Camera.main.WorldToScreenPoint(t.position);
                shown.Add($"at {p.x:0},{p.y:0}");
            }

            if (shown.Count > 0)
            {
                Console.WriteLine(t.name + " " + string.Join(" ", shown));
            }
        }
    }
}
