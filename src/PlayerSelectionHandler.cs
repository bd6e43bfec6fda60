/*
 * Runs the vehicle-select screen over four vehicles numbered 1 to 4, where 1 is never locked. Left
 * steps vehicleNumber up and Right steps it down, showing vehicles[vehicleNumber-1]. For buses 2
 * to 4 they show the lock and price from the unlock flags read in Start. Update hides each arrow
 * at its end and hides Select while the lock is on. UnlockButtonClicked spends UserCash to unlock
 * the shown bus, and SelectButtonClicked stores SelectedPlayer.
 */
using UnityEngine;
using UnityEngine.UI;
public class PlayerSelectionHandler : MonoBehaviour {
	/// <summary>
	/// vehicleNumber is 1-based; after each arrow click the visible vehicle is
	/// vehicles[vehicleNumber-1].
	/// </summary>
	int right, left,vehicleNumber, SelectedVehicle;
	/// <summary>
	/// Copies of the BusNUnLocked preferences, 1 once that bus is bought.
	/// </summary>
	int totalBusLocks,bus2Unlocked,bus3Unlocked,bus4Unlocked,bus5Unlocked,bus6Unlocked;
	public GameObject[] vehicles;
	public GameObject[] BusLocks;
	public GameObject Lock;
	public GameObject Select;
	public GameObject VideoButton;
	public GameObject rightButton;
	public GameObject leftButton;
	string format;
	
	public int Bus2Price, Bus3Price, Bus4Price, Bus5Price, Bus6Price;
	public Text buspriceText,userCash;
	int currentCash;
	void Awake ()
    {
	}

    // Use this for initialization
    void Start()
    {
		
		buspriceText.text = "";
		Time.timeScale = 1;
		// Groups thousands, so 12500 shows as 12,500; this pattern turns 0 into an empty string,
		// which is why zero is printed separately.
		format = "#,###,###";
		currentCash = PlayerPrefs.GetInt ("UserCash", 0);

		if (currentCash == 0)
		{
			userCash.text =""+ currentCash;
		}
		else
		{
			userCash.text = currentCash.ToString (format);
		}

		// Starts on vehicle 1, matching the vehicles[0] activated below.
		vehicleNumber = 1;

		HideVehicles ();
		vehicles [0].SetActive (true);




		// Read once here, with 0 for a bus never bought; UnlockButtonClicked sets these when it
		// buys one.
		bus2Unlocked = PlayerPrefs.GetInt ("Bus2UnLocked");
		bus3Unlocked = PlayerPrefs.GetInt ("Bus3UnLocked");
		bus4Unlocked = PlayerPrefs.GetInt ("Bus4UnLocked");
	
	}
	
	// Update is called once per frame
	void Update () {


		// Runs every frame so the buttons follow vehicleNumber and Lock after any click; vehicle 1
		// also clears the lock.
		if (vehicleNumber == 1)
		{
			rightButton.SetActive (false);
			Lock.SetActive (false);
		}
		else
		{
			rightButton.SetActive (true);
		}

		if (vehicleNumber == 4)
		{
			leftButton.SetActive (false);
		}
		else
		{
			leftButton.SetActive (true);
		}
		if (Lock.activeInHierarchy==true)
		{
			Select.SetActive (false);
		}
		else
		{
			Select.SetActive (true);
		}



	}

	/// <summary>
	/// Stores the shown vehicle as SelectedPlayer and refreshes the level list, which needs a
	/// LevelSelectionHandler in the scene.
	/// </summary>
	public void SelectButtonClicked(){
		PlayerPrefs.SetInt("SelectedPlayer", vehicleNumber);
		SelectedVehicle = PlayerPrefs.GetInt("SelectedPlayer");

		FindObjectOfType<LevelSelectionHandler> ().LevelStatus ();
		

	}

	public void UnlockButtonClicked()
	{
		// Buys the locked bus on show (vehicleNumber 2-4) when the coins cover its price.
		int price = vehicleNumber == 2 ? Bus2Price : vehicleNumber == 3 ? Bus3Price : Bus4Price;
		currentCash = PlayerPrefs.GetInt ("UserCash", 0);
		// For example, 800 coins against a price of 1,000 changes nothing, while 1,500 coins
		// leaves 500 saved.
		if (!Lock.activeInHierarchy || currentCash < price)
			return;
		currentCash -= price;
		PlayerPrefs.SetInt ("UserCash", currentCash);
		// The key is built from the number, so vehicle 3 writes Bus3UnLocked, the same key Start
		// reads.
		PlayerPrefs.SetInt ("Bus" + vehicleNumber + "UnLocked", 1);
		if (vehicleNumber == 2)
			bus2Unlocked = 1;
		else if (vehicleNumber == 3)
			bus3Unlocked = 1;
		else
			bus4Unlocked = 1;
		Lock.SetActive (false);
		buspriceText.text = "";
		userCash.text = currentCash == 0 ? "" + currentCash : currentCash.ToString (format);
	}
	public void VideoButtonClicked()
	{
		FindObjectOfType<GoogleMobileAdsDemoScript> ().ShowRewardBasedVideo ();
	}
	public void addCash()
	{
		// Adds 500 to the stored coins, using currentCash when UserCash is unset, and shows the
		// new total; 0 becomes 500.
		int myCash = PlayerPrefs.GetInt ("UserCash", currentCash);
		myCash += 500;
		PlayerPrefs.SetInt ("UserCash", myCash);
		userCash.text = PlayerPrefs.GetInt ("UserCash").ToString(format);

		print("Good ho gya");
	}
	public void BackButtonClicked()
	{
    }

	/// <summary>
	/// Shows the previous vehicle: the branch for the current number activates
	/// vehicles[vehicleNumber-2], so at 3 it shows vehicles[1] with bus 2's lock and price, and
	/// then the number drops to 2.
	/// </summary>
	public void RightButtonClicked(){
		if (vehicleNumber == 1) {
			print (vehicleNumber);
		}
		else if (vehicleNumber == 2)
				{
					HideVehicles ();
					vehicles [0].SetActive (true);
            Lock.SetActive (false);
            buspriceText.text = "";
				} 
		else if (vehicleNumber == 3)
			{
				HideVehicles ();
						vehicles [1].SetActive (true);
				if(bus2Unlocked == 1)
				{
					Lock.SetActive (false);
					buspriceText.text = "";
				}
				else
				{
					Lock.SetActive (true);
					buspriceText.text = Bus2Price.ToString(format)+" Coins";
					
				}

            } 
		else if (vehicleNumber == 4)
				{
				HideVehicles ();
						vehicles [2].SetActive (true);
				if(bus3Unlocked == 1)
				{
					Lock.SetActive (false);
					buspriceText.text ="";
				}
				else
				{
					buspriceText.text = Bus3Price.ToString(format)+" Coins";
					Lock.SetActive (true);
				}
            } 
	

		// At 1 the number wraps to 4, though Update hides the right button while vehicleNumber is
		// 1.
		if (vehicleNumber == 1)
        {
            vehicleNumber = 4;

        } else {

			vehicleNumber--;
		}
	}


	/// <summary>
	/// Shows the next vehicle: at 1 it activates vehicles[1] with bus 2's lock and price, and then
	/// the number rises to 2.
	/// </summary>
	public void LeftButtonClicked(){
		if (vehicleNumber == 1) {
            HideVehicles();
            vehicles[1].SetActive(true);
			if (bus2Unlocked == 1)
			{
				Lock.SetActive (false);
				buspriceText.text = "";
			}
			else
			{
				buspriceText.text = Bus2Price.ToString(format)+" Coins";
				Lock.SetActive (true);
			}

        }
        else if (vehicleNumber == 2)
        {
            HideVehicles();
            vehicles[2].SetActive(true);

            if (bus3Unlocked == 1)
            {
                Lock.SetActive(false);
                buspriceText.text = "";
            }
            else
            {
                Lock.SetActive(true);
                buspriceText.text = Bus3Price.ToString(format) + " Coins";

            }

        }
        else if (vehicleNumber == 3)
        {
            HideVehicles();
            vehicles[3].SetActive(true);

            if (bus4Unlocked == 1)
            {
                Lock.SetActive(false);
                buspriceText.text = "";
            }
            else
            {
                Lock.SetActive(true);
                buspriceText.text = Bus4Price.ToString(format) + " Coins";
            }
        }
        else if (vehicleNumber == 4)
        {
			print (vehicleNumber);
		}

		// Wraps 4 back to 1, though Update hides the left button while vehicleNumber is 4.
		if (vehicleNumber == 4) {
			print (vehicleNumber);
			vehicleNumber = 1;
			print (vehicleNumber);
		} else {

			vehicleNumber++;
		}
	}
	/// <summary>
	/// Deactivates every entry so the caller can activate exactly one.
	/// </summary>
	void HideVehicles()
	{
		for(int i=0;i<vehicles.Length;i++)
		{
			vehicles [i].SetActive (false);
		}
	}




}
