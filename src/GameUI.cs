/*
 * Drives the in-game HUD. Start caches the child widgets by name, publishes itself through the
 * static instance field and registers the game mediator; after that, gameplay code writes values
 * through the properties. Each setter draws its value straight into a label, slider, sprite frame
 * or bar scale. Score and distance are read back by parsing label text, so the labels are the only
 * place those values are stored. Reset and StartGame tween speed up to the start speed. The magnet
 * and god icons pair a Show call with a timed Hide, and both also toggle a flag in Global.
 */
using UnityEngine;
using IceEngine.Core;
using IceEngine.Utils;
using Object = UnityEngine.Object;
using IceEngine.Patterns;
using IceEngine.Interfaces;

public class GameUI : MonoBehaviour
{
    /// <summary>
    /// Set in Start. The game-over panels read score, distance and time through this field, so it
    /// is null until the HUD has started.
    /// </summary>
    public static GameUI instance = null;

    private GameObject bloodEffect;
    private int selectCar;
    private UISpriteAnimation _scoreTimes;
    private UILabel _score;
    private UILabel _distance;
    private UILabel _time;
    private UILabel _speed;
    private Transform _life;
    private UISlider leftAcc, rightAcc;
    private Transform pointer;
    private UISprite magnet, god;
    private UIButton brake;

    private int _timeNum;
    private int _lifeNum;
    private float _speedNum;
    /// <summary>
    /// Width of one life unit, a quarter of the bar's starting x scale. The life setter multiplies
    /// it by the life count to resize the bar.
    /// </summary>
    private float _lifeDeltaW = 0;

    // Use this for initialization
    void Start()
    {
        instance = this;
        BaseUI.ClearShowList();
        Transform trans = transform;

        bloodEffect = trans.FindChild("BloodEffect").gameObject;
        brake = trans.FindChild("BtnBrake").GetComponent<UIButton>();
        _life = trans.FindChild("Life");
        // Assumes the bar starts at full length for four lives. For example, a starting x scale of
        // 200 gives 50 per life.
        _lifeDeltaW = _life.localScale.x / 4;
        _distance = trans.FindChild("DistanceTxt").GetComponent<UILabel>();
        _score = trans.FindChild("ScoreTxt").GetComponent<UILabel>();
        _time = trans.FindChild("TimeTxt").GetComponent<UILabel>();
        _speed = trans.FindChild("SpeedTxt").GetComponent<UILabel>();
        _scoreTimes = trans.FindChild("ScoreTimes").GetComponent<UISpriteAnimation>();
        rightAcc = trans.FindChild("RightAcc").GetComponent<UISlider>();
        leftAcc = trans.FindChild("LeftAcc").GetComponent<UISlider>();
        pointer = trans.FindChild("Pointer");
        magnet = trans.FindChild("IconMagnet").GetComponent<UISprite>();
        god = trans.FindChild("IconSuper").GetComponent<UISprite>();

        Facade.Instance.RegisterMediator(new GameMediator());
    }

    private void Update()
    {
        // Escape or Home toggles pause, and pausing also requests an interstitial ad.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home)){
            if (Global.m_gamePause)
                Facade.Instance.SendNotification(Notifications.RESUME_GAME);
            else{
                Facade.Instance.SendNotification(Notifications.PAUSE_GAME);
                TaltetixFacade.Instance.ShowAd(AD_MODE.AMOB_INTERTITIAL, AD_POS.POS_3);
            }
        }
    }

    public void Reset(bool resetAll = true)
    {
        Global.isShowMagnet = false;
        magnet.gameObject.SetActiveRecursively(false);
        Global.isShowGod = false;
        god.gameObject.SetActiveRecursively(false);

        // Sets the multiplier sprite back to frame 0.
        scoreTimes = 1;
        ShowBlood(0);

        // When resetAll is false, time, score and distance keep their values. Only the icons, the
        // multiplier, the blood overlay, the brake and the speed are reset.
        if (resetAll)
        {
            time = 0;
            score = 0;
            distance = 0;
        }
        brakeEnabled = true;
        // Speed is zeroed first so that the tween below ramps from 0 up to the start speed over 2
        // seconds.
        speed = 0;
        Go.to(this, 2, new GoTweenConfig().floatProp("speed", Global.START_CAR_SPEED.z));
    }

    public void StartGame()
    {
        // Caches the chosen car index. The speed setter uses it to pick that car's top speed and
        // needle rate.
        selectCar = LocalDB.selectCar;
        brakeEnabled = true;
        Go.to(this, 2, new GoTweenConfig().floatProp("speed", Global.START_CAR_SPEED.z));
    }

    public void ShowBlood(float alpha = 1)
    {
        if (bloodEffect == null)
            return;
        // Any positive alpha shows the overlay and applies that alpha to every child sprite. Zero
        // or less hides the overlay.
        if (alpha > 0)
        {
            if (!bloodEffect.active)
            {
                bloodEffect.SetActiveRecursively(true);
            }
            UISprite[] bloods = bloodEffect.GetComponentsInChildren<UISprite>();
            foreach (var obj in bloods)
            {
                obj.alpha = alpha;
            }
        }
        else
        {
            if (bloodEffect.active)
            {
                bloodEffect.SetActiveRecursively(false);
            }
        }
    }


    public int score
    {
        // The label text is the only store for the score, so this getter throws if the text is not
        // an integer.
        get { return int.Parse(_score.text); }
        set { _score.text = value.ToString(); }
    }

    public int scoreTimes{
        // Animation frames are zero-based while the multiplier starts at 1, so a multiplier of 3
        // shows frame 2.
        get { return _scoreTimes.currentFrame + 1; }
        set { _scoreTimes.gotoAndStop(value - 1); }
    }

    public int distance
    {
        get { return int.Parse(_distance.text); }
        set { _distance.text = value.ToString(); }
    }

    public float speed
    {
        get { return _speedNum; }
        set
        {
            // Unchanged values and writes with a negative car index are skipped. Before StartGame
            // selectCar is still 0, so the first car's maximum applies.
            if (_speedNum == value || selectCar < 0)
                return;

            // Values above the selected car's maximum are clamped to that maximum.
            float max = Global.MAX_CAR_SPEED[selectCar];

            _speedNum = (value > max) ? max : value;

            Vector3 angle = pointer.eulerAngles;
            // The needle angle falls from 90 degrees as speed rises. For example, speed 50 with a
            // rate of 1.5 gives 90 - 75 = 15 degrees.
            angle.z = 90 - _speedNum * Global.SPEED_RATE[selectCar];
            pointer.eulerAngles = angle;
            _speed.text = ((int)_speedNum).ToString();

            // Reuses value to hold the fraction of top speed that fills both acceleration sliders.
            // For example, 60 out of a maximum of 120 gives 0.5.
            value = _speedNum / max;
            leftAcc.sliderValue = value;
            rightAcc.sliderValue = value;
        }
    }

    public int time
    {
        get { return _timeNum; }
        set
        {
            if (_timeNum == value)
                return;

            _timeNum = value;

            // time is held in milliseconds, and the label shows it as text formatted by TimeUtil.
            _time.text = TimeUtil.FormatMilliSecondsToString(_timeNum);
        }
    }

    /// <summary>
    /// The game-over high-score panel reads this formatted text directly.
    /// </summary>
    public string timeStr { get { return _time.text; } }

    public int life
    {
        get
        {
            return _lifeNum;
        }
        set
        {
            if (_lifeNum == value)
                return;

            // Clamps to the range 0 to 4 (6 becomes 4, -1 becomes 0), then sets the bar width to
            // that many life units.
            _lifeNum = (value > 4) ? 4 : ((value < 0) ? 0 : value);
            Vector3 scale = _life.localScale;
            _life.localScale = new Vector3(_lifeNum * _lifeDeltaW, scale.y, scale.z);
        }
    }

    private void OnClick()
    {
        // Identifies the clicked button by the name of the object the UI camera last hit.
        GameObject g = UICamera.lastHit.collider.gameObject;
        switch (g.name)
        {
            case "BtnBrake":
                Game.Instance.Brake();
                break;
        }
    }

    
    public void ShowMagnet()
    {
        // Killing pending tweens cancels any HideMagnet still running, so its completion callback
        // can no longer hide the icon that was just shown.
        Go.killAllTweensWithTarget(magnet.gameObject.transform);
        magnet.MakePixelPerfect();
        magnet.alpha = 1;
        magnet.gameObject.SetActiveRecursively(true);
        Global.isShowMagnet = true;
    }

    public void HideMagnet(float duration)
    {
        // Grows the icon to scale 1.2 over the given duration, then deactivates it and clears the
        // flag. MakePixelPerfect in ShowMagnet restores the scale this tween changes.
        Go.to(magnet.gameObject.transform, duration, new GoTweenConfig().scale(1.2f).onComplete(c =>
        {
            magnet.gameObject.SetActiveRecursively(false);
            Global.isShowMagnet = false;
        }));
    }

    public void ShowGod()
    {
        Go.killAllTweensWithTarget(god.gameObject.transform);
        god.MakePixelPerfect();
        god.alpha = 1;
        god.gameObject.SetActiveRecursively(true);
        Global.isShowGod = true;
    }

    public void HideGod(float duration, System.Action callback)
    {
        // Works like HideMagnet, and after the icon is gone it runs the callback if one was given.
        Go.to(god.gameObject.transform, duration, new GoTweenConfig().scale(1.2f).onComplete(c =>
        {
            god.gameObject.SetActiveRecursively(false);
            Global.isShowGod = false;
            if (callback != null)
                callback();
        }));
    }

    /// <summary>
    /// Write-only property. It enables or disables the button's collider so clicks register or
    /// stop, and fades the button's sliced sprite in or out over 0.3 seconds.
    /// </summary>
    public bool brakeEnabled { set
    {
        brake.GetComponent<BoxCollider>().enabled = value;
        UISlicedSprite bs = brake.GetComponentInChildren<UISlicedSprite>();
        Go.to(bs, 0.3f, new GoTweenConfig().floatProp("alpha", value ? 1 : 0));
        } }
}
