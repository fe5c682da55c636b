// Stand-in for the ad network controller: no network is reached. A reward video loads at once unless
// HasFill is off, and a shown video plays to its end at once.
using System;

public class Obderex_adsController_Admost
{
    public static Obderex_adsController_Admost instance = new Obderex_adsController_Admost();

    public static event Action OnVideoAdFinished;
    public static event Action OnVideoAdAborted;

    // Whether the network has a video to give.
    public bool HasFill = true;

    bool rewardVideoLoaded;

    public bool IsARewardVideoLoaded() => rewardVideoLoaded;

    public void LoadRewardVideo(bool option)
    {
        rewardVideoLoaded |= HasFill;
    }

    public void ShowRewardVideo()
    {
        if (!rewardVideoLoaded)
        {
            OnVideoAdAborted?.Invoke();
            return;
        }
        rewardVideoLoaded = false;
        OnVideoAdFinished?.Invoke();
    }
}
