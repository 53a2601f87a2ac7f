using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: loads the Bootstrap scene, then runs about thirty frames a second until
/// standard input ends, pressing the keys typed into it.
/// </summary>
public static class Play
{
    private static readonly Queue<char> _keys = new Queue<char>();

    public static bool Typing => _keys.Count > 0;

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Bootstrap");

        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = System.Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        var clock = System.Diagnostics.Stopwatch.StartNew();
        var last = clock.Elapsed;
        while (!lines.IsCompleted || Typing)
        {
            if (!Typing && lines.TryTake(out var line))
            {
                Type(line);
            }
            Thread.Sleep(33);
            var now = clock.Elapsed;
            Frame((float)(now - last).TotalSeconds);
            last = now;
        }
    }

    /// <summary>
    /// "click NAME" clicks the shown button on the object of that name; any other line is pressed
    /// one character a frame.
    /// </summary>
    public static void Type(string line)
    {
        if (line.StartsWith("click "))
        {
            Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == line.Substring(6))?.onClick.Invoke();
            return;
        }
        foreach (var key in line)
        {
            _keys.Enqueue(key);
        }
    }

    /// <summary>
    /// Runs one frame with the next key, if any: a/d and s/w also move, as the default axes do.
    /// </summary>
    public static void Frame(float deltaTime)
    {
        Input.inputString = Typing ? _keys.Dequeue().ToString() : "";
        Input.horizontal = Input.inputString == "a" ? -1 : Input.inputString == "d" ? 1 : 0;
        Input.vertical = Input.inputString == "s" ? -1 : Input.inputString == "w" ? 1 : 0;
        Engine.RunFrame(deltaTime);
    }
}
