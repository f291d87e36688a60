/*
 * Looks up the menu screens once when the mediator is registered and detaches the dialogs. It then
 * turns each notification it lists into a click sound, a screen shown or the game scene loaded.
 * The main menu is only ever switched back on here; the dialogs are shown through their own Show
 * or ShowOn. The saved sound setting is copied into the audio player at registration.
 */
using System.Collections.Generic;
using UnityEngine;
using IceEngine.Interfaces;
using IceEngine.Patterns;

/// <summary>
/// The menu's mediator: plays the menu sounds and shows the screens the menu and its dialogs ask for.
/// </summary>
public class UIMediator : Mediator
{
    private IceAudio audio;
    private GameObject menu;
    private HelpDlg help;
    private RankDlg rank;
    private SelectCarDlg selectCar;
    private QuitDlg quit;
    private NotEnoughGoldDlg notEnoughGold;
    private Loading loading;

    public override void OnRegister()
    {
        // The screens are found under the UI anchor, then detached until they are shown.
        Transform anchor = GameObject.Find("/UI Root/Camera/Anchor").transform;
        menu = anchor.FindChild("MainMenu").gameObject;
        help = anchor.FindChild("HelpDlg").GetComponent<HelpDlg>();
        rank = anchor.FindChild("RankDlg").GetComponent<RankDlg>();
        selectCar = anchor.FindChild("SelectCarDlg").GetComponent<SelectCarDlg>();
        quit = anchor.FindChild("QuitDlg").GetComponent<QuitDlg>();
        notEnoughGold = anchor.FindChild("NotEnoughGoldDlg").GetComponent<NotEnoughGoldDlg>();
        loading = anchor.FindChild("Loading").GetComponent<Loading>();

        help.RemoveSelf();
        rank.RemoveSelf();
        selectCar.RemoveSelf();
        quit.RemoveSelf();
        notEnoughGold.RemoveSelf();
        loading.RemoveSelf();

        audio = Object.FindObjectOfType(typeof(IceAudio)) as IceAudio;
        // Reads LocalDB.soundOff as it stands; before LocalDB.Init has run this static is still
        // false.
        audio.SoundOff = LocalDB.soundOff;
    }

    /// <summary>
    /// Only these ids are passed to HandleNotification; any other notification sent through the
    /// facade skips this mediator.
    /// </summary>
    public override IList<int> ListNotificationInterests()
    {
        return new List<int>
        {
            Notifications.PLAY_SOUND,
            Notifications.SHOW_MAIN,
            Notifications.SHOW_HELP,
            Notifications.SHOW_RANK,
            Notifications.SHOW_SELECT_CAR,
            Notifications.SHOW_RATE,
            Notifications.SHOW_NOT_ENOUGH_GOLD,
            Notifications.LOAD_GAME,
        };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case Notifications.PLAY_SOUND:
                // The body must be a boxed int, such as Global.AU_MAIN.click; any other type
                // throws when unboxed.
                audio.Play((int)notification.Body);
                break;
            case Notifications.SHOW_MAIN:
                menu.SetActive(true);
                break;
            case Notifications.SHOW_HELP:
                help.Show();
                break;
            case Notifications.SHOW_RANK:
                rank.Show();
                break;
            case Notifications.SHOW_SELECT_CAR:
                selectCar.Show();
                break;
            case Notifications.SHOW_RATE:
                // The body is the object the quit dialog is placed over.
                quit.ShowOn((GameObject)notification.Body);
                break;
            case Notifications.SHOW_NOT_ENOUGH_GOLD:
                // The not-enough-gold dialog is always shown over the car screen, whatever sent
                // the notice.
                notEnoughGold.ShowOn(selectCar.gameObject);
                break;
            case Notifications.LOAD_GAME:
                // LocalDB.save reads rankList.Count, so LocalDB.Init must have run before this
                // notice arrives.
                LocalDB.save();
                loading.Load("Game");
                break;
        }
    }
}
