// Stand-in for the ad SDK: every call prints one line and changes nothing else, but OnQuit, which
// quits the application. No free-coin offer is made unless a test sets freeCoinOffered.
using System;
using UnityEngine;

public enum AD_MODE { AM_SELF, AMOB_BANNER, AMOB_INTERTITIAL }

public enum AD_POS { AP_TOP_BANNER, POS_1, POS_2, POS_3 }

public class TaltetixFacade
{
    public static readonly TaltetixFacade Instance = new TaltetixFacade();
    public bool freeCoinOffered;

    internal static void Say(string call) { Debug.Log("[ad] " + call); }

    public void ShowAd(AD_MODE mode, AD_POS pos = AD_POS.AP_TOP_BANNER) { Say("ShowAd " + mode + " " + pos); }
    public void HideAd(AD_MODE mode) { Say("HideAd " + mode); }
    public bool HasFreeCoin() { Say("HasFreeCoin " + freeCoinOffered); return freeCoinOffered; }
    public void ShowFreeCoin() { Say("ShowFreeCoin"); }
    public void Toast(string text) { Say("Toast " + text); }
    public void ShowMoreGame(bool show) { Say("ShowMoreGame " + show); }
    public void TrackEvent(string category, string action, long value) { Say("TrackEvent " + category + " " + action + " " + value); }

    public void OnQuit()
    {
        Say("OnQuit");
        Application.Quit();
    }
}

public static class FacadeListener
{
    public static event Action<int> GetFreeGoldSuccessEvent;

    /// <summary>The SDK's call when the player has earned free gold.</summary>
    public static void GetFreeGoldSuccess(int gold)
    {
        TaltetixFacade.Say("GetFreeGoldSuccess " + gold);
        if (GetFreeGoldSuccessEvent != null) GetFreeGoldSuccessEvent(gold);
    }
}

public static class TaltetixConf
{
    public static bool voteOn = true;
    public static string voteUrl = "http://vote.example/rate";
}

namespace HualeAd
{
    public class HualeFacade
    {
        public static readonly HualeFacade Instance = new HualeFacade();
        public void ShowAd(AD_MODE mode, AD_POS pos) { TaltetixFacade.Say("HualeFacade.ShowAd " + mode + " " + pos); }
    }
}
