/*
 * Handles the level-complete dialog's buttons and bus unlocks. Next advances the saved
 * CurrentLevel and reloads GamePlay up to level 9, otherwise it goes to the main menu. Home loads
 * the menu and shows an interstitial ad. UnlockBus uses the level read in Start, the one just
 * finished, and records unlocks both in static flags and PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;


public class GameCompleteScript : MonoBehaviour
{
    public static bool isBus2Unlocked;
    public static bool isBus3Unlocked;
    public static bool isBus4Unlocked;
    public static bool isBus5Unlocked;
    public static bool isBus6Unlocked;


    bool iscomp;
    private int currentLevel;
    private int totalBusLocks;

    int currentUnlockBus;
    int totalLock;
    int SelectedVehicle;

    public Text Reward;

    // Use this for initialization
    void Start()
    {

        iscomp = true;
        currentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);

    }

    public void NextButtonClicked()
    {
        // Reads the stored level fresh: a stored 9 becomes 10, is saved, fails the level <= 9 test
        // and sends the player home.
        currentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
        currentLevel++;
        PlayerPrefs.SetInt("CurrentLevel", currentLevel);
        if (currentLevel <= 9)
        {
            Application.LoadLevel("GamePlay");
        }
        else
        {
            HomeButtonClicked();
        }
    }
    public void HomeButtonClicked()
    {
        Application.LoadLevel("MainMenu");
        FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
    }

    public void UnlockBus()
    {
        // Else-if chain: at most one bus unlocks per call, at levels 3, 5 or 7; the static flag
        // stops a repeat write within the session.
        if (isBus2Unlocked == false && currentLevel == 3)
        {

            isBus2Unlocked = true;
            PlayerPrefs.SetInt("Bus2UnLocked", 1);

        }
        else if (isBus3Unlocked == false && currentLevel == 5)
        {

            isBus3Unlocked = true;
            PlayerPrefs.SetInt("Bus3UnLocked", 1);

        }
        else if (isBus4Unlocked == false && currentLevel == 7)
        {

            isBus4Unlocked = true;
            PlayerPrefs.SetInt("Bus4UnLocked", 1);

        }
    }
}
