// Stand-in for the game's two Unity scenes, Menu and Game, and for its prefabs: builds the named
// objects the scripts look up and sets the fields Unity's inspector would set. The art is blank
// placeholders: an empty object with a BoxCollider.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scenes
{
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static GameObject Box(string name, GameObject parent, float w, float h, float d)
    {
        var g = Make(name, parent);
        g.AddComponent<BoxCollider>().size = new Vector3(w, h, d);
        return g;
    }

    static GameObject Button(GameObject parent, string name, string text = null)
    {
        var g = Box(name, parent, 100, 40, 1);
        g.AddComponent<UIButton>();
        if (text != null) Label(g, "Label", text);
        return g;
    }

    static UILabel Label(GameObject parent, string name, string text = "")
    {
        var label = Make(name, parent).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    static T Dialog<T>(GameObject parent, string name, params string[] buttons) where T : Component, new()
    {
        var g = Make(name, parent);
        foreach (var b in buttons) Button(g, b);
        return g.AddComponent<T>();
    }

    public static void Build(string name)
    {
        if (name == "Menu") BuildMenu();
        else if (name == "Game") BuildGame();
    }

    static void BuildMenu()
    {
        var anchor = Make("Anchor", Make("Camera", Make("UI Root")));
        var menu = Make("MainMenu", anchor);
        foreach (var b in new[] { "play", "help", "more", "rank", "rate", "free" }) Button(menu, b);
        menu.AddComponent<MainMenu>();

        Label(Dialog<HelpDlg>(anchor, "HelpDlg", "backBtn").gameObject, "Text", "Tilt to steer, hold to speed up, brake with BtnBrake; take the coins, miss the traffic.");

        var rank = Dialog<RankDlg>(anchor, "RankDlg", "backBtn").gameObject;
        var rows = Make("ItemLayer", Make("DragPanel", rank));
        rows.AddComponent<IceItemContainer>();
        for (int i = 0; i < 10; i++)
        {
            var row = Make("Row" + i, rows);
            foreach (var n in new[] { "Idx", "Name", "Score" }) Label(row, n);
        }

        var select = Dialog<SelectCarDlg>(anchor, "SelectCarDlg", "startBtn", "backBtn").gameObject;
        Label(select, "Gold");
        for (int i = 0; i < Global.CAR_PRICE.Length; i++) Button(select, "car" + i, "");

        Label(Dialog<QuitDlg>(anchor, "QuitDlg", "confirmBtn", "cancelBtn", "exitBtn", "moreBtn").gameObject, "Text", "Rate the game? (confirmBtn rates, exitBtn quits)");
        Label(Dialog<NotEnoughGoldDlg>(anchor, "NotEnoughGoldDlg", "confirmBtn", "cancelBtn").gameObject, "Text", "Not enough gold. Get free gold? (confirmBtn)");
        Loading(anchor);
        Make("Audio").AddComponent<IceAudio>();
    }

    static void Loading(GameObject parent)
    {
        var loading = Make("Loading", parent);
        Label(loading, "Num", "0%");
        loading.AddComponent<Loading>();
    }

    static void BuildGame()
    {
        var camera = Make("GameCamera", null, 0, 8, -10);
        camera.AddComponent<Camera>();
        var game = camera.AddComponent<Game>();
        var police = Box("PoliceCar", null, 2, 1.5f, 4);
        police.AddComponent<AudioSource>();
        game.policeCar = police.transform;
        Make("GameScene").AddComponent<GameScene>();
        Make("Audio").AddComponent<IceAudio>();

        var ui = Make("GameUI");
        Make("Blood", Make("BloodEffect", ui)).AddComponent<UISprite>();
        Make("Background", Button(ui, "BtnBrake")).AddComponent<UISlicedSprite>();
        Make("Life", ui).transform.localScale = new Vector3(4, 1, 1);
        foreach (var n in new[] { "DistanceTxt", "ScoreTxt", "TimeTxt", "SpeedTxt" }) Label(ui, n, "0");
        Make("ScoreTimes", ui).AddComponent<UISpriteAnimation>();
        Make("RightAcc", ui).AddComponent<UISlider>();
        Make("LeftAcc", ui).AddComponent<UISlider>();
        Make("Pointer", ui);
        Make("IconMagnet", ui).AddComponent<UISprite>();
        Make("IconSuper", ui).AddComponent<UISprite>();

        ui.AddComponent<GameUI>();
        var dlg = Make("GameDlg", Make("Anchor", Make("Camera", ui)));
        Loading(dlg);

        var countDown = Make("CountDown", dlg);
        Label(countDown, "Hint", "Tap to start");
        var nums = new List<GameObject>();
        foreach (var n in new[] { "3", "2", "1" })
        {
            var num = Make("Num" + n, countDown);
            num.AddComponent<UISprite>();
            Label(num, "Label", n);
            nums.Add(num);
        }
        countDown.AddComponent<CountDownShow>().nums = nums;

        var pause = Dialog<PauseDlg>(dlg, "DlgPause", "Continue", "Menu", "Restart");
        pause.btns = pause.transform.children.ToList();
        pause.CountDown = countDown;
        SoundButton(pause.gameObject);

        var overObj = Make("DlgOver", dlg);
        var panel = Box("Panel", overObj, 1200, 800, 1);
        var high = Make("HighScore", panel);
        foreach (var n in new[] { "Distance", "Score", "Time", "Gold" }) Label(high, n);
        var submit = Make("SubmitScore", panel);
        Label(submit, "Score");
        Box("EnterName", submit, 300, 40, 1).AddComponent<UIInput>();
        Button(submit, "Yes");
        Button(submit, "No");
        Button(panel, "Box");
        var btns = new[] { "Menu", "Restart", "Solo", "Submit" }.Select(n => Button(high, n).transform).ToList();
        SoundButton(overObj);
        var over = overObj.AddComponent<OverDlg>();
        over.btns = btns;
        over.pauseDlg = pause.gameObject;
        over.countDownDlg = countDown;
    }

    static void SoundButton(GameObject parent)
    {
        Button(parent, "SoundBtn", "").AddComponent<SoundButton>();
    }

    /// <summary>The prefabs Resources.Load serves; null for any other path.</summary>
    public static GameObject Prefab(string path)
    {
        var name = path.Substring(path.IndexOf('/') + 1);
        if (path.StartsWith("Car/MyCar"))
        {
            var car = Box(name, null, 2, 1.5f, 4);
            car.transform.position = new Vector3(0, 0, 10);
            Make("gas1", car);
            Make("gas2", car);
            var wheels = Make("CarWheel", car);
            for (int i = 0; i < 4; i++) Make("Wheel" + i, wheels);
            wheels.AddComponent<CarWheel>().wheels = wheels.transform.children.ToArray();
            return car;
        }
        if (path == "Car/NpcCar")
        {
            var npc = Box(name, null, 2, 1.5f, 4);
            npc.AddComponent<NpcCar>();
            return npc;
        }
        int type = System.Array.IndexOf(new[] { "Item/Coin", "Item/Magnet", "Item/Shield", "Item/Life" }, path);
        if (type < 0)
            return path == "Road/Road" ? Box(name, null, 16, 0.1f, 100) : null;
        var item = Box(name, null, 1.5f, 1.5f, 1.5f);
        item.AddComponent<Item>().Type = type;
        return item;
    }
}
