/*
 * Handles UI button clicks on a GameObject that also carries an Animator. Each handler plays a
 * sound, sets Animator triggers or parameters through AnimationHashID, and writes static game
 * settings such as the current mode and cards per draw. The settings button records the prior UI
 * state in a shared SettingUIManager. Best score requires game services sign-in first, and
 * purchase restore is guarded by a flag until billing reports completion.
 */
using CardGameFramework;
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.Utility;

public class ButtonManager : MonoBehaviour {
    /// <summary>
    /// Shared by every ButtonManager and looked up on enable while null; a destroyed Unity object
    /// compares equal to null, so a later OnEnable finds a replacement.
    /// </summary>
    static SettingUIManager m_settingUIManager;
    /// <summary>
    /// True while a restore request is pending, so repeated presses before billing reports
    /// completion are ignored.
    /// </summary>
    bool performRestoreIAP = false;

    void OnEnable () {
        if (m_settingUIManager == null) {
            m_settingUIManager = FindObjectOfType<SettingUIManager> ();
        }
    }

    #region For UI Management
    public void OnClickGoToSettings () {
        SoundController.Instance.PlaySound (SoundController.Instance.buttonForwardSound);

        // Records where settings was opened from only for HOME and HOME_OVERLAY; from any other
        // state the previously stored value is kept.
        if (UIManager.Instance.currentState == UIState.HOME) {
            m_settingUIManager.UIStateBeforeSetting = UIState.HOME;
        } else if (UIManager.Instance.currentState == UIState.HOME_OVERLAY) {
            m_settingUIManager.UIStateBeforeSetting = UIState.HOME_OVERLAY;
        }
        GetComponent<Animator> ().SetTrigger (AnimationHashID.TriggerGameSetting);
    }

    public void OnClickBestScore () {
        SoundController.Instance.PlaySound (SoundController.Instance.buttonForwardSound);
        // Signed-in players open the best-score screen at once; otherwise the trigger fires only
        // from the authentication callback and only on success, so a failed sign-in leaves the
        // screen unchanged.
        if (NPBinding.GameServices.LocalUser.IsAuthenticated) {
            GetComponent<Animator> ().SetTrigger (AnimationHashID.TriggerBestScore);

        } else {
            NPBinding.GameServices.LocalUser.Authenticate ((_success, _error) => {
                Utilities.DebugLog ("Local user authentication finished.");
                Utilities.DebugLog (string.Format ("Error= {0}.", _error.GetPrintableString ()));

                if (_success) {
                    Utilities.DebugLog (string.Format ("Local user details= {0}.", NPBinding.GameServices.LocalUser));
                    GetComponent<Animator> ().SetTrigger (AnimationHashID.TriggerBestScore);
                }
            });
        }
    }

    public void OnClickExit () {
        Utilities.DebugLog ("call on click exit");
        SoundController.Instance.PlaySound (SoundController.Instance.buttonBackSound);
    }

    public void OnClickExitOverlayMenu () {
        SoundController.Instance.PlaySound (SoundController.Instance.buttonBackSound);
        GetComponent<Animator> ().SetTrigger (AnimationHashID.TriggerExitSubMenu);
    }

    public void OnClickOpenOverlayMenu (string overlayMenu) {
        SoundController.Instance.PlaySound (SoundController.Instance.buttonForwardSound);
        // overlayMenu names an Animator bool parameter; this class never sets it back to false,
        // and OnClickExitOverlayMenu fires a trigger instead.
        GetComponent<Animator> ().SetBool (overlayMenu, true);
    }

    public void OnClickStrategyMode () {
        SoundController.Instance.PlayDrawOneCardSound ();
        PlaySoundOnSelectingGameMode ();
        GetComponent<Animator> ().SetTrigger (AnimationHashID.TriggerStrategyMode);
        // The mode is kept in a static field, so it outlives this component and is read later
        // through GameModeManager.currentGameMode.
        GameModeManager.currentGameMode = GameModeManager.GameMode.Strategy;
    }

    public void OnClickClassicMode () {
        SoundController.Instance.PlaySound (SoundController.Instance.buttonForwardSound);
        PlaySoundOnSelectingGameMode ();
        GetComponent<Animator> ().SetTrigger (AnimationHashID.TriggerClassicMode);
        GameModeManager.currentGameMode = GameModeManager.GameMode.Classic;
    }

    public void OnClickReturnHome () {
        SoundController.Instance.PlaySound (SoundController.Instance.buttonBackSound);
        GetComponent<Animator> ().SetTrigger (AnimationHashID.TriggerGameExit);
    }

    public void OnClickRestartGame () {
        SoundController.Instance.PlaySound (SoundController.Instance.buttonBackSound);
        GetComponent<Animator> ().SetTrigger (AnimationHashID.TriggerGameRestart);
        // If no CardGamelogic is in the scene only the animation runs; otherwise the game is reset
        // first and cards are dealt after.
        var gamelogic = FindObjectOfType<CardGamelogic> ();
        if (gamelogic)
        {
            gamelogic.RestartGame();
            gamelogic.DealCards();
        }
    }

    public void OnClickNewGame () {
        SoundController.Instance.PlaySound (SoundController.Instance.buttonBackSound);
        GetComponent<Animator> ().SetTrigger (AnimationHashID.TriggerGameRestart);
        var gamelogic = FindObjectOfType<CardGamelogic> ();
        if (gamelogic)
        {
            // Same flow as restart, except NewGame runs before dealing.
            gamelogic.NewGame();
            gamelogic.DealCards();
        }
    }

    public void PlaySoundOnSelectingGameMode () {
        SoundController.Instance.PlaySoundWithDelay (SoundController.Instance.mainSource, SoundController.Instance.soundOnSelectingGameMode, 0f, 0.1f);
    }
    #endregion

    #region Game play
    public void TurnOffGameScreenPrompt () {
        GetComponent<Animator> ().SetTrigger (AnimationHashID.TriggerGameScreenPrompt);
    }

    public void OnClickTutorialButton () {
        SoundController.Instance.PlaySound (SoundController.Instance.buttonForwardSound);
        GetComponent<Animator> ().SetTrigger (AnimationHashID.TriggerGameTutorial);
    }

    public void OpenTermServiceLink () {
        SoundController.Instance.PlaySound (SoundController.Instance.buttonForwardSound);
        Application.OpenURL ("http://www.cardstudio.example/terms-of-service/");
    }

    public void OnRestoreIAPButtonPress () {
        if (performRestoreIAP) {
            return;
        }    
        // Set before subscribing and calling billing so a second press during the request returns
        // early.
        performRestoreIAP = true;
        Utilities.DebugLog ("Attemp restore IAP purchases");
        // Subscribed only for this request; the handler removes itself, so each restore attaches
        // exactly one handler.
        Billing.DidFinishRestoringPurchasesEvent += OnDidFinishRestoringPurchases;
        NPBinding.Billing.RestorePurchases ();
    }

    void OnDidFinishRestoringPurchases (BillingTransaction[] _transactions, string _error) {
        Utilities.DebugLog ("set restore IAP flag back to false");
        // Cleared whether or not the restore reported an error, which allows another attempt.
        performRestoreIAP = false;
        Billing.DidFinishRestoringPurchasesEvent -= OnDidFinishRestoringPurchases;
    }
    #endregion

    #region
    public void OnSelect1CardOption () {
        // Sets cards per draw for gameplay; the LeaderBoard variants below set the same Animator
        // value but store the choice in GameServicesManager.DrawCardsOption and leave CardsPerDraw
        // untouched.
        GetComponent<Animator> ().SetInteger (AnimationHashID.DrawnCardSelected, 1);
        CardGamelogic.CardsPerDraw = 1;
    }

    public void OnSelect3CardsOption () {
        GetComponent<Animator> ().SetInteger (AnimationHashID.DrawnCardSelected, 3);
        CardGamelogic.CardsPerDraw = 3;
    }

    public void OnSelect1CardOptionLeaderBoard () {
        GetComponent<Animator> ().SetInteger (AnimationHashID.DrawnCardSelected, 1);
        GameServicesManager.DrawCardsOption = 1;
    }

    public void OnSelect3CardsOptionLeaderBoard () {
        GetComponent<Animator> ().SetInteger (AnimationHashID.DrawnCardSelected, 3);
        GameServicesManager.DrawCardsOption = 3;
    }
    #endregion
}
