/*
 * Chooses the home screen layout once at start. With internet and cross-promo on, it shows the
 * three-card menu with a promo entry whose name, store link and image come from
 * ServerDataController. With ads on instead, it shows the native ad menu and loads an ad that
 * fills the title, call to action and icon. Otherwise, or when the ad fails or ad removal is
 * purchased, only the left and right card buttons are shown.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PanelHomeScreenBehaviour : MonoBehaviour
{
    public GameObject LeftCardButton;
    public GameObject RightCardButton;
    public GameObject ThreeCardsMenu;
    public GameObject XPMenu;
    public GameObject NativeAdMenu;
    public TextMeshProUGUI title;
    public Image iconImage;
    public Text callToAction;
    public Button callToActionButton;
    public Button NativeAdCardButton;

    /// <summary>
    /// Created only in the ad branch of Start; it stays null when the cross-promo or plain layout
    /// is chosen.
    /// </summary>
    AudienceNetwork.NativeAd nativeAd;

    public TextMeshProUGUI xpAppName;
    public Button xpAppButton;
    public Image xpImage;
    /// <summary>
    /// Latches once the ad icon has been copied into iconImage, so OnGUI stops polling.
    /// </summary>
    bool showIcon = false;

    void OnDisable() {
        // Runs on every disable, so Dispose is called whenever the panel is hidden after an ad was
        // created.
        if (nativeAd) {
            nativeAd.Dispose();
        }
    }

    void OnDestroy() {
        // Removing a handler that was never added is harmless in C#, so this also covers the
        // branches that never subscribed.
        IAPController.OnFinishPurchasedRemoveAd -= IAPController_OnFinishPurchasedRemoveAd;
    }

    IEnumerator Start()
    {
        if (AdController.hasInternet)
        {
            if (ServerDataController.Instance.IsCrossPromoOn())
            {
                Show3CardsMainMenu(true);
                ShowXpMenu();
                xpAppName.text = ServerDataController.Instance.xpName;
                xpAppButton.onClick.AddListener(OpenXpApp);
                var path = ServerDataController.Instance.xpImageURL;
                // Start is a coroutine, so yielding the WWW request waits for the download without
                // blocking the frame.
                WWW www = new WWW(path);
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    // The 2x2 size is a placeholder; LoadImageIntoTexture resizes the texture to
                    // the downloaded image.
                    var texture = new Texture2D(2, 2);
                    www.LoadImageIntoTexture(texture);
                    xpImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    xpImage.GetComponent<CanvasGroup>().alpha = 1f;
                }
                // Disposed on both success and error; on error the promo image is left as it was.
                www.Dispose();
            } 
            else if (AdController.ShowAd)
            {
                IAPController.OnFinishPurchasedRemoveAd += IAPController_OnFinishPurchasedRemoveAd;
                Show3CardsMainMenu(true);
                ShowNativeAdMenu();
                nativeAd = new AudienceNetwork.NativeAd("YOUR_PLACEMENT_ID");
                nativeAd.RegisterGameObjectForImpression(this.gameObject, new Button[] { callToActionButton,  NativeAdCardButton});
                nativeAd.NativeAdDidLoad = OnNativeAdDidLoadCallback;
                nativeAd.NativeAdDidFailWithError = OnNativeAdDidFailWithErrorCallback;
                nativeAd.LoadAd();
            } else
            {
                Show3CardsMainMenu(false);
            }
        } else
        {
            Show3CardsMainMenu(false);
        }
    }

    void IAPController_OnFinishPurchasedRemoveAd(){
        Show3CardsMainMenu(false);
        // Unsubscribes itself so the layout switch runs only once.
        IAPController.OnFinishPurchasedRemoveAd -= IAPController_OnFinishPurchasedRemoveAd;
    }

    void OpenXpApp()
    {
        Application.OpenURL(ServerDataController.Instance.xpStoreURL);
    }

    void OnNativeAdDidLoadCallback()
    {
        Utilities.DebugLog("Native ad loaded.");

        // Start loading images
        Utilities.DebugLog("Loading images...");
        if (nativeAd.IconImage == null)
        {
            // The coroutine finishes later; OnGUI picks up IconImage once it is set.
            StartCoroutine(nativeAd.LoadIconImage(nativeAd.IconImageURL));
        }
        Utilities.DebugLog("Images loaded.");

        // Update native ad UI with native data
        if (title != null)
        {
            title.text = nativeAd.Title;
        }

        if (callToAction != null)
        {
            callToAction.text = nativeAd.CallToAction;
        }
    }

    void OnNativeAdDidFailWithErrorCallback(string error)
    {

        Debug.LogError("Native ad failed to load with error: " + error);
        Show3CardsMainMenu(false);
    }

    /// <summary>
    /// The three-card menu and the two side card buttons are always shown exclusively of each
    /// other.
    /// </summary>
    void Show3CardsMainMenu(bool isOn)
    {
        Utilities.DebugLog("Show 3 cards menu: " + isOn);
        ThreeCardsMenu.SetActive(isOn);
        LeftCardButton.SetActive(!isOn);
        RightCardButton.SetActive(!isOn);
    }

    void ShowXpMenu()
    {
        XPMenu.SetActive(true);
        NativeAdMenu.SetActive(false);
    }

    void ShowNativeAdMenu()
    {
        XPMenu.SetActive(false);
        NativeAdMenu.SetActive(true);
    }

    void OnGUI() {
        if (showIcon) {
            return;
        }
        if (iconImage != null && nativeAd != null && nativeAd.IconImage != null)
        {
            iconImage.sprite = nativeAd.IconImage;
            iconImage.GetComponent<CanvasGroup>().alpha = 1;
            showIcon = true;
        }
    }
}
