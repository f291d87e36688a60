/*
 * Help screen. Any click plays the click sound, and a click on the back button requests the main
 * menu and hides the screen.
 */
using IceEngine.Core;
using UnityEngine;
using IceEngine.Patterns;
using IceEngine.Utils;
using IceEngine.Interfaces;

public class HelpDlg : BaseUI
{
    private void OnClick()
    {
        Facade.Instance.SendNotification(Notifications.PLAY_SOUND, Global.AU_MAIN.click);
        GameObject g = UICamera.lastHit.collider.gameObject;
        if(g.name.Equals("backBtn"))
        {
            Facade.Instance.SendNotification(Notifications.SHOW_MAIN);
            Hide();
        }
    }
}
