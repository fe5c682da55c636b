/*
 * Each frame, shows and enables this button only while a rewarded video is loaded; otherwise it is
 * dimmed to 0.2 and disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdBtn : MonoBehaviour
{
    CanvasGroup cg;

    private void Awake()
    {
        cg = GetComponent<CanvasGroup>();
    }

    // Update is called once per frame
    void Update()
    {
        cg.alpha = Obderex_adsController_Admost.instance.IsARewardVideoLoaded() ? 1 : 0.2f;
        cg.interactable = Obderex_adsController_Admost.instance.IsARewardVideoLoaded();
    }
}
