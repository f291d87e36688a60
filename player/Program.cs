// The console start: does the part of the Unity player that the host does. It loads Menu, runs
// frames, feeds typed input one command a line, and prints the screen as text on "show".
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Program
{
    const string HELP = "commands: frames N | click NAME | tap | hold | release | tilt X | key Escape|Home | type TEXT | focus on|off | show | quit";

    static void Main()
    {
        Console.WriteLine(HELP);
        // One frame runs before the first command is read, so the first command acts on the menu
        // as it stands after that frame.
        Engine.Load("Menu");
        Engine.Frame();
        string line;
        // The loop ends when the application has quit, when input ends (ReadLine gives null), or
        // on the word quit.
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            // Splits into at most two parts, so text after the command keeps its inner spaces:
            // "type hello world" gives the command "type" and the argument "hello world". A blank
            // line gives the empty command, which Run ignores.
            var words = line.Trim().Split(new[] { ' ' }, 2);
            var arg = words.Length > 1 ? words[1].Trim() : "";
            try
            {
                if (words[0] == "quit") break;
                Run(words[0], arg);
            }
            catch (Exception e)
            {
                // A bad argument, such as "frames x" failing int.Parse or an unknown key name
                // failing Enum.Parse, is printed here and the loop reads the next line.
                Console.WriteLine("error: " + e);
            }
        }
    }

    static void Run(string command, string arg)
    {
        switch (command)
        {
            case "frames":
                Frames(int.Parse(arg));
                break;
            case "click":
                if (!UICamera.Click(arg)) Console.WriteLine("nothing to click named " + arg);
                break;
            // Input commands run the frames that take their input.
            case "tap":
                Feed("down", "up");
                break;
            case "hold":
                Feed("down");
                break;
            case "release":
                Feed("up");
                break;
            case "key":
                // The argument must be the exact name of a KeyCode member, since Enum.Parse is
                // case-sensitive here. The event fed is the enum's own name, not the typed text.
                Feed(((KeyCode)Enum.Parse(typeof(KeyCode), arg)).ToString());
                break;
            case "tilt":
                // Only x is set and no frame runs, unlike tap, hold, release and key. The
                // invariant culture makes "0.5" parse the same on every machine locale.
                Input.acceleration = new Vector3(float.Parse(arg, CultureInfo.InvariantCulture), 0, 0);
                break;
            case "type":
                // Replaces the whole text of the selected field rather than appending to it.
                if (UIInput.selected) UIInput.selected.text = arg;
                else Console.WriteLine("no field selected: click one first");
                break;
            case "focus":
                // Only the exact word "on" sends true; any other argument sends false.
                Engine.Broadcast("OnApplicationFocus", arg == "on");
                break;
            case "show":
                Show();
                break;
            case "":
                break;
            default:
                Console.WriteLine(HELP);
                break;
        }
    }

    static void Frames(int n)
    {
        // A count of zero or less runs no frames, and a quit part way stops the rest.
        for (; n > 0 && !Application.hasQuit; n--) Engine.Frame();
    }

    static void Feed(params string[] events)
    {
        foreach (var e in events) Input.Feed(e);
        // Runs as many frames as events were queued, so tap runs two frames and hold or release
        // run one.
        Frames(events.Length);
    }

    static string Path(Transform t)
    {
        // Builds the path from the top down and cuts it at a child of PopupLayer. For example,
        // Title under QuitDlg under PopupLayer prints as QuitDlg/Title.
        return t.parent == null || t.parent.name == "PopupLayer" ? t.name : Path(t.parent) + "/" + t.name;
    }

    static void Show()
    {
        var active = Engine.objects.Where(g => g.activeInHierarchy).ToList();
        Console.WriteLine("== scene {0}, time {1:0.00}s, timeScale {2}", Engine.scene, Time.time, Time.timeScale);
        Console.WriteLine("dialogs: " + string.Join(", ", active.Where(g => g.GetComponent<BaseUI>() != null).Select(g => g.name)));
        // A button or field counts as clickable only while its Collider is enabled. Its x is
        // printed with at most one decimal.
        var clickable = active.Where(g => (g.GetComponent<UIButton>() != null || g.GetComponent<UIInput>() != null) && g.GetComponent<Collider>().enabled);
        Console.WriteLine("buttons: " + string.Join(", ", clickable.Select(g => g.name + " x=" + g.transform.position.x.ToString("0.#", CultureInfo.InvariantCulture))));
        foreach (var g in active)
        {
            var label = g.GetComponent<UILabel>();
            var input = g.GetComponent<UIInput>();
            if (label != null) Console.WriteLine("  {0}: {1}", Path(g.transform), label.text);
            // An object with both a label and a field prints two lines.
            if (input != null) Console.WriteLine("  {0} [field]: {1}", Path(g.transform), input.text);
        }
        var game = Game.Instance;
        // The race line is printed only while a Game instance and the player's car exist.
        if (game == null || Game.mycar_transform == null) return;
        // Looks up the public ST_ constant of Game whose value equals the current state. When none
        // matches, the bare number is printed.
        var state = typeof(Game).GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(f => f.IsLiteral && f.Name.StartsWith("ST_") && (int)f.GetValue(null) == game.state);
        var police = GameObject.Find("PoliceCar");
        // The magnet, shield and paused flags each appear only when set, each with a leading
        // comma.
        Console.WriteLine("race: state {0}, car {1}, speed {2:0.#}, lives {3}, gold {4}, multiplier x{5}{6}{7}{8}",
            state == null ? game.state.ToString() : state.Name, Game.mycar_transform.position, Game.moveSpeed.z, game.carLife, LocalDB.gold,
            Global.m_scoreMultiFactor, Global.isShowMagnet ? ", magnet" : "", Global.isShowGod ? ", shield" : "", Global.m_gamePause ? ", paused" : "");
        Console.WriteLine("traffic: " + string.Join(" ", Car.activeCars.Where(c => c != null).Select(c => c.transform.position.ToString())));
        // The siren reads "on" only when a PoliceCar object exists and its AudioSource is playing.
        // Sound reflects the first IceAudio found.
        Console.WriteLine("items ahead: {0}, police {1}, siren {2}, sound {3}", GameScene.Instance.list_items.Count,
            police == null ? "-" : police.transform.position.ToString(), police != null && police.GetComponent<AudioSource>().isPlaying ? "on" : "off",
            ((IceAudio)UnityEngine.Object.FindObjectOfType(typeof(IceAudio))).SoundOff ? "off" : "on");
    }
}
