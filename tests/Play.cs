using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene as the player does, with fresh saved data, and drives it.</summary>
static class Play
{
    public static StringWriter Printed;

    public static void Start(string scene = "Menu")
    {
        PlayerPrefs.file = Path.GetTempFileName();
        LocalDB.rankList = null;
        Application.hasQuit = false;
        Time.timeScale = 1;
        TaltetixFacade.Instance.freeCoinOffered = false;
        Printed = new StringWriter();
        Console.SetOut(Printed);
        Engine.Load(scene);
        Engine.Frame();
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Engine.Frame();
    }

    public static void Click(string name) { Assert.True(UICamera.Click(name), "click " + name); }

    public static void Key(params string[] events)
    {
        foreach (var e in events) Input.Feed(e);
        Frames(events.Length);
    }

    public static GameObject Find(string name) { return GameObject.Find(name); }

    public static bool Active(string name) { return GameObject.Find(name) != null; }
}
