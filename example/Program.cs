/*
 * Maps typed words to the button handlers of one Scene, and refuses words for the shared popup or
 * the consent popup while that popup is not up. The local functions at the end capture scene and
 * settings from the top-level code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The start does the engine's part: it loads the scene, then passes one typed click a line, runs one
// frame and prints what the screen shows.
var scene = new Scene();
// Read after the scene is built, since the settings asset is created there. The callback prints
// the choice once consent is answered.
var settings = AdmostSettings.Instance;
if (!settings.HasSeenGDPRPopup)
    settings.ServeGDPRPopup(() => Console.WriteLine("targeted ads " + (settings.TargetedAdsEnabled ? "on" : "off")));

var popup = scene.Popup;
// nofill stops later loads, but a video that is already loaded stays loaded.
var clicks = new Dictionary<string, Action>
{
    ["bin"] = scene.Bin.OnBtnPressed,
    ["hammer"] = scene.Hammer.OnBtnPressed,
    ["bin+"] = scene.Bin.ShowPopup,
    ["hammer+"] = scene.Hammer.ShowPopup,
    ["yes"] = popup.OnPrimaryClick,
    ["no"] = popup.OnSecondaryClick,
    ["close"] = popup.OnCloseClicked,
    ["accept"] = () => Consent(true),
    ["refuse"] = () => Consent(false),
    ["nofill"] = () => Obderex_adsController_Admost.instance.HasFill = false,
};

string line;
while ((line = Console.ReadLine()) != null)
{
    line = line.Trim();
    if (!clicks.TryGetValue(line, out var click))
        Console.WriteLine("no button: " + line);
    // The engine hands a click only to a button on screen.
    else if (line is "yes" or "no" or "close" && !popup._container.activeSelf || line is "accept" or "refuse" && !ConsentShown())
        Console.WriteLine("not on screen: " + line);
    else
        click();
    // A frame runs after every line, even an unknown word, so state set in Update, such as the ad
    // button's alpha, catches up.
    MonoBehaviour.RunFrame();
    Show("bin", scene.Bin);
    Show("hammer", scene.Hammer);
    var group = scene.Ad.GetComponent<CanvasGroup>();
    Console.WriteLine($"ad button: alpha {group.alpha}, interactable {group.interactable}");
    Console.WriteLine(!popup._container.activeSelf ? "popup: closed" : $"popup: {popup._headerText.text} | {popup._bodyText.text} | "
        + (popup.BigPrimaryBtn.activeSelf ? $"[{popup._bigPrimaryText.text}]" : $"[{popup._smallSecondaryText.text}] [{popup._smallPrimaryText.text}]")
        + (popup._adIcon.activeSelf ? " ad icon" : ""));
    Console.WriteLine("shop: " + (scene.Shop.gameObject.activeSelf ? "open" : "closed"));
    Console.WriteLine("consent: " + (ConsentShown() ? "open" : "closed"));
}

bool ConsentShown() => GameObject.Find("GDPRPopup(Clone)");

void Consent(bool accepted)
{
    settings.SetTargetedAdsEnabled(accepted);
    settings.CloseGDPRPopup();
}

// Reads private fields by reflection, so a renamed field fails here. The circle counts as active
// when its sprite is the scene's ActiveSprite, compared by reference.
void Show(string label, MonoBehaviour button)
{
    var count = Scene.Field<Text>(button, "_countText");
    var circle = Scene.Field<Image>(button, "_bgCircle");
    Console.WriteLine($"{label}: {count.text} size {count.fontSize} {count.color}, tint {circle.color}, "
        + (circle.sprite == scene.ActiveSprite ? "active" : "inactive"));
}
