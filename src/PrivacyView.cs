/*
 * Opens the privacy policy or service agreement in a web view, and quits the app from the exit
 * button.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrivacyView : MonoBehaviour
{
    public const string PRIVACY_URL = "http://docs.example/app_privacy.htm";
    public const string SERVICE_URL = "http://docs.example/app_TermsofService.html";
    public Button agree,PrivacyPolicy, ServiceAgreement, exit;
    // Start is called before the first frame update
    void Start()
    {
        // Start adds listeners to three of the four assigned buttons.
        PrivacyPolicy.onClick.AddListener(ShowPrivacyPolicy);
        ServiceAgreement.onClick.AddListener(ShowServiceAgreement);
        exit.onClick.AddListener(Exit);

    }

    void ShowPrivacyPolicy()
    {
        WebViewController.ShowWebView(PRIVACY_URL);
    }

    void ShowServiceAgreement()
    {
        WebViewController.ShowWebView(SERVICE_URL);
    }

    void Exit()
    {
        // Leaving from this view ends the whole application.
        Application.Quit();
    }
}
