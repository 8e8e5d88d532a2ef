// Stand-in for the ad SDK the game shows its ads through (AdManager). No ad network is reached: every ad is ready,
// a rewarded ad reports that it was watched on the next frame, and banner, clue and interstitial ads only record
// whether they are showing. Only a test's own call (RewardAdReady = false) makes the rewarded ad not ready.
using System;
using UnityEngine;

public class AdManager
{
    private static AdManager m_Instance;
    private static int m_Generation;

    public static AdManager Instance
    {
        get
        {
            if (m_Instance == null || m_Generation != Engine.s_Generation) m_Instance = new AdManager();
            m_Generation = Engine.s_Generation;
            return m_Instance;
        }
    }

    public bool IsBannerShowing { get; private set; }
    public bool IsClueShowing { get; private set; }
    public bool IsInterstitialShowing { get; private set; }

    /// <summary>The game may pause itself when the phone sends it to the background.</summary>
    public bool CanShowPause() { return true; }

    public void ShowBannerAd(bool b) { IsBannerShowing = true; }
    public void HideBannerAd() { IsBannerShowing = false; }
    public void ShowClueAd(bool b) { IsClueShowing = true; }
    public void HideClueAd() { IsClueShowing = false; }
    public bool IsInterAdOk() { return true; }
    public void ShowInterstitialAd_WaitTime(bool b) { IsInterstitialShowing = true; }
    /// <summary>Whether a rewarded ad is ready; only a test clears it.</summary>
    public bool RewardAdReady { get; set; } = true;
    public bool IsRewardAdOk() { return RewardAdReady; }

    public void ShowRewardAd(Action<bool> onResult, bool b = false)
    {
        Debug.Log("Rewarded ad shown");
        Engine.NextFrame(() => onResult(true));
    }
}
