/*
 * Fail-dialog buttons: Home loads the main menu and shows an interstitial ad; Restart reloads the
 * current scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameFailScript : MonoBehaviour
{
    bool isFail;

    public Text Reward;
    // Use this for initialization
    void Start()
    {
        isFail = true;

    }
    public void HomeButtonClicked()
    {
        Application.LoadLevel("MainMenu");
        FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
    }
    public void RestartButtonClicked()
    {
        Application.LoadLevel(Application.loadedLevel);
    }
}
