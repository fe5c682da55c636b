/*
 * Holds per-platform ad unit identifiers in a ScriptableObject asset that is found lazily under
 * Resources, and runs a consent popup flow. ServeGDPRPopup stores a completion callback and spawns
 * the popup prefab. CloseGDPRPopup runs that callback, then destroys the spawned instance. The
 * consent choice and whether the popup was seen are kept in PlayerPrefs as 0/1 integers, and both
 * read as false until set.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "Admost/SettingsObj")]
public class AdmostSettings : ScriptableObject
{
    private static AdmostSettings _instance;

    public GameObject GDPRPopup;

    [Header("Android")]
    public string Android_AppID;
    public string Android_BannerID;
    public string Android_InterstitialID;
    public string Android_RewardedVideoID;

    [Header("iOS")]
    public string iOS_AppID;
    public string iOS_BannerID;
    public string iOS_InterstitialID;
    public string iOS_RewardedVideoID;

    public const string ApplovinSDKKey = "YOUR_APPLOVIN_SDK_KEY";

    private GameObject currentGDPRPopup;
    private System.Action onGDPRPopupComplete = () => { };

    public static AdmostSettings Instance
    {
        get
        {
            if (!_instance)
            {
                // Searches every Resources folder and keeps the first match; if several assets
                // exist, this code does not pick a specific one.
                _instance = Resources.LoadAll<AdmostSettings>(string.Empty).FirstOrDefault();
            }

            if (!_instance)
            {
                Debug.LogError(typeof(AdmostSettings) + " singleton hasn't been created yet. ");
            }

            return _instance;
        }
    }

    public bool HasSeenGDPRPopup
    {
        get => PlayerPrefs.GetInt("hasSeenGDPR", 0) == 1;
        private set => PlayerPrefs.SetInt("hasSeenGDPR", value ? 1 : 0);
    }

    public bool TargetedAdsEnabled
    {
        get => PlayerPrefs.GetInt("targetedAdsEnabled", 0) == 1;
        private set => PlayerPrefs.SetInt("targetedAdsEnabled", value ? 1 : 0);
    }

    public void ServeGDPRPopup(System.Action onComplete = null)
    {
        // Null becomes a no-op, so CloseGDPRPopup can invoke the callback without checking it.
        onGDPRPopupComplete = onComplete ?? (() => { });

        currentGDPRPopup = Instantiate(GDPRPopup);
    }

    public void CloseGDPRPopup()
    {
        onGDPRPopupComplete();
        if (currentGDPRPopup != null)
        {
            Destroy(currentGDPRPopup);
        }
    }

    public void SetTargetedAdsEnabled(bool areEnabled)
    {
        TargetedAdsEnabled = areEnabled;
        // Either choice, opted in or out, marks the popup as seen.
        HasSeenGDPRPopup = true;
    }
}
