/*
 * Drives the in-level HUD and the pause, sound and reset buttons. OnEnable subscribes to the
 * gameplay handler's spawn and death events, and the spawn handler stores the player handler and,
 * if present, its car controller. A polling coroutine then copies energy, NoS, coins, kills and
 * overspeed state into the UI every 0.04 seconds. Death swaps the gameplay canvas for the
 * game-over canvas, and OnDisable unsubscribes both events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TCS_MenuHandlerGameplay : MonoBehaviour
{
	/// <summary>
	/// Filled lazily by Instance; if no such component is in the scene, Instance returns null.
	/// </summary>
	static TCS_MenuHandlerGameplay _Instance;
	public static TCS_MenuHandlerGameplay Instance
	{
		get
		{
			if (_Instance == null) {
				_Instance = FindObjectOfType<TCS_MenuHandlerGameplay> ();
			}
			return _Instance;
		}
	}

	internal TCS_PlayerHandler playerHandler;
	RCC_CarControllerV3 playerCar;
	public Slider totalEnergyBar;
	public Text totalPointsLabel;
	public Slider nosBar;
	public Text enemiesLeftLabel;
	public Animator overSpeedBarAnimator;
	public Text overSpeedBarText;
	public GameObject gameplayCanvas;
	public GameObject gameoverCanvas;
	public GameObject optionsMenu;
	public Image soundSprite;
	public Sprite soundsONSprite;
	public Sprite soundsOFFSprite;
	public bool optionsMenuOn;
	public bool soundsOn;
	int currentLevel;
	public GameObject tiltInfo;
	void Start ()
	{
		// Read from PlayerPrefs with a default of 1 and capped at 5; it is the denominator of the
		// enemies-left label, so a saved level 7 shows as "x/5".
		currentLevel = PlayerPrefs.GetInt ("CurrentLevel", 1);
		if (currentLevel > 5) {
			currentLevel = 5;
		}
		// PlayerVolume 0 means sound on and any other value means muted; a missing key is also
		// treated as sound on.
		if (!PlayerPrefs.HasKey ("PlayerVolume")) {
			AudioListener.volume = 1;
			soundSprite.sprite = soundsONSprite;
			soundsOn = true;
		} else if (PlayerPrefs.GetInt ("PlayerVolume") == 0) {
			AudioListener.volume = 1;
			soundSprite.sprite = soundsONSprite;
			soundsOn = true;	
		} else {
			AudioListener.volume = 0;
			soundSprite.sprite = soundsOFFSprite;
			soundsOn = false;	
		}
		AudioListener.pause = false;

		StartCoroutine ("LateDisplay");
	}
	void OnEnable ()
	{
		// Subscribing to events
		TCS_GameplayHandler.OnPlayerSpawned += GameplayHandler_OnPlayerSpawned;
		TCS_GameplayHandler.OnPlayerDied += GameplayHandler_OnPlayerDied;
		StopAllCoroutines ();
		StartCoroutine ("LateDisplay");
	}
	void GameplayHandler_OnPlayerSpawned (TCS_PlayerHandler player)
	{
		//Setting a reference for current player handler.
		playerHandler = player;

		// Setting a reference for player's car controller.
		if (player.GetComponent<RCC_CarControllerV3> ()) {
			playerCar = player.GetComponent<RCC_CarControllerV3> ();
		}

		//Showing tilt information if player is using chopper.
		if (player.GetComponent<ChopperController> ()) {
			if (tiltInfo) {
				tiltInfo.SetActive (true);
			}

			//Disabled platform for chopper.
			if (GameObject.Find ("platform02")) {
				// GameObject.Find only returns active objects, so once this platform is hidden,
				// later spawns skip it.
				GameObject.Find ("platform02").SetActive (false);
			}	
		}
	}
	void GameplayHandler_OnPlayerDied ()
	{
		gameplayCanvas.SetActive (false);
		gameoverCanvas.SetActive (true);
	}

	IEnumerator LateDisplay ()
	{
		while (true) {
			yield return new WaitForSeconds (.04f);
			// Nothing is written to the HUD until OnPlayerSpawned has supplied a player.
			if (playerHandler) {
				// Setting player's total energy bar. 
				totalEnergyBar.value = playerHandler.totalEnergy / 100;

				// Setting player's nos bar.
				if (playerCar) {
					// Values are divided by 100 before going into the slider, e.g. NoS 50 gives
					// 0.5; a player without a car controller, such as the chopper, leaves the bar
					// at 0.
					nosBar.value = playerCar.NoS / 100;
				} else {
					nosBar.value = 0;
				}

				//Setting total coins label.
				totalPointsLabel.text = playerHandler.totalCoins.ToString ();

				//Setting total enemies left label if there's an arena handler.
				if (TCS_ArenaHandler.Instance) {
					// Shows destroyed AI cars against the capped level number, e.g. 3 kills on
					// level 4 reads "3/4".
					enemiesLeftLabel.text = TCS_ArenaHandler.Instance.diedAICars.ToString () + "/" + currentLevel.ToString ();
				}

				//Showing overspeed bar.
				if (playerHandler.speed >= TCS_Properties.Instance.minimumSpeedForOverSpeed) { 
					// The bar is shown while speed is at or above the configured threshold, and
					// its text shows the overspeed coins earned.
					overSpeedBarAnimator.SetBool ("BarEnabled", true);
					overSpeedBarText.text = playerHandler.overSpeedCoins.ToString ();
				} else {
					overSpeedBarAnimator.SetBool ("BarEnabled", false);
				}
			}
		}
	}
	/// <summary>
	/// Enables the menu.
	/// </summary>
	public void EnableMenu (GameObject activeMenu)
	{
		// Passing null only hides the options menu.
		if (activeMenu == null) {
			optionsMenu.SetActive (false);
			return;
		}

		//Enabling menu.
		optionsMenu.SetActive (false);
		activeMenu.SetActive (true);
	}
	/// <summary>
	/// Options menu click event.
	/// </summary>
	public void OptionsMenu ()
	{
		if (!optionsMenuOn) {
			EnableMenu (optionsMenu);
			// With timeScale 0, WaitForSeconds in LateDisplay stops advancing, so the HUD freezes
			// while paused; resuming restores the configured timeScale, not 1.
			Time.timeScale = 0;
			optionsMenuOn = true;
			AudioListener.pause = true;
		} else {
			EnableMenu (null);
			Time.timeScale = TCS_Properties.Instance.timeScale;
			optionsMenu.SetActive (false);
			optionsMenuOn = false;
			AudioListener.pause = false;
		}
	}
	/// <summary>
	/// Enables / Disables volume.
	/// </summary>
	public void EnableSound ()
	{

		//Enabling or disabling volume.
		if (PlayerPrefs.GetInt ("PlayerVolume") == 0) {
			// Writing 1 records muted, matching how Start reads the key on the next load.
			PlayerPrefs.SetInt ("PlayerVolume", 1);
			AudioListener.volume = 0;
			soundSprite.sprite = soundsOFFSprite;
			soundsOn = false;
		} else {
			PlayerPrefs.SetInt ("PlayerVolume", 0);
			AudioListener.volume = 1;	
			soundSprite.sprite = soundsONSprite;
			soundsOn = true;
		}	

	}
	/// <summary>
	/// Resets player's car position to start position.
	/// </summary>
	public void ResetCar ()
	{
		// The player is looked up again on each line; velocities are zeroed so the car does not
		// keep moving after being placed at the spawn point.
		FindObjectOfType<TCS_PlayerHandler> ().transform.position = TCS_GameplayHandler.Instance.spawnPoint.transform.position;
		FindObjectOfType<TCS_PlayerHandler> ().transform.rotation = TCS_GameplayHandler.Instance.spawnPoint.transform.rotation;
		FindObjectOfType<TCS_PlayerHandler> ().GetComponent<Rigidbody> ().velocity = Vector3.zero;
		FindObjectOfType<TCS_PlayerHandler> ().GetComponent<Rigidbody> ().angularVelocity = Vector3.zero;
	}
	/// <summary>
	/// Restarts the scene.
	/// </summary>
	public void RestartScene ()
	{
		// Reloads the current scene by its build index.
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
	}

	/// <summary>
	/// Loads first scene.
	/// </summary>
	public void MainMenu ()
	{
		// Build index 0 is treated as the main menu.
		SceneManager.LoadScene (0);
	}

	void OnDisable ()
	{
		// The events are static, so unsubscribing stops them from calling into a disabled or
		// destroyed menu.
		TCS_GameplayHandler.OnPlayerSpawned -= GameplayHandler_OnPlayerSpawned;
		TCS_GameplayHandler.OnPlayerDied -= GameplayHandler_OnPlayerDied;
	}
}
