/*
 * Runs the tap-to-start countdown before a round. Show slides the hint in from the right and keeps
 * Update disabled until that slide ends, so taps during the slide do nothing. The first tap while
 * the game is not paused sets both static flags and slides the hint off. ShowNum then plays each
 * entry of nums in turn: it drops the number in, fades it out and moves on to the next. After the
 * last number the popup hides, which sends START_GAME, and isCountDown is cleared, but
 * startCountDown stays true until another dialog resets it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using IceEngine.Core;
using IceEngine.Interfaces;
using IceEngine.Patterns;
using Object = UnityEngine.Object;

/// <summary>
/// Tap-to-start countdown popup. startCountDown is read by other dialogs, so it outlives any one
/// instance and must be reset by whoever restarts a round.
/// </summary>
public class CountDownShow:BasePopupUI{
    private Transform hint;
    public static bool startCountDown = false;
    public static bool isCountDown = false;

    public List<GameObject> nums;

    public override void Show(){
        base.Show();
        enabled = false;

        hint = transform.FindChild("Hint");
        hint.position = new Vector3(1000, 0, 0);
        Go.to(hint, 0.4f, new GoTweenConfig().position(new Vector3(-70, 0, 0)).setEaseType(GoEaseType.BackOut).onComplete(c => {
            enabled = true;
            hint.position -= Vector3.forward;
        }));

        foreach (var num in nums)
            num.SetActiveRecursively(false);
    }

    public override void Hide(){
        base.Hide();
        Facade.Instance.SendNotification(Notifications.START_GAME);
    }

    private void Update(){
        if (!parentEnabled)
        {
            parentEnabled = true;
        }

        // Checking startCountDown means only the first tap starts a countdown, and later taps are
        // ignored until the flag is set back to false.
        if (!Global.m_gamePause &&!startCountDown && Input.GetMouseButtonDown(0))
            StartCountDown();
    }

    private void StartCountDown(){
        isCountDown = true;
        startCountDown = true;
        Go.to(hint, 0.3f, new GoTweenConfig().position(new Vector3(-4000, 0, 0)).setEaseType(GoEaseType.BackIn).onComplete(c => {
            ShowNum(0);
            Facade.Instance.SendNotification(Notifications.PLAY_SOUND, Global.AU_GAME.start);
        }));
    }

    private void ShowNum(int idx){
        // nums must hold at least one entry, because the chain starts by indexing nums[0]
        // directly.
        nums[idx].SetActiveRecursively(true);
        var trans = nums[idx].transform;
        trans.position = new Vector3(0, 1000, 0);
        var sp = trans.GetComponent<UISprite>();
        sp.alpha = 1;
        Go.to(trans, 0.6f, new GoTweenConfig().position(Vector3.zero).setEaseType(GoEaseType.BounceOut).onComplete(c => {
            Go.to(sp, 0.3f, new GoTweenConfig().floatProp("alpha", 0).onComplete(cc => {
                trans.gameObject.SetActiveRecursively(false);
                // The pre-increment moves to the next entry. With three nums the chain shows
                // indices 0, 1 and 2, then hides the popup.
                if (++idx < nums.Count)
                    ShowNum(idx);
                else{
                    Hide();
                    CountDownShow.isCountDown = false;
                }
            }));
        }));
    }
}
