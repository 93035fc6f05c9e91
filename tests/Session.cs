// Each test plays the example's scenes on a fresh engine with its own PlayerPrefs file, and reads
// what the game printed.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Session
{
    readonly StringWriter output = new StringWriter();
    readonly string prefs = Path.GetTempFileName();
    int read;

    protected Session()
    {
        Console.SetOut(output);
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
        Environment.SetEnvironmentVariable("UNITY_HOSTS", null);
        Environment.SetEnvironmentVariable("ANYTHINK_USER_LOCATION", null);
    }

    /// <summary>
    /// Saved progress for the next start.
    /// </summary>
    protected void Prefs(string lines) => File.WriteAllText(prefs, lines);

    /// <summary>
    /// Runs the commands; returns all that was printed since the last call.
    /// </summary>
    protected string Run(params string[] commands)
    {
        foreach (var command in commands)
        {
            Play.Run(command);
        }

        var all = output.ToString();
        var said = all.Substring(read);
        read = all.Length;
        return said;
    }

    protected string Start(string scene)
    {
        Play.Start(scene);
        return Run();
    }

    protected static string Text(string name) => Play.Find(name).GetComponent<Text>().text;

    protected static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name);

    protected static Rigidbody[] Pieces => Object.FindObjectsOfType<Rigidbody>();
}
