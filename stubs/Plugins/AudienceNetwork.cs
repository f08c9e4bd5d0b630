// Stand-in for the Audience Network native-ad plug-in: LoadAd fills the ad on the next frame with a
// fixed title, call to action and icon; LoadIconImage makes the icon sprite without any download. A
// click on a registered button is printed as the ad's click.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace AudienceNetwork
{
    public class NativeAd
    {
        public Action NativeAdDidLoad;
        public Action<string> NativeAdDidFailWithError;

        public string Title { get; private set; }
        public string CallToAction { get; private set; }
        public string IconImageURL { get; private set; }
        public Sprite IconImage { get; private set; }

        readonly string placementId;
        bool disposed;

        public NativeAd (string placementId)
        {
            this.placementId = placementId;
        }

        /// <summary>
        /// A disposed ad is false, like a destroyed Unity object.
        /// </summary>
        public static implicit operator bool (NativeAd nativeAd)
        {
            return (object)nativeAd != null && !nativeAd.disposed;
        }

        public void RegisterGameObjectForImpression (GameObject gameObject, Button[] clickableButtons)
        {
            Debug.Log (string.Format ("AudienceNetwork: native ad {0} shown on {1} with {2} clickable buttons", placementId, gameObject.name, clickableButtons.Length));
            foreach (var button in clickableButtons)
                button.onClick.AddListener (() => {
                    if (!disposed)
                        Debug.Log ("AudienceNetwork: native ad clicked: " + placementId);
                });
        }

        public void LoadAd ()
        {
            Debug.Log ("AudienceNetwork: native ad requested: " + placementId);
            Host.Later (() => {
                if (disposed)
                    return;
                Title = "Stand-in native ad";
                CallToAction = "Install";
                IconImageURL = "standin://native-ad-icon.png";
                if (NativeAdDidLoad != null)
                    NativeAdDidLoad ();
            });
        }

        public IEnumerator LoadIconImage (string url)
        {
            yield return null;
            Texture2D texture = new Texture2D (2, 2);
            IconImage = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0.5f, 0.5f));
            Debug.Log ("AudienceNetwork: native ad icon loaded: " + url);
        }

        public void Dispose ()
        {
            disposed = true;
            Debug.Log ("AudienceNetwork: native ad disposed: " + placementId);
        }
    }
}
