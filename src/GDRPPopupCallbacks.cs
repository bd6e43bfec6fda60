/*
 * Runs a consent popup: Start stores GDRPEnable as 0 only on first run. Accepting swaps both
 * buttons for their follow-up objects. OK hides the popup and stores GDRPEnable as 1.
 */
using UnityEngine;

public class GDRPPopupCallbacks : MonoBehaviour {

	public GameObject AccetptButton , AfterAccetpt;
	public GameObject OkButton, AfterOk;

	// Use this for initialization
	public void Start () {
		if (!PlayerPrefs.HasKey ("GDRPEnable")) {
			PlayerPrefs.SetInt ("GDRPEnable",0);
		}
	}

	public void OnPrivacyButtonClicked()
	{
		Application.OpenURL ("https://privacy.example/policy");
	
	}

	public void AcceptedButtonClicked()
	{
		AccetptButton.SetActive (false);
		AfterAccetpt.SetActive (true);

		OkButton.SetActive (false);
		AfterOk.SetActive (true);
	}

	public void OnOkButtonClicked()
	{
		this.gameObject.SetActive (false);
		PlayerPrefs.SetInt ("GDRPEnable",1);
	}
}
