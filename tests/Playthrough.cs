using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes as its loop does, with a fixed step of a thirtieth of a second.
/// </summary>
static class Playthrough
{
    public const float Step = 1 / 30f;
    private static StringWriter _output;

    public static string Output => _output.ToString();

    /// <summary>
    /// Starts afresh from the Bootstrap scene and runs until the menu is loaded.
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        _output = new StringWriter();
        Console.SetOut(_output);
        Scenes.Register();
        SceneManager.LoadScene("Bootstrap");
        Wait(0.1f);
    }

    /// <summary>
    /// Plays through the menu and binds Interact to e and the other keys to 1 to 5.
    /// </summary>
    public static void StartGame()
    {
        Start();
        Wait(1.5f);
        Type("click Play");
        Type("e12345");
        Wait(1.6f);
        Type("click Continue");
        Wait(0.1f);
    }

    public static void Wait(float seconds)
    {
        for (float waited = 0; waited < seconds; waited += Step)
        {
            Play.Frame(Step);
        }
    }

    public static void Until(Func<bool> done)
    {
        for (int frame = 0; frame < 9000 && !done(); frame++)
        {
            Play.Frame(Step);
        }
        Assert.True(done());
    }

    /// <summary>
    /// Types a line into the game and runs until every key of it is pressed, and one frame more.
    /// </summary>
    public static void Type(string line)
    {
        Play.Type(line);
        do
        {
            Play.Frame(Step);
        }
        while (Play.Typing);
        Play.Frame(Step);
    }

    public static void Forget() => _output.GetStringBuilder().Clear();

    public static int Count(string text) => Output.Split(text).Length - 1;

    public static GameObject Find(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(o => o.name == name);

    public static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();

    public static string Sprite(Component component) => component.GetComponent<SpriteRenderer>().sprite.name;

    /// <summary>
    /// Walks ten steps from the player's start into the customer's place, and ten steps back.
    /// </summary>
    public static void Visit(EnemyController customer)
    {
        var place = customer.transform.position;
        var there = place.x > 0 ? 'd' : place.x < 0 ? 'a' : 's';
        var back = place.x > 0 ? 'a' : place.x < 0 ? 'd' : 'w';
        Type(new string(there, 10));
        Type(new string(back, 10));
    }

    public static string Keys(EnemyController customer) => string.Concat(customer.CurrentOrder.KeysRequired.Select(k => InputMapperManager.Instance.KeyDictionary[k]));

    /// <summary>
    /// Takes the customer's order, cooks it with the right keys or with 5 (never asked) for each,
    /// and serves it.
    /// </summary>
    public static void Serve(EnemyController customer, bool right)
    {
        Visit(customer);
        Type("wwwwwwwwww");
        Type("e" + (right ? Keys(customer) : new string('5', customer.CurrentOrder.KeysRequired.Count)));
        Type("ssssssssss");
        Visit(customer);
    }
}
