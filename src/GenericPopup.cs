/*
 * A single shared popup that callers configure through a PopupSettings object. ShowPopup copies
 * the settings' text, sprites and visibility flags onto the UI elements, stores the three
 * callbacks and then shows the container. The button handlers only invoke the stored callbacks,
 * and only the close button also hides the popup. Callers reach it through Instance, which is
 * assigned in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GenericPopup : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it points at the most recently awakened popup and is null until one
	/// has awoken.
	/// </summary>
	public static GenericPopup Instance;

	public Text _headerText;
	public Image _headerBGImage;
	public Image _icon;
	public Text _bodyText;
	public GameObject _adIcon;
	public GameObject _headerIcon;
	public GameObject _chest;

	public Text _smallPrimaryText;
	public Text _smallSecondaryText;
	public Text _bigPrimaryText;

	public Sprite _defaultHeaderSprite;
	public GameObject SmallBtns;
	public GameObject BigPrimaryBtn;
	public GameObject _container;

	public Image RewardIcon;
	public Text RewardAmountText;
	public GameObject RewardBubble;

	public GameObject BigSecondary;
	public ParticleSystem Confetti;

	private Action primaryCallback;
	private Action secondaryCallback;
    private Action closeCallback;
    private void Awake()
	{
		Instance = this;
	}

	public void ShowPopup(PopupSettings settings)
	{
        if (settings.PlayConfetti)
        {
            Confetti.Play();
        }

        RewardBubble.SetActive(false);
        BigSecondary.SetActive(false);

        _headerText.text = settings.HeaderText;
		// A null header sprite falls back to the default, so callers may leave it unset.
		_headerBGImage.sprite = settings.HeaderBGSprite ?? _defaultHeaderSprite;
		_icon.sprite = settings.Icon;
		_bodyText.text = settings.BodyText;

		_adIcon.SetActive(settings.ShowAdIconOnPrimary);

		// A null SecondaryText selects the single big button layout, while any text, even "No",
		// switches to the two small buttons.
		var single = settings.SecondaryText == null;
		BigPrimaryBtn.SetActive(single);
		BigPrimaryBtn.GetComponent<Button>().interactable = true;
        SmallBtns.SetActive(!single);

		_bodyText.gameObject.SetActive(!settings.ShowChest);
		_headerIcon.SetActive(!settings.ShowChest);
		_chest.SetActive(settings.ShowChest);

		_bigPrimaryText.text = settings.PrimaryText;
		_smallPrimaryText.text = settings.PrimaryText;
		_smallSecondaryText.text = settings.SecondaryText;

		// Missing callbacks become empty lambdas so the click handlers need no null checks; each
		// call replaces the previous popup's callbacks.
		primaryCallback = settings.PrimaryCallback ?? (() => { });
		secondaryCallback = settings.SecondaryCallback ?? (() => { });
		closeCallback = settings.CloseCallback ?? (() => { });

		_container.SetActive(true);
	}

	/// <summary>
	/// Neither this nor the secondary handler hides the popup, so callbacks that should dismiss it
	/// must call ClosePopup themselves.
	/// </summary>
	public void OnPrimaryClick()
	{
        primaryCallback();
    }

	public void OnSecondaryClick()
	{
		secondaryCallback();
	}

    public void OnCloseClicked()
    {
        // The close callback runs while the popup is still visible, and the popup is hidden
        // afterwards.
        closeCallback();
		ClosePopup();
    }

	public void ClosePopup()
	{
		_container.SetActive(false);
	}
}

public class PopupSettings
{
	public string HeaderText;
	public string BodyText;
	public string PrimaryText;
    public string SecondaryText;
    public Sprite HeaderBGSprite;
	public Action PrimaryCallback;
	public Action SecondaryCallback;
	public Action CloseCallback;
	public Sprite Icon;
	/// <summary>
	/// Defaults to true, so the ad icon shows unless a caller turns it off.
	/// </summary>
	public bool ShowAdIconOnPrimary = true;
	public bool ShowChest;
	public bool PlayConfetti;
}
