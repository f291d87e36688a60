/*
 * Runs the main menu scene. Start initialises local storage, subscribes to free-gold events when
 * the platform offers them (or removes the free button when it does not), registers the UI
 * mediator, clears the countdown flag and slides the buttons in. Clicks are routed by object name
 * to notifications that open other screens, usually deactivating the menu and adjusting the banner
 * ad. FixedUpdate spins the wheel transform whenever it is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    private string[] btnNames = new string[]{
        "play",
        "help",
        "more",
        "rank"
    };

    private List<Transform> btns;

    private Transform wheel;

    /// <summary>
    /// This is added on every fixed step, so the spin speed follows the physics step rate. At
    /// Unity's default of 50 steps a second it comes to 1500 degrees a second.
    /// </summary>
    private Vector3 rotate = new Vector3(0, 0, -30f);

    void FixedUpdate(){
        if (this.wheel != null)
        {
            wheel.localEulerAngles += rotate;
        }
    }

    /// <summary>
    /// Credits gold only for positive amounts, saves immediately and shows a toast with the amount
    /// received.
    /// </summary>
    static void GetFreeCoin(int gold){
        if (gold > 0)
        {
            LocalDB.gold += gold;
            LocalDB.save();
            TaltetixFacade.Instance.Toast("You have got $" + gold + ".");
        }
    }

    // Use this for initialization
    void Start()
    {
        LocalDB.Init();
        BaseUI.ClearShowList();
        
        if (TaltetixFacade.Instance.HasFreeCoin())
        {
            // Removing the handler before adding it keeps a single subscription when the menu
            // scene starts again, so one event never credits gold twice.
            FacadeListener.GetFreeGoldSuccessEvent -= GetFreeCoin;
            FacadeListener.GetFreeGoldSuccessEvent += GetFreeCoin;
        }

        LocalDB.save();

        IceEngine.Patterns.Facade.Instance.RegisterMediator(new UIMediator());

        Application.targetFrameRate = 60;

        if (!TaltetixFacade.Instance.HasFreeCoin())
        {
            Transform btnFree = transform.FindChild("free");
            if (btnFree != null)
            {
                Destroy(btnFree.gameObject);
            }
        }

        // The button list is built only once, in btnNames order.
        if (btns == null)
        {
            Transform trans = transform;
            btns = new List<Transform>();
            foreach (string name in btnNames)
            {
                btns.Add(trans.FindChild(name));
            }
        }

        // Clears the countdown flag so that the next round's tap-to-start popup accepts a tap
        // again.
        CountDownShow.startCountDown = false;

        showBtns();
        ShowBanner();
    }

    public void ShowBanner(){
        TaltetixFacade.Instance.HideAd(AD_MODE.AMOB_BANNER);
        // Hides the banner now and shows it again from the timer callback.
        IceTimer.Start(2, 1, null, () =>
        {
            TaltetixFacade.Instance.ShowAd(AD_MODE.AMOB_BANNER);
        }, true);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)){
            TaltetixFacade.Instance.OnQuit();
        }
    }

    private void OnClick()
    {
        var facade = IceEngine.Patterns.Facade.Instance;
        facade.SendNotification(Notifications.PLAY_SOUND, Global.AU_MAIN.click);
        GameObject g = UICamera.lastHit.collider.gameObject;
        switch (g.name)
        {
            case "play":
                facade.SendNotification(Notifications.SHOW_SELECT_CAR);
                ShowBanner();
                gameObject.SetActive(false);
                break;
            case "help":
                gameObject.SetActive(false);
                facade.SendNotification(Notifications.SHOW_HELP);
                TaltetixFacade.Instance.HideAd(AD_MODE.AMOB_BANNER);
                break;
            case "more":
                TaltetixFacade.Instance.ShowMoreGame(true);
                break;
            case "rank":
                facade.SendNotification(Notifications.SHOW_RANK);
                TaltetixFacade.Instance.HideAd(AD_MODE.AMOB_BANNER);
                gameObject.SetActive(false);
                break;
            // rate is not in btnNames, so it is neither looked up nor slid in, but a click on an
            // object with that name is still handled here.
            case "rate":
                facade.SendNotification(Notifications.SHOW_RATE, gameObject);
                break;
        }
    }

    private void showBtns()
    {
        Vector3 pos = Vector3.zero;
        int i = 0;
        foreach (Transform trans in btns)
        {
            pos = trans.position;
            // Even-indexed buttons start at x = 1500 and odd-indexed ones at -1500, so play and
            // more come in from the right and help and rank from the left. Each then tweens to x =
            // 0 in 0.5 seconds.
            if (i % 2 == 0)
            {
                pos.x = 1500;
            }
            else
            {
                pos.x = -1500;
            }
            trans.position = pos;
            pos.x = 0;
            Go.to(trans, 0.5f, new GoTweenConfig().position(pos).setEaseType(GoEaseType.CubicIn));
            i++;
        }
    }
}
