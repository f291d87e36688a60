using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene as the player does, with fresh saved data, and drives it.</summary>
static class Play
{
    public static StringWriter Printed;

    /// <summary>Fresh saved data in a file of its own, and what the ad SDK prints captured.</summary>
    public static void Fresh()
    {
        PlayerPrefs.file = Path.GetTempFileName();
        LocalDB.rankList = null;
        LocalDB.Init();
        Application.hasQuit = false;
        Time.timeScale = 1;
        Input.acceleration = Vector3.zero;
        // As the menu does before a race.
        CountDownShow.startCountDown = false;
        TaltetixFacade.Instance.freeCoinOffered = false;
        Printed = new StringWriter();
        Console.SetOut(Printed);
    }

    public static void Load(string scene)
    {
        Engine.Load(scene);
        Engine.Frame();
    }

    public static void Start(string scene = "Menu")
    {
        Fresh();
        Load(scene);
    }

    /// <summary>The Game scene with the countdown tapped through and the race running.</summary>
    public static Game Race()
    {
        Start("Game");
        RunRound();
        return Game.Instance;
    }

    public static void RunRound()
    {
        Until(() => Game.Instance.state == Game.ST_DEMO);
        Key("down", "up");
        Until(() => Game.Instance.state == Game.ST_RUN);
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Engine.Frame();
    }

    /// <summary>Frames with the traffic, and if asked the road items, taken off the road first.</summary>
    public static void Drive(int n, bool clearItems = false)
    {
        for (int i = 0; i < n; i++)
        {
            Car.ClearActiveCars();
            if (clearItems) GameScene.Instance.ClearRoadItem();
            Engine.Frame();
        }
    }

    public static void Until(Func<bool> done)
    {
        for (int i = 0; i < 1200 && !done(); i++) Engine.Frame();
        Assert.True(done());
    }

    public static void Click(string name) { Assert.True(UICamera.Click(name), "click " + name); }

    public static void Key(params string[] events)
    {
        foreach (var e in events) Input.Feed(e);
        Frames(events.Length);
    }

    public static GameObject Find(string name) { return GameObject.Find(name); }
    public static bool Active(string name) { return GameObject.Find(name) != null; }
    public static string Text(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }
    public static IceAudio Audio { get { return (IceAudio)UnityEngine.Object.FindObjectOfType(typeof(IceAudio)); } }
    public static bool Said(string line) { return Printed.ToString().Contains(line); }
}
