/*
 * Drives the level-select screen. LevelStatus locks all nine level buttons and then unlocks the
 * first totalLocks of them. It reads totalLocks from preferences, defaulting to 1, and forces it
 * to 9 when InAppAllLevels is 1. Choosing a level stores CurrentLevel, asks for an interstitial
 * and loads GamePlay.
 */
using UnityEngine;
using UnityEngine.UI;

using GoogleMobileAds.Api;

public class LevelSelectionHandler : MonoBehaviour {

	public GameObject[] locks;
	public GameObject Loading;
    int totalLocks;
	public GameObject UnlockAll;
	void Start()
	{
		LevelStatus ();
		Time.timeScale = 1;
        
	}

	public void LevelStatus()
	{
		if(PlayerPrefs.GetInt("InAppAllLevels")==1)
		{
			PlayerPrefs.SetInt ("totalLocks", 9);
			UnlockAll.SetActive (false);

		}
	  totalLocks = PlayerPrefs.GetInt("totalLocks",1);
		int i=0;
		// locks must hold at least nine entries, each with a Button on its parent, since both
		// loops index up to 8.
		for (i=0; i<9; i++) {
			locks [i].SetActive (true);
			locks [i].gameObject.transform.parent.GetComponent<Button> ().interactable = false;

		}

		// For example, totalLocks 3 unlocks buttons 0 to 2 and 0 unlocks none, while 10 or more
		// unlocks all nine.
		if (totalLocks<10) {
			for (i = 0; i <totalLocks; i++) {
				locks [i].SetActive (false);
				locks [i].gameObject.transform.parent.GetComponent<Button> ().interactable = true;
			}
		} else
		{
			for (i=0; i<9; i++) {
				locks [i].SetActive (false);
				locks [i].gameObject.transform.parent.GetComponent<Button> ().interactable = true;
			}


		}
	}


    

	/// <summary>
	/// Stores 9 so LevelStatus unlocks every button; when the UnlockAll field is empty, it hides
	/// the object named UnlockLevels instead.
	/// </summary>
	public void UnlockAllLevels()
	{

		PlayerPrefs.SetInt ("totalLocks",9);

		if(UnlockAll)
		UnlockAll.SetActive (false);
		else
		 
		 GameObject.Find("UnlockLevels").SetActive(false);
		
		LevelStatus ();

	}
	public void BackButtonClicked()
	{
		
		FindObjectOfType<GoogleMobileAdsDemoScript> ().ShowInterstitial ();

	}


	public void LevelButtonClicked(int Level_No)
	{
		PlayerPrefs.SetInt ("CurrentLevel", Level_No);
		FindObjectOfType<GoogleMobileAdsDemoScript> ().ShowInterstitial ();
		Loading.SetActive (true);
		LoadLevel ();
	}
	void LoadAd()
	{
		FindObjectOfType<GoogleMobileAdsDemoScript> ().ShowInterstitial ();
	}
	void LoadLevel()
	{
		Application.LoadLevel ("GamePlay");
	}

}
