/*
 * Checks the bin, hammer, ad button, shared popup and consent scripts, each test on a fresh Scene
 * after the constructor resets the static state that earlier tests leave. Output and errors are
 * captured in one writer, which the tests search for events and logged errors.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Console = System.Console;

// One class, so that the tests run one at a time: the scripts keep static state.
public class JobTests
{
    readonly Scene scene;
    readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        // Resources.LoadAll returns every live asset, so without this step an earlier test's
        // settings could be found instead of this scene's.
        foreach (var asset in Resources.LoadAll<AdmostSettings>(""))
            Object.Destroy(asset);
        // Both counts then read 0.
        PlayerPrefs.DeleteAll();
        // A new controller starts with fill on and no video loaded.
        Obderex_adsController_Admost.instance = new Obderex_adsController_Admost();
        Console.SetOut(output);
        Console.SetError(output);
        // Built last, so its scripts wake into the cleared state.
        scene = new Scene();
    }

    [Fact]
    public void SettingsLookupFindsTheAssetElseLogsAnErrorAndGivesNull()
    {
        Assert.Same(scene.Settings, AdmostSettings.Instance);
        Object.Destroy(scene.Settings);
        // With the asset destroyed, the lookup gives null and logs an error, which reaches output
        // through SetError.
        Assert.Null(AdmostSettings.Instance);
        Assert.Contains("AdmostSettings singleton hasn't been created yet", output.ToString());
    }

    [Fact]
    public void ConsentIsServedUntilAnsweredThenKept()
    {
        var settings = AdmostSettings.Instance;
        var completed = 0;
        Assert.False(settings.HasSeenGDPRPopup);
        settings.ServeGDPRPopup(() => completed++);
        var popup = GameObject.Find("GDPRPopup(Clone)");
        Assert.True((bool)popup);
        settings.SetTargetedAdsEnabled(true);
        settings.CloseGDPRPopup();
        Assert.True(settings.HasSeenGDPRPopup && settings.TargetedAdsEnabled);
        Assert.Equal(1, completed);
        // The bool conversion checks only that the object is live, so false here means closing
        // destroyed the clone rather than hid it.
        Assert.False((bool)popup);
    }

    [Fact]
    public void AdButtonIsDimWhileNoRewardVideoIsLoaded()
    {
        var group = scene.Ad.GetComponent<CanvasGroup>();
        // The button's alpha and interactable are set in Update, so a frame must run before each
        // check: 0.2 and off with no video, then 1 and on after a load.
        MonoBehaviour.RunFrame();
        Assert.Equal((0.2f, false), (group.alpha, group.interactable));
        Obderex_adsController_Admost.instance.LoadRewardVideo(false);
        MonoBehaviour.RunFrame();
        Assert.Equal((1f, true), (group.alpha, group.interactable));
    }

    [Fact]
    public void SharedPopupShowsItsSettingsAndRunsItsCallbacks()
    {
        var popup = scene.Popup;
        var calls = "";
        // With ShowChest on, the chest replaces the body text. With no SecondaryText, only the big
        // primary button shows.
        popup.ShowPopup(new PopupSettings { HeaderText = "Chest", PrimaryText = "Open", ShowAdIconOnPrimary = false, ShowChest = true,
            PlayConfetti = true, PrimaryCallback = () => calls += "primary ", CloseCallback = () => calls += "close" });
        Assert.True(popup._container.activeSelf && popup.BigPrimaryBtn.activeSelf && !popup.SmallBtns.activeSelf);
        Assert.Equal(("Chest", "Open"), (popup._headerText.text, popup._bigPrimaryText.text));
        Assert.Same(popup._defaultHeaderSprite, popup._headerBGImage.sprite);
        Assert.True(popup._chest.activeSelf && !popup._bodyText.gameObject.activeSelf && popup.Confetti.isPlaying && !popup._adIcon.activeSelf);
        popup.OnPrimaryClick();
        // No SecondaryCallback was given, so this click adds nothing to calls.
        popup.OnSecondaryClick();
        popup.OnCloseClicked();
        Assert.Equal("primary close", calls);
        Assert.False(popup._container.activeSelf);

        // An empty SecondaryText is not null: it shows the two small buttons.
        popup.ShowPopup(new PopupSettings { SecondaryText = "" });
        Assert.True(popup.SmallBtns.activeSelf && !popup.BigPrimaryBtn.activeSelf);
    }

    [Fact]
    public void BinPressOpensTheShopWithNoBinsElseTogglesBinTime()
    {
        var circle = Scene.Field<Image>(scene.Bin, "_bgCircle");
        // With BinCount at 0, the press opens the shop and leaves bin time off.
        scene.Bin.OnBtnPressed();
        Assert.True(scene.Shop.gameObject.activeSelf);
        Assert.False(scene.GamePlay.isInBinTime);
        ProgressScript.BinCount = 1;
        // With one bin, each press toggles bin time and swaps the circle's sprite between active
        // and inactive.
        scene.Bin.OnBtnPressed();
        Assert.True(scene.GamePlay.isInBinTime);
        Assert.Same(scene.ActiveSprite, circle.sprite);
        scene.Bin.OnBtnPressed();
        Assert.False(scene.GamePlay.isInBinTime);
        Assert.Same(scene.InactiveSprite, circle.sprite);
    }

    [Fact]
    public void BinPressIsIgnoredWhileAPieceIsBeingDestroyed()
    {
        ProgressScript.BinCount = 1;
        scene.Tray.IsDestroyingPiece = true;
        // The tray flag blocks the bin press even with a bin in stock.
        scene.Bin.OnBtnPressed();
        Assert.False(scene.GamePlay.isInBinTime);
    }

    [Fact]
    public void BinCountShowsTheCountElseAWhitePlusInTheEmptyColour()
    {
        var text = Scene.Field<Text>(scene.Bin, "_countText");
        var icon = Scene.Field<Image>(scene.Bin, "_icon");
        Assert.Equal(("+", 32, Color.white, scene.EmptyColor), (text.text, text.fontSize, text.color, icon.color));
        // No frame runs, so the text changes through the count-changed event. A count of 0 gives a
        // white + at size 32 with the empty colour; a count of 2 gives a black 2 at size 14 on
        // white.
        ProgressScript.BinCount = 2;
        Assert.Equal(("2", 14, Color.black, Color.white), (text.text, text.fontSize, text.color, icon.color));
    }

    [Fact]
    public void MoreBinsOfferGivesThreeForAWatchedVideo()
    {
        var popup = scene.Popup;
        scene.Bin.ShowPopup();
        // Refusing closes the popup without a reward.
        popup.OnSecondaryClick();
        Assert.False(popup._container.activeSelf);
        scene.Bin.ShowPopup();
        Assert.Equal(("Bins", "Get x3 more?", "No", "Yes"), (popup._headerText.text, popup._bodyText.text, popup._smallSecondaryText.text, popup._smallPrimaryText.text));
        Assert.True(popup._adIcon.activeSelf && Obderex_adsController_Admost.instance.IsARewardVideoLoaded());
        // The controller finishes a loaded video at once, so the reward lands inside the click: 0
        // plus the _adRewardAmount of 3 gives 3.
        popup.OnPrimaryClick();
        Assert.False(popup._container.activeSelf);
        Assert.Contains("event watched_video_bins", output.ToString());
        Assert.Equal(3, ProgressScript.BinCount);
    }

    [Fact]
    public void AnAbortedVideoAddsNothingAndLeavesNoListenerBehind()
    {
        Obderex_adsController_Admost.instance.HasFill = false;
        scene.Bin.ShowPopup();
        scene.Popup.OnPrimaryClick();
        Assert.Equal(0, ProgressScript.BinCount);
        Obderex_adsController_Admost.instance.HasFill = true;
        // The count is only 3 after this second round, so the aborted round left no finish
        // listener that would have paid a second 3.
        scene.Bin.ShowPopup();
        scene.Popup.OnPrimaryClick();
        Assert.Equal(3, ProgressScript.BinCount);
    }

    [Fact]
    public void HammerPressOpensTheShopWithNoHammersElseTogglesHammerTimeEvenWhileAPieceIsBeingDestroyed()
    {
        var circle = Scene.Field<Image>(scene.Hammer, "_bgCircle");
        scene.Hammer.OnBtnPressed();
        Assert.True(scene.Shop.gameObject.activeSelf);
        ProgressScript.HammerCount = 1;
        scene.Tray.IsDestroyingPiece = true;
        // Unlike the bin, the hammer ignores IsDestroyingPiece.
        scene.Hammer.OnBtnPressed();
        Assert.True(scene.GamePlay.isInHammerTime);
        Assert.Same(scene.ActiveSprite, circle.sprite);
        scene.Hammer.OnBtnPressed();
        Assert.False(scene.GamePlay.isInHammerTime);
        Assert.Same(scene.InactiveSprite, circle.sprite);
    }

    [Fact]
    public void HammerCountShowsTheCountElseAWhitePlusInTheEmptyColour()
    {
        var text = Scene.Field<Text>(scene.Hammer, "_countText");
        // The hammer tints _countCircle where the bin tints _icon.
        var circle = Scene.Field<Image>(scene.Hammer, "_countCircle");
        Assert.Equal(("+", 32, Color.white, scene.EmptyColor), (text.text, text.fontSize, text.color, circle.color));
        ProgressScript.HammerCount = 2;
        Assert.Equal(("2", 14, Color.black, Color.white), (text.text, text.fontSize, text.color, circle.color));
    }

    [Fact]
    public void MoreHammersOfferGivesThreeForAWatchedVideoAndNoneForAnAbortedOne()
    {
        Obderex_adsController_Admost.instance.HasFill = false;
        // The shared popup takes its header from the Hammers text set in Scene.Tool.
        scene.Hammer.ShowPopup();
        Assert.Equal("Hammers", scene.Popup._headerText.text);
        scene.Popup.OnPrimaryClick();
        Assert.Equal(0, ProgressScript.HammerCount);
        Obderex_adsController_Admost.instance.HasFill = true;
        scene.Hammer.ShowPopup();
        scene.Popup.OnPrimaryClick();
        Assert.Contains("event watched_video_hammers", output.ToString());
        Assert.Equal(3, ProgressScript.HammerCount);
    }
}
