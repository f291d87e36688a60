/*
 * Game-over dialog built on the pause dialog. Show requests an interstitial ad, wraps the
 * high-score and submit sub-panels on first use, drops the panel in from above and keeps a box
 * pulsing while the background is active. The panel slides left by half its collider width to show
 * the submit section and slides back to show the scores. Menu and Restart restore the time scale
 * before leaving, and Yes saves the score under the typed name. HighScore and SubmitScore fill
 * their labels from the HUD instance each time they are activated.
 */
using System;
using UnityEngine;
using IceEngine.Patterns;
using IceEngine.Interfaces;
using Object = UnityEngine.Object;

public class OverDlg:PauseDlg{
    public GameObject pauseDlg;
    public GameObject countDownDlg;
    public static bool isOver = false;
    private HighScore high;
    private SubmitScore submit;
    private Transform panel;
    /// <summary>
    /// Collider width of the panel, measured on the first Show. The submit slide moves the panel by
    /// half of this width.
    /// </summary>
    private float panelWidth;
    private Transform Box;

    public override void Show()
    {
        TaltetixFacade.Instance.ShowAd(AD_MODE.AMOB_INTERTITIAL, AD_POS.POS_1);
        
        background.active = true;
        // The wrappers and the box are looked up only once, and later shows reuse them.
        if (panel == null)
        {
            panel = transform.Find("Panel");
            high = new HighScore(panel.Find("HighScore"));
            submit = new SubmitScore(panel.Find("SubmitScore"));
            Box = panel.Find("Box");
        }
        panel.gameObject.active = true;

        // A value of zero or less means the width has not been measured yet.
        if (panelWidth <= 0)
            panelWidth = panel.GetComponent<BoxCollider>().bounds.size.x;

        HideSubmit();

        high.active = true;

        panel.position = new Vector3(0, 1400, 0);
        // base.Show runs only after the drop-in finishes, so the pause flag is set and the delayed
        // time freeze starts only once the panel has landed.
        Go.to(panel, 0.3f, new GoTweenConfig().position(Vector3.zero).setEaseType(GoEaseType.BackOut).onComplete(c => base.Show()));

        ShowBoxAnim();
        // Hides the pause and countdown dialogs so they do not sit on top of the game-over panel.
        if (pauseDlg.activeSelf) pauseDlg.SetActive(false);
        if (countDownDlg != null && countDownDlg.activeSelf) countDownDlg.SetActive(false);
    }

    public override void Hide()
    {
        // Stops the box pulse before sliding the panel back up.
        Go.killAllTweensWithTarget(Box);
        Go.to(panel, 0.3f, new GoTweenConfig().position(new Vector3(0, 1400, 0)));
        base.Hide();
    }

    public void ShowBoxAnim()
    {
        Box.gameObject.active = true;
        // Scales the box to 100x90 and then to 100x110, repeating through recursion for as long as
        // the background is active. Once the background is inactive, the next step deactivates the
        // box and the loop ends.
        Box.scaleTo(0.3f, new Vector3(100, 90, 1)).setOnCompleteHandler(c =>
        {
            if (background.active)
            {
                Box.scaleTo(0.3f, new Vector3(100, 110, 0)).setOnCompleteHandler(cc =>
                {
                    ShowBoxAnim();
                });
            }else{
                Box.gameObject.active = false;
            }
        });
    }

    private void Update(){
       // Escape loads the Menu scene directly. Every frame while this dialog is active, the pause
       // dialog is also kept switched off.
       if(Input.GetKeyDown(KeyCode.Escape)){
           Application.LoadLevel("Menu");
       }
       if(transform.gameObject.activeSelf)  pauseDlg.SetActive(false);
    }

    public bool isShow()
    {
        return gameObject && gameObject.active;
    }

    private void OnClick()
    {
        var facade = IceEngine.Patterns.Facade.Instance;
        facade.SendNotification(Notifications.PLAY_SOUND, Global.AU_MAIN.click);
        GameObject g = UICamera.lastHit.collider.gameObject;
        switch (g.name)
        {
            case "Menu":
                Time.timeScale = 1;
                Hide();
                facade.SendNotification(Notifications.SHOW_MAIN);
                break;
            case "Restart":
                // Clearing the flag lets the next countdown start on a tap. The time scale is
                // restored because base.Show sets it to 0 half a second after the panel lands.
                CountDownShow.startCountDown = false;
                Time.timeScale = 1;
                transform.parent.gameObject.SetActiveRecursively(false);
                facade.SendNotification(Notifications.RESTART_GAME);
                break;
            case "Solo":
                Debug.Log("solo");
                Application.OpenURL("http://games.example/mobile/route.php?id=12");
                TaltetixFacade.Instance.TrackEvent("SOLO","VIEW",0L);
                break;
            case "Submit":
                ShowSubmit();
                break;
            case "Yes":
                Commit();
                break;
            case "No":
                HideSubmit();
                break;
            case "Box":
                TaltetixFacade.Instance.ShowAd(AD_MODE.AMOB_INTERTITIAL, AD_POS.POS_2);
                break;
        }
    }

    void OnStartEnter()
    {
        // Clears the name field, removing the ENTER NAME placeholder, so the player types into an
        // empty field.
        submit.ClearEnterField();
    }

    void ShowSubmit(){
        submit.active = true;
        // The submit part appears at once, the panel slides left by half its width, and the
        // high-score part is hidden only after the slide ends.
        Go.to(panel, 0.3f, new GoTweenConfig().position(new Vector3(-panelWidth * 0.5f, 0, 0))).setOnCompleteHandler(c =>
        {
            high.active = false;
        });
    }

    void HideSubmit(){
        // The high-score part shows immediately, while the submit part is hidden only after the
        // panel has slid back to 1% of its width right of centre (x = 8 for a width of 800).
        Go.to(panel, 0.3f, new GoTweenConfig().position(new Vector3(panelWidth * 0.01f, 0, 0))).setOnCompleteHandler(c =>
        {
            submit.active = false;
        });
        high.active = true;
    }

    void Commit()
    {
        HideSubmit();
        string name = submit.name;
        // The placeholder text, an empty string and null all save as Player1. The saved score is
        // taken from the HUD.
        LocalDB.addScore((name == "ENTER NAME" || name == string.Empty || name == null) ? "Player1" : name, GameUI.instance.score);
    }
}

/// <summary>
/// Wrapper for the high-score sub-panel. Activating it copies distance, score, formatted time and
/// total gold into its labels.
/// </summary>
class HighScore
{
    public Transform trans;

    public HighScore(Transform trans)
    {
        this.trans = trans;
    }

    public virtual bool active
    {
        get { return trans.gameObject.active; }
        set
        {
            trans.gameObject.SetActiveRecursively(value);
            if (value){
                var gui = GameUI.instance;
                trans.FindChild("Distance").GetComponent<UILabel>().text = gui.distance.ToString();
                trans.FindChild("Score").GetComponent<UILabel>().text = gui.score.ToString();
                trans.FindChild("Time").GetComponent<UILabel>().text = gui.timeStr;
                trans.FindChild("Gold").GetComponent<UILabel>().text = LocalDB.gold.ToString();
            }
        }
    }

    public Vector3 position
    {
        get { return trans.position; }
        set { trans.position = value; }
    }
}

/// <summary>
/// Submit variant of the wrapper. Activation fills only the score and resets the name field to the
/// ENTER NAME placeholder, which Commit treats as no name.
/// </summary>
class SubmitScore:HighScore{
    public SubmitScore(Transform trans)
        : base(trans){
    }

    public override bool active
    {
        set
        {
            trans.gameObject.SetActiveRecursively(value);
            if (value)
            {
                trans.FindChild("Score").GetComponent<UILabel>().text = GameUI.instance.score.ToString();
                trans.FindChild("EnterName").GetComponent<UIInput>().text = "ENTER NAME";
            }
                
        }
    }

    public void ClearEnterField()
    {
        trans.FindChild("EnterName").GetComponent<UIInput>().text = string.Empty;
    }

    public string name { get
    {
        // Returns the input's current text, including the placeholder if the player has not typed
        // anything.
        return trans.FindChild("EnterName").GetComponent<UIInput>().text;
    } }
}
