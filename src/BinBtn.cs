/*
 * Drives the bin button, whose look follows ProgressScript.BinCount and is refreshed on enable and
 * on each OnBinCountChanged event while enabled. A press ends an active bin mode through the
 * shield handler, starts bin mode when uses remain, or opens the shop when none do. The ad offer
 * subscribes to the ad controller's finish and abort events just before the rewarded video is
 * shown. It unsubscribes on either outcome and grants _adRewardAmount bins only on finish.
 */
using UnityEngine;
using UnityEngine.UI;

public class BinBtn : MonoBehaviour
{
    [SerializeField]
    private Text _countText;

    [SerializeField]
    private Image _bgCircle;

    [SerializeField]
    private Image _icon;

    [SerializeField]
    private Image _countCircle;

    [SerializeField]
    private string _popupHeader;

    [SerializeField]
    private Sprite _popupIcon;

    [SerializeField]
    private int _adRewardAmount;

    [SerializeField]
    private Sprite _activeSprite;

    [SerializeField]
    private Sprite _inactiveSprite;

    [SerializeField]
    private Color _emptyColor;

    /// <summary>
    /// The empty-state "+" uses the larger size; the numeric count uses the smaller one.
    /// </summary>
    private int _emptyFontSize = 32;
    private int _countFontSize = 14;

    private int _binCount
    {
        get { return ProgressScript.BinCount; }
    }

    private void OnEnable()
    {
        // Refreshes first, so the button is correct even if the count changed while it was
        // disabled.
        UpdateState();
        ProgressScript.OnBinCountChanged += UpdateState;
    }

    private void OnDisable()
    {
        ProgressScript.OnBinCountChanged -= UpdateState;
    }

    public void SetActiveState(bool isActive)
    {
        _bgCircle.sprite = isActive ? _activeSprite : _inactiveSprite;
    }

    public void OnBtnPressed()
    {
        // Presses are ignored entirely while the tray is destroying a piece.
        if (BlockTrayManager.instance.IsDestroyingPiece)
            return;

        if (GamePlay.instance.isInBinTime)
        {
            GamePlay.instance.OnClickShieldPressed();
            SetActiveState(false);
            return;
        }

        if (_binCount > 0)
        {
            GamePlay.instance.OnBinPressed();
            SetActiveState(true);
        }
        else
        {
            Shop.Instance.SetActive(true);
        }
    }

    public void ShowPopup()
    {
        // Starts loading a rewarded video as the popup opens, before the player chooses Yes.
        Obderex_adsController_Admost.instance.LoadRewardVideo(false);

        PopupSettings settings = new PopupSettings();
        settings.HeaderText = _popupHeader;
        // For example, a reward amount of 3 gives the body text "Get x3 more?".
        settings.BodyText = "Get x" + _adRewardAmount + " more?";
        settings.Icon = _popupIcon;
        settings.SecondaryText = "No";
        settings.PrimaryText = "Yes";
        settings.ShowAdIconOnPrimary = true;
        settings.PrimaryCallback = GetMoreBins;
        settings.SecondaryCallback = GenericPopup.Instance.ClosePopup;

        GenericPopup.Instance.ShowPopup(settings);
    }

    void RegisterListeners()
    {
        Obderex_adsController_Admost.OnVideoAdFinished += OnAdWatched;
        Obderex_adsController_Admost.OnVideoAdAborted += OnAdWatchFailed;        
    }

    void DeregisterListeners()
    {
        Obderex_adsController_Admost.OnVideoAdFinished -= OnAdWatched;
        Obderex_adsController_Admost.OnVideoAdAborted -= OnAdWatchFailed;        
    }

    public void GetMoreBins()
    {
        // Subscribes before the ad is shown, so a quick finish or abort is still caught.
        RegisterListeners();
        GenericPopup.Instance.ClosePopup();
        Obderex_FacebookController.instance.LogCustomEvent("watched_video_bins", null);

        Obderex_adsController_Admost.instance.ShowRewardVideo();
    }

    void OnAdWatched()
    {
        DeregisterListeners();

        ProgressScript.BinCount += _adRewardAmount;

        UpdateState();
    }


    void OnAdWatchFailed()
    {
        DeregisterListeners();
    }

    public void UpdateState()
    {
        bool hasRemainingUses = _binCount > 0;

        // The background sprite shows whether bin mode is on, separately from the count.
        SetActiveState(GamePlay.instance.isInBinTime);

        _bgCircle.color = hasRemainingUses ? Color.white : _emptyColor;
        _icon.color = hasRemainingUses ? Color.white : _emptyColor;
        _countCircle.color = hasRemainingUses ? Color.white : _emptyColor;

        // With zero or fewer bins, a large white "+" replaces the count.
        _countText.text = hasRemainingUses ? _binCount.ToString() : "+";
        _countText.fontSize = hasRemainingUses ? _countFontSize : _emptyFontSize;
        _countText.color = hasRemainingUses ? Color.black : Color.white;
    }
}
