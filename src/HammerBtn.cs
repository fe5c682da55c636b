/*
 * Drives a hammer button: it shows the hammer count stored in ProgressScript, toggles hammer mode
 * in GamePlay, and opens the shop when no hammers are left. It also offers a rewarded video for
 * more hammers. ShowPopup preloads a video and opens a Yes/No GenericPopup; Yes leads to
 * GetMoreHammers, which subscribes to the ad events and plays the video. When the video finishes
 * it adds the reward; whether it finishes or aborts, the handlers unsubscribe, so one request
 * grants at most one reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class HammerBtn : MonoBehaviour
{
	[SerializeField] private Text _countText;
	[SerializeField] private Image _bgCircle;
	[SerializeField] private Image _icon;
	[SerializeField] private Image _countCircle;
	[SerializeField] private string _popupHeader;
	[SerializeField] private Sprite _popupIcon;
	[SerializeField] private int _adRewardAmount;
    [SerializeField] private Shop _shop;
	[SerializeField] private Sprite _activeSprite;
	[SerializeField] private Sprite _inactiveSprite;

	[SerializeField] private Color _emptyColor;
	private int _emptyFontSize = 32;
	private int _countFontSize = 14;

	/// <summary>
	/// Read live from ProgressScript on each access rather than cached.
	/// </summary>
	private int _hammerCount { get { return ProgressScript.HammerCount; } }

	private void OnEnable()
	{
		UpdateState();
		// The initial refresh covers changes made while disabled; OnDisable removes the handler
		// again.
		ProgressScript.OnHammerCountChanged += UpdateState;
    }

	private void OnDisable()
	{
		ProgressScript.OnHammerCountChanged -= UpdateState;
	}

	public void SetActiveState(bool isActive)
	{
		_bgCircle.sprite = isActive ? _activeSprite : _inactiveSprite;
	}

	public void OnBtnPressed()
	{
		// During hammer time a press cancels it and shows the inactive sprite; otherwise, with two
		// hammers, it enters hammer mode, and with zero it opens the shop.
		if (GamePlay.instance.isInHammerTime)
        {
            GamePlay.instance.OnClickShieldPressed();
            SetActiveState(false);
		}
		else
        {
            if (_hammerCount > 0)
            {
                GamePlay.instance.OnHammerPressed();
				SetActiveState(true);
            }
			else
				Shop.Instance.SetActive(true);
        }
    }


	public void ShowPopup()
    {
		Obderex_adsController_Admost.instance.LoadRewardVideo(false);

		var settings = new PopupSettings();
		settings.HeaderText = _popupHeader;
		settings.BodyText = "Get x" + _adRewardAmount + " more?";
		settings.Icon = _popupIcon;
		settings.SecondaryText = "No";
		settings.PrimaryText = "Yes";
		settings.ShowAdIconOnPrimary = true;
		settings.PrimaryCallback = GetMoreHammers;
		// "No" only hides the popup, and the close callback stays empty.
		settings.SecondaryCallback = GenericPopup.Instance.ClosePopup;
		GenericPopup.Instance.ShowPopup(settings);
	}

	private void RegisterListeners()
    {
		Obderex_adsController_Admost.OnVideoAdFinished += OnAdWatched;
		Obderex_adsController_Admost.OnVideoAdAborted += OnAdWatchFailed;
    }

	private void DeregisterListeners()
	{
		Obderex_adsController_Admost.OnVideoAdFinished -= OnAdWatched;
		Obderex_adsController_Admost.OnVideoAdAborted -= OnAdWatchFailed;
	}

	private void GetMoreHammers()
	{
		// Subscribing only here ties the reward to this request, not to videos shown elsewhere.
		RegisterListeners();
		GenericPopup.Instance.ClosePopup();
		Obderex_FacebookController.instance.LogCustomEvent("watched_video_hammers", null);
		Obderex_adsController_Admost.instance.ShowRewardVideo();
	}

	private void OnAdWatchFailed()
    {
		DeregisterListeners();
	}

	private void OnAdWatched()
    {
		DeregisterListeners();
		// For example, 0 hammers with a reward amount of 3 gives 3, and the UI is then refreshed
		// explicitly.
		ProgressScript.HammerCount += _adRewardAmount;
        UpdateState();
    }

	public void UpdateState()
	{
		var hasHammers = _hammerCount > 0;
		// The sprite follows hammer time, not the count.
		SetActiveState(GamePlay.instance.isInHammerTime);
		_bgCircle.color = hasHammers ? Color.white : _emptyColor;
		_icon.color = hasHammers ? Color.white : _emptyColor;
		_countCircle.color = hasHammers ? Color.white : _emptyColor;
		// When empty, the text shows "+" at size 32 in white over the empty colour; otherwise it
		// shows the count at size 14 in black.
		_countText.text = hasHammers ? _hammerCount.ToString() : "+";
		_countText.fontSize = hasHammers ? _countFontSize  : _emptyFontSize;
		_countText.color = hasHammers ? Color.black : Color.white;
    }
}
