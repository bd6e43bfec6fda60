/*
 * Pausing shows the dialogue, sets timeScale to 0 and asks for an interstitial. Resume, restart
 * and home each set timeScale back to 1, before any scene load, so the next scene does not start
 * frozen.
 */
using UnityEngine;
using UnityEngine.UI;
public class PauseDialogueHandler : MonoBehaviour {


	public GameObject PauseDialogue;



	void Start () {
	}
	public void showChartboost()
	{

	}


	public void PauseButtonClicked()
	{
		PauseDialogue.SetActive (true);
		Time.timeScale = 0;
		FindObjectOfType<GoogleMobileAdsDemoScript> ().ShowInterstitial ();
	}
	public void ResumeButtonClicked()
	{
		AudioListener.volume = 1;
		PauseDialogue.SetActive (false);
		Time.timeScale = 1;
	}
	public void RestartButtonClicked()
	{
		PauseDialogue.SetActive (false);
		Time.timeScale = 1;
		Application.LoadLevel (Application.loadedLevel);
	}

	public void HomeButtonClicked()
	{
		Time.timeScale = 1;
		PauseDialogue.SetActive (false);
		Application.LoadLevel ("MainMenu");
	}

}
