/*
 * Shows a confirmation panel with the outcome whenever a purchase restore finishes. Without an
 * internet connection it reports that first. Otherwise, a non-null transaction list gives a
 * restored or no-purchases message, and a null list shows nothing. The OK button hides the panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

public class RestorePurchaseConfirmationUI : MonoBehaviour
{
    public GameObject confirmationUI;
    public TextMeshProUGUI message;
    public Button okButton;

    private void OnEnable()
    {
        // The panel starts hidden each time the component is enabled.
        confirmationUI.SetActive(false);
        // Removed again in OnDisable, so repeated enables attach one close listener.
        okButton.onClick.AddListener(CloseConfirmationUI);

        Billing.DidFinishRestoringPurchasesEvent += OnDidFinishRestoringPurchases;
    }

    private void OnDisable()
    {
        Billing.DidFinishRestoringPurchasesEvent -= OnDidFinishRestoringPurchases;
        okButton.onClick.RemoveListener(CloseConfirmationUI);
    }

    void CloseConfirmationUI()
    {
        confirmationUI.SetActive(false);
    }

    void OpenConfirmationUI()
    {
        confirmationUI.SetActive(true);
    }


    void OnDidFinishRestoringPurchases(BillingTransaction[] _transactions, string _error)
    {
        if(AdController.hasInternet == false)
        {
            message.text = "Please Enable Internet Connection!";
            OpenConfirmationUI();

            return;
        }

        if (_transactions != null)
        {
            // An empty but non-null list is reported as no purchases on the account.
            if (_transactions.Length > 0)
            {
                message.text = "Your purchase has been restored!";
            } else
            {
                message.text = "There were no purchases made on this account";
            }
            OpenConfirmationUI();

        }
    }
}
