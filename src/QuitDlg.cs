/*
 * Quit confirmation dialog. Confirm hides the dialog and opens the vote page when voting is
 * enabled in the config. Exit hides the banner and interstitial ads and quits the application.
 * More opens the more-games page.
 */
using UnityEngine;
using IceEngine.Patterns;
using IceEngine.Interfaces;

public class QuitDlg : ConfirmDlg
{
    protected override void OnConfirm()
    {
        Hide();
        if (TaltetixConf.voteOn)
        {
            Application.OpenURL(TaltetixConf.voteUrl);
        }
    }

    protected void OnExit()
    {
        TaltetixFacade.Instance.HideAd(AD_MODE.AMOB_BANNER);
        TaltetixFacade.Instance.HideAd(AD_MODE.AMOB_INTERTITIAL);
        Application.Quit();
    }

    /// <summary>
    /// Dispatches on the clicked object's name; any other name only plays the click sound.
    /// </summary>
    public override void OnBtnClick()
    {
        Facade.Instance.SendNotification(Notifications.PLAY_SOUND, Global.AU_MAIN.click);
        GameObject g = UICamera.lastHit.collider.gameObject;
        switch (g.name)
        {
            case "confirmBtn":
                OnConfirm();
                break;
            case "cancelBtn":
                OnCancel();
                break;
            case "exitBtn":
                OnExit();
                break;
            case "moreBtn":
                TaltetixFacade.Instance.ShowMoreGame(true);
                break;
        }
    }
}
