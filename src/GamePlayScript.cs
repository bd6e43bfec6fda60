/*
 * Runs one gameplay level. Awake spawns the ENV resource. Start freezes time until the objective
 * dialog's OK, sets the enemy target, enables one of three level layouts and starts a
 * once-per-second countdown. Enemy deaths reported by EnemyHealthController raise Killed_Enemy
 * and, at the target, call CupDown, which shows the cup dialog, pays cash, unlocks a bus and 3.5
 * seconds later shows the complete dialog. The timer reaching zero shows the fail dialog instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class GamePlayScript : MonoBehaviour
{

    public GameObject[] Levels;

    public GameObject[] Particles;

    int selectedVehicle;
    GameObject Vehicles;
    GameObject ActiveVehicle;

    public GameObject Cup;
    private int currentLevel;
    /// <summary>
    /// Static so EnemyHealthController can update them without a reference; they also keep their
    /// values across scene reloads.
    /// </summary>
    public static int Target_No_Enemy, Killed_Enemy;
    public float Timer;
    public Text TimeText;
    public Text enemiesLeftLabel;
    IEnumerator coroutine;
    IEnumerator coroutineDialogue;
    public static bool isGameStarted;

    public GameObject TimeBar;
    public GameObject GameCompleteDialogue;
    public GameObject GameFailDialogue;
    public GameObject CupCollectDialogue;
    public GameObject ObjectiveDialogue;

    public static bool isBus2Unlocked;
    public static bool isBus3Unlocked;
    public static bool isBus4Unlocked;
    public static bool isBus5Unlocked;
    public static bool isBus6Unlocked;





    void Awake()
    {
        Instantiate(Resources.Load("ENV"));
    }
    void Start()
    {
        // With timeScale 0, Invoke-based calls and WaitForSeconds do not advance, so the countdown
        // waits until OkButtonClicked sets it to 1.
        Time.timeScale = 0;

        // Reset here because the static count would otherwise carry over from the previous play.
        Killed_Enemy = 0;


        currentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
        // Target is the level number capped at 5: level 3 needs 3 kills, level 8 needs 5.
        if (currentLevel > 5)
        {
            Target_No_Enemy = 5;
        }
        else
        {
            Target_No_Enemy = currentLevel;
        }
        print("target no of enemy" + Target_No_Enemy);

        // Layouts repeat every three levels: 1, 4, 7 and 10 use Levels[0], 2, 5 and 8 use
        // Levels[1], 3, 6 and 9 use Levels[2]. Any other level matches no branch and leaves all
        // layouts as they are.
        if (currentLevel == 1 || currentLevel == 4 || currentLevel == 7 || currentLevel == 10)
        {
            foreach (GameObject item in Levels)
                item.SetActive(false);
            Levels[0].gameObject.SetActive(true);
        }
        else if (currentLevel == 2 || currentLevel == 5 || currentLevel == 8)
        {
            foreach (GameObject item in Levels)
                item.SetActive(false);
            Levels[1].gameObject.SetActive(true);
        }
        else if (currentLevel == 3 || currentLevel == 6 || currentLevel == 9)
        {
            foreach (GameObject item in Levels)
                item.SetActive(false);
            Levels[2].gameObject.SetActive(true);
        }

        enemiesLeftLabel.text = Killed_Enemy.ToString() + "/" + Target_No_Enemy.ToString();
        InvokeRepeating("Countdown", 1, 1);
    }

    public void EnemyKilledParticle(Vector3 position)
    {
        GameObject prt = Instantiate(Particles[Random.Range(0, 1)], position, Quaternion.identity);
        coroutine = DestroyParticle(prt);
        StartCoroutine(coroutine);
    }



    /// <summary>
    /// The particle object is removed one scaled second after it spawns.
    /// </summary>
    IEnumerator DestroyParticle(GameObject GO)
    {
        yield return new WaitForSeconds(1);
        Destroy(GO);
    }

    /// <summary>
    /// Shows the dialog object for four seconds of scaled time, then hides it.
    /// </summary>
    IEnumerator CollectCup(GameObject GO)
    {
        GO.SetActive(true);
        yield return new WaitForSeconds(4);
        GO.SetActive(false);
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is the Android back key; the Windows editor check allows testing it with the
            // keyboard.
            if (Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.WindowsEditor)
            {
                FindObjectOfType<PauseDialogueHandler>().PauseButtonClicked();
            }

        }

    }
    void Countdown()
    {
        // One unit per call, once a second. On reaching exactly 0 the repeat is cancelled and the
        // fail dialog is shown.
        Timer--;
        if (Timer == 0)
        {
            CancelInvoke("Countdown");
            GameOverAD();
        }
        if (Timer >= 60)
        {
            // Whole minutes and leftover seconds: 125 gives "02:05".
            float minutes = (int)(Timer / 60);
            TimeText.text = minutes.ToString("00") + ":" + (Timer % 60).ToString("00");
        }
        else if (Timer < 60)
        {
            // Under a minute only seconds are shown: 45 gives "00:45".
            TimeText.text = "00:" + (Timer % 60).ToString("00");
        }
    }

    public void OkButtonClicked()
    {
        Time.timeScale = 1;
        ObjectiveDialogue.SetActive(false);

    }

    public void CupDown()
    {
        coroutineDialogue = CollectCup(CupCollectDialogue);
        StartCoroutine(coroutineDialogue);
        Cup.GetComponent<Animator>().enabled = true;
        ShowGameComplete();
    }

    public void ShowGameComplete()
    {
        // totalLocks only grows when the level just finished is the highest reached: finishing
        // level 2 with a stored 2 saves 3, while replaying level 1 leaves it alone.
        int finishedLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
        int totalLocks = PlayerPrefs.GetInt("totalLocks", 1);

        if (finishedLevel == totalLocks)
        {
            totalLocks++;
            PlayerPrefs.SetInt("totalLocks", totalLocks);
        }

        // Reward scales with the level: finishing level 4 adds 2000.
        UserCash(500 * finishedLevel);
        UnlockBus();
        // The delay lets the cup dialog and animation play before the complete dialog appears and
        // pauses the game.
        Invoke("GameCompleteAD", 3.5f);

    }

    public void GameCompleteAD()
    {
        GameCompleteDialogue.SetActive(true);
        // Pauses gameplay behind the dialog.
        Time.timeScale = 0;
        TimeBar.SetActive(false);
        FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
        print("complete ad");
    }

    public void GameOverAD()
    {
        GameFailDialogue.SetActive(true);
        Time.timeScale = 0;
        FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
        TimeBar.SetActive(false);
        print("over ad");
    }

    public void showChartboost()
    {

    }

    void UserCash(int Reward)
    {
        // With no saved key, GetInt returns 0, so the first reward starts from zero.
        int UserCash = PlayerPrefs.GetInt("UserCash");
        UserCash += Reward;
        PlayerPrefs.SetInt("UserCash", UserCash);
    }

    /// <summary>
    /// Same rule as GameCompleteScript.UnlockBus but with this class's own static flags;
    /// currentLevel is the level read in Start.
    /// </summary>
    public void UnlockBus()
    {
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
