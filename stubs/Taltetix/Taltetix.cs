// Stand-in for the Taltetix ad SDK (outside code): ads are not shown, each call prints one line.
using System;
using UnityEngine;

public enum AD_MODE { BANNER_AD, BANNER, FULL, INSERT_AD, EMBED }

public enum AD_POS { MAIN_BANNER, PLAY_GAME_OVER_HORIZONTAL, GAME_PAUSE_INSERT, GAME_OVER_INSERT, GAME_OVER_GO_VIEW, DOWN }

public static class TaltetixConf
{
    public static bool voteOn = true;
    public static string voteUrl = "market://details?id=com.taltetix.policechase";
}

public static class FacadeListener
{
    // Raised by the SDK when the player earned gold from an offer; the stand-in never raises it.
    public static event Action<int> GetFreeGoldSuccessEvent;
}

public class TaltetixFacade
{
    static readonly TaltetixFacade instance = new TaltetixFacade();
    public static TaltetixFacade Instance { get { return instance; } }

    static void Print(string line) { UnityEngine.Engine.Out.WriteLine("[ad] " + line); }

    public void ShowAd(AD_MODE mode, AD_POS pos) { Print("ShowAd " + mode + " " + pos); }
    public void HideAd(AD_MODE mode) { Print("HideAd " + mode); }
    public void ShowMoreGame(bool value) { Print("ShowMoreGame " + value); }
    public void ShowFreeCoin() { Print("ShowFreeCoin"); }
    public void Toast(string text) { Print("Toast " + text); }
    public bool HasFreeCoin() { return false; }

    public void OnQuit()
    {
        Print("OnQuit");
        Application.Quit();
    }
}
