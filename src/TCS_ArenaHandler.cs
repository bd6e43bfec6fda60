/*
 * Runs an arena match: at start it spawns AI cars at shuffled spawn points and holds everyone
 * still behind an intro camera for a countdown. It then hands control and the vehicle camera to
 * the player and the AI. The number of AI cars comes from the saved CurrentLevel value, capped at
 * five. Other code raises diedAICars, and once it equals the number spawned, Update starts the win
 * sequence. SkipIntro does the same hand-over as the end of the countdown, without waiting.
 * playerVehicle has to be assigned before Start, because spawning sets it as the waypoint target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TCS_ArenaHandler : MonoBehaviour {

    static TCS_ArenaHandler _Instance;
    /// <summary>
    /// Looks up the scene instance on first access and caches it; it returns null while no instance
    /// exists.
    /// </summary>
    public static TCS_ArenaHandler Instance {

        get {

            if (_Instance == null)
                _Instance = FindObjectOfType<TCS_ArenaHandler>();

            return _Instance;

        }

    }

    internal GameObject playerVehicle;
    public GameObject[] aiCars;
    public Transform[] aiSpawnPositions;
    public Camera introCamera;
    public TCS_VehicleCamera vehicleCamera;
    public GameObject gameplayCanvas;
    public GameObject platform;
    public GameObject skipUIButton;

    List<GameObject> allAiCars = new List<GameObject>();

    public int countDownTimer = 5;
    internal int diedAICars = 0;
    public bool gameOver = false;

    int currentLevel = 0;

    void Awake() {

        vehicleCamera = FindObjectOfType<TCS_VehicleCamera>();
        vehicleCamera.gameObject.SetActive(false);
        introCamera.gameObject.SetActive(true);

    }

    // Use this for initialization
    void Start () {

        currentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);

        SpawnAI();

        StartCoroutine("CountDown");

    }
	
    public void SpawnAI() {

        ReShuffle(aiSpawnPositions);

        // The cap limits the loop to five cars, and aiCars and aiSpawnPositions each need at least
        // as many entries as the level reached; for example, level 3 uses indices 0 to 2.
        if(currentLevel > 5)
            currentLevel = 5;

        for (int i = 0; i < currentLevel; i++) {

            GameObject AI = Instantiate(aiCars[i], aiSpawnPositions[i].transform.position, aiSpawnPositions[i].transform.rotation);
            AI.GetComponent<RCC_CarControllerV3>().canControl = false;
            allAiCars.Add(AI.gameObject);

        }

        FindObjectOfType<RCC_AIWaypointsContainer>().target = playerVehicle.transform;

    }

    private void ReShuffle(Transform[] trans) {

        // Fisher–Yates shuffle in place: integer Random.Range excludes its maximum, so for length
        // 4 and t = 1, r is 1, 2 or 3, and a slot may keep its own value.
        for (int t = 0; t < trans.Length; t++) {

            Transform tmp = trans[t];
            int r = Random.Range(t, trans.Length);
            trans[t] = trans[r];
            trans[r] = tmp;

        }

    }

    void Update () {

        // If no AI cars were spawned, the count is zero and the win starts on the first frame;
        // gameOver keeps the coroutine from starting again.
        if (!gameOver && diedAICars == allAiCars.Count) {

            StartCoroutine("GameWin");
            gameOver = true;

        }

    }

    IEnumerator CountDown() {

        yield return new WaitForEndOfFrame();

        gameplayCanvas.SetActive(false);

        yield return new WaitForSeconds(countDownTimer);

        introCamera.gameObject.SetActive(false);

        vehicleCamera.gameObject.SetActive(true);

        foreach (GameObject ai in allAiCars) {

            ai.GetComponent<RCC_CarControllerV3>().canControl = true;

        }

        playerVehicle.SendMessage("EnableController");
        vehicleCamera.gameObject.SetActive(true);
        vehicleCamera.SetPlayerCar(playerVehicle);
        introCamera.gameObject.SetActive(false);
        gameplayCanvas.SetActive(true);
        skipUIButton.gameObject.SetActive(false);
    }

    IEnumerator GameWin() {

        playerVehicle.GetComponent<Rigidbody>().isKinematic = true;

        platform.GetComponent<Animator>().SetBool("PlatformEngaged", true);

        vehicleCamera.gameObject.SetActive(false);
        introCamera.gameObject.SetActive(true);

        introCamera.GetComponent<Animator>().SetBool("Win", true);

        yield return new WaitForSeconds(3.5f);

        playerVehicle.GetComponent<Rigidbody>().isKinematic = false;

        introCamera.gameObject.SetActive(false);
        vehicleCamera.gameObject.SetActive(true);
        // Disabling the component stops Update from running.
        enabled = false;

    }

    public void SkipIntro() {

        introCamera.gameObject.SetActive(false);

        vehicleCamera.gameObject.SetActive(true);

        foreach (GameObject ai in allAiCars) {

            ai.GetComponent<RCC_CarControllerV3>().canControl = true;

        }

        playerVehicle.SendMessage("EnableController");
        vehicleCamera.enabled = true;
        vehicleCamera.SetPlayerCar(playerVehicle);
        introCamera.gameObject.SetActive(false);
        gameplayCanvas.SetActive(true);
        skipUIButton.gameObject.SetActive(false);

    }

}
