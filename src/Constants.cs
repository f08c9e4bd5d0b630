/*
 * Holds app-wide settings in one static class: file names, tutorial timings, the column count,
 * service addresses, ad unit identifiers, aspect-ratio bands, a theme name and reminder texts. The
 * static constructor builds the store link once, and Theme falls back to a default name until a
 * non-empty value is set.
 */
using UnityEngine;


public static class Constants 
{
    public const int pointsXP = 0;
    public const string saveFileName = "Classic_Solitaire_Data.json";
	// Use for notification
	public const string NotifIconFile = "SolitaireNotifIcon.png";
	public const string AppTitle = "Solitaire";

	// Use for Tutorial
    public const float TUTARROW_CARD0_PAUSE = 0.4f;
    public const float TUTARROW_CARD1_PAUSE = 0.2f;
    public const float TUTARROW_MOVETIME = 0.75f;

	public const int NUM_CARD_COLUMNS = 7;
    
	// Use for XP
	public const string XP_IN_URL = "http://xp.example/api.php";
	public const string APP_SECRET_ID = "YOUR_APP_SECRET_ID";
    public const string XP_OUT_URL = "http://xp.example/api.php?method=getClientVars";

    // Ad UnitID
    public const string BottomBannerPhone = "YOUR_BOTTOM_BANNER_PHONE_ID";

    public const string InterstitialPhone = "YOUR_INTERSTITIAL_PHONE_ID";
    // Tablet
    public const string BottomBannerTablet = "YOUR_BOTTOM_BANNER_TABLET_ID";
    public const string InterstitialTablet = "YOUR_INTERSTITIAL_TABLET_ID";

    //Reward Video
    public const string RewardVideoPhone = "YOUR_REWARD_VIDEO_PHONE_ID";
    public const string RewardVideoTablet = "YOUR_REWARD_VIDEO_TABLET_ID";

    // Medium rectangle tablet
    public const string MediumLandscapeTablet = "YOUR_MEDIUM_LANDSCAPE_TABLET_ID";

    //Facebook Ad Mediation
    public const string FaceBook_NativeAD_ID = "YOUR_FACEBOOK_NATIVE_AD_ID";

	public static string storeURL;


    /// <summary>
    /// Each min/max pair brackets one screen ratio: 4/3 ≈ 1.333 falls inside 1.3 to 1.5, and 3/4 =
    /// 0.75 falls inside 0.7 to 0.8.
    /// </summary>
    public static float aspect43_min = 1.3f;
    public static float aspect43_max = 1.5f;
    public static float aspect34_min = 0.7f;
    public static float aspect34_max = 0.8f;

    public static string CURRENT_VERSION = "1.3";
    /// <summary>
    /// Runs once before the first use of a static field or property, so storeURL is built from the
    /// bundle identifier the app reports at that moment.
    /// </summary>
    static Constants()
    {
        storeURL = string.Format("market://details?id={0}", Application.bundleIdentifier);
    }

    private static string m_theme;

    /// <summary>
    /// Null and empty both read back as "Original Theme", so setting an empty string restores the
    /// default.
    /// </summary>
    public static string Theme
    {
        get
        {
            if(string.IsNullOrEmpty(m_theme))
            {
                return "Original Theme";
            }

            return m_theme;
        }
        set
        {
            m_theme = value;
        }
    }

    public static string[] messages = new string[]
    {
        "Need to relax? How about a game of Solitaire?", "It's been a while since you played Solitaire","Solitaire game is ready for you to solve!",
        "Have you mastered Solitaire yet?","Need to take a break? Play Solitaire"
    };
}
