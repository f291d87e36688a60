/*
 * Pause popup. Show sets the global pause flag, records the buttons' starting positions on first
 * use, syncs the sound button with the saved setting, hides the countdown and freezes time half a
 * second later. Continue clears the pause and restores time; it closes the whole parent if a
 * countdown already started, and otherwise asks for a new countdown. Menu and Restart restore time
 * before leaving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IceEngine.Interfaces;
using IceEngine.Patterns;
using IceEngine.Utils;

public class PauseDlg:BasePopupUI{
    public GameObject CountDown;
    public List<Transform> btns;

    List<Vector3> originPositions;

    private void Awake(){
        enabled = false;
        addShowList = false;
    }

    /// <summary>
    /// The getter reports whether the game object is active rather than the base value, while
    /// writes still go to the base.
    /// </summary>
    protected override bool selfEnabled
    {
        get
        {
            return gameObject.active;
        }
        set{
            base.selfEnabled = value;
        }
    }

    public override void Show(){
        Global.m_gamePause = true;
        if (originPositions == null)
        {
            originPositions = new List<Vector3>();
            foreach (Transform trans in btns)
            {
                originPositions.Add(trans.position);
            }
        }
        Go.killAllTweensWithTarget(transform);
        base.Show();
        transform.FindChild("SoundBtn").GetComponent<SoundButton>().soundOff = LocalDB.soundOff;
        if (CountDown != null && CountDown.activeSelf) CountDown.SetActive(false);


        // WaitForSeconds counts scaled time, so the delay can finish only because timeScale is
        // still nonzero here. After it, the game stays frozen until a button sets timeScale back
        // to 1.
        StartCoroutine(PauseTime(0.5f));
        transform.FindChild("SoundBtn").GetComponent<SoundButton>().soundOff = LocalDB.soundOff;
    }

    IEnumerator PauseTime(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Time.timeScale = 0;
    }

    private void OnClick()
    {
        var facade = IceEngine.Patterns.Facade.Instance;
        facade.SendNotification(Notifications.PLAY_SOUND, Global.AU_MAIN.click);
        GameObject g = UICamera.lastHit.collider.gameObject;
        switch (g.name)
        {
            case "Continue":
                // If startCountDown is false the round never started, so resuming goes back
                // through the countdown.
                if (CountDownShow.startCountDown)
                {
                    transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    IceEngine.Patterns.Facade.Instance.SendNotification(Notifications.SHOW_COUNTDOWN);
                    transform.gameObject.SetActive(false);
                }
                Global.m_gamePause = false;
                Time.timeScale = 1;
                break;
            case "Menu":
                Time.timeScale = 1;
                transform.parent.gameObject.SetActive(false);
                facade.SendNotification(Notifications.SHOW_MAIN);
                break;
            case "Restart":
                CountDownShow.startCountDown = false;
                Time.timeScale = 1;
                transform.gameObject.SetActive(false);
                facade.SendNotification(Notifications.RESTART_GAME);
                break;
        }
    }
}
