/*
 * Loads and shows AdMob banner, interstitial and reward-based video ads. Awake requests an
 * interstitial, plus a banner only in the scene at build index 0, unless the No_Ads preference is
 * nonzero. Start then initializes the SDK and attaches handlers to the shared reward-video
 * singleton, and OnDestroy detaches them. Every load goes through CreateAdRequest. Each show call
 * immediately starts loading a replacement, so one is pending for the next call. The event
 * handlers only print what arrived.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;
using UnityEngine.SceneManagement;


public class GoogleMobileAdsDemoScript : MonoBehaviour
{

	/// <summary>
	/// Passed to MobileAds.Initialize in Start; as a public field its value comes from the
	/// Inspector.
	/// </summary>
	public string AppID;

	private BannerView bannerView;
	private InterstitialAd interstitial;
	private RewardBasedVideoAd rewardBasedVideo;

	private float deltaTime;

	static GoogleMobileAdsDemoScript _instance;
	/// <summary>
	/// Public ad unit IDs, so values set in the Inspector replace these defaults; BannerId feeds
	/// RequestBanner and InterstialId feeds RequestInterstitial.
	/// </summary>
	public string BannerId = "ca-app-pub-3940256099942544/6300978111";
	public string InterstialId = "ca-app-pub-3940256099942544/1033173712";
	public string rewardeVideoId="ca-app-pub-3940256099942544/5224354917";


	#region UNITY MONOBEHAVIOR METHODS

	public static string OutputMessage
	{
		set { outputMessage = value; }
	}
	static string outputMessage = string.Empty;




	public void Awake()
	{
		// GetInt returns 0 for a key never set, so ads stay on until something stores a nonzero
		// No_Ads. Awake runs before Start, so these requests are made before MobileAds.Initialize
		// is called.
		if (PlayerPrefs.GetInt ("No_Ads") == 0) {
			if (interstitial == null) {
				RequestInterstitial();
			}
			// Only the scene at build index 0 gets a banner; in any other scene an existing banner
			// is hidden, and hideBanner accepts a null banner.
			if (SceneManager.GetActiveScene ().buildIndex == 0) {
				if (bannerView == null) {
					RequestBanner ();
				}
			} else {
				hideBanner ();
			} 
		} else {
			hideBanner ();
		}
	}

	/// <summary>
	/// Needs a banner to exist; bannerView is only created by RequestBanner, which Awake calls in
	/// scene 0 with ads on.
	/// </summary>
	public void showBanner()
	{
		bannerView.Show ();
	}

	public void hideBanner()
	{
		if (bannerView != null) {
			bannerView.Hide ();
		}
	}

	/// <summary>
	/// Public entry point used by the menu, pause and level screens. It does nothing when No_Ads is
	/// nonzero; otherwise it shows the interstitial if one is loaded and starts loading another.
	/// </summary>
	public void ShowInterstitial()
	{
		if (PlayerPrefs.GetInt ("No_Ads") == 0) {
			showInterstitial ();
			RequestInterstitial ();
		}
	}



	/// <summary>
	/// Unity calls Start once, after Awake and before the first Update, so the handlers below are
	/// added once per instance and OnDestroy removes the same set.
	/// </summary>
	public void Start()
	{
		// Initialize the Google Mobile Ads SDK.
		MobileAds.Initialize(AppID);

		// Get singleton reward based video ad reference.
		rewardBasedVideo = RewardBasedVideoAd.Instance;

		// RewardBasedVideoAd is a singleton, so handlers should only be registered once.
		rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
		rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

		// The singleton can outlive this instance and may already hold a loaded video, so a load
		// is started only when none is ready.
		if (!rewardBasedVideo.IsLoaded ()) {
			RequestRewardBasedVideo ();
		}

	}

	/// <summary>
	/// Each scene's instance makes its own banner and interstitial and adds its handlers to the
	/// singleton, so it frees them and takes its handlers off when its scene goes.
	/// </summary>
	public void OnDestroy()
	{
		if (bannerView != null) {
			bannerView.Destroy ();
		}
		if (interstitial != null) {
			interstitial.Destroy ();
		}
		// rewardBasedVideo stays null if the object is destroyed before Start ran, and then there
		// are no handlers to remove.
		if (rewardBasedVideo != null) {
			rewardBasedVideo.OnAdLoaded -= HandleRewardBasedVideoLoaded;
			rewardBasedVideo.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
			rewardBasedVideo.OnAdOpening -= HandleRewardBasedVideoOpened;
			rewardBasedVideo.OnAdStarted -= HandleRewardBasedVideoStarted;
			rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
			rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
			rewardBasedVideo.OnAdLeavingApplication -= HandleRewardBasedVideoLeftApplication;
		}
	}

	/// <summary>
	/// Polled every frame: with ads on, an interstitial is created when none exists. For example,
	/// Awake skipped it because No_Ads was nonzero and the value was later set back to 0.
	/// </summary>
	public void Update()
	{
		if (PlayerPrefs.GetInt ("No_Ads") == 0) {
			if (interstitial == null) {
				RequestInterstitial ();
			}

		}


		if (rewardBasedVideo == null) {
			RequestRewardBasedVideo ();
		}
	}
	#endregion

	/// <summary>
	/// Builds the request shared by every load. It marks the simulator and one fixed device ID as
	/// test devices, and adds the keyword game, a gender, a fixed birthday, a non-child-directed
	/// tag and an extra keyed color_bg.
	/// </summary>
	AdRequest CreateAdRequest()
	{
		return new AdRequest.Builder()
			.AddTestDevice(AdRequest.TestDeviceSimulator)
			.AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
			.AddKeyword("game")
			.SetGender(Gender.Male)
			.SetBirthday(new DateTime(1985, 1, 1))
			.TagForChildDirectedTreatment(false)
			.AddExtra("color_bg", "9B30FF")
			.Build();
	}

	/// <summary>
	/// Destroys any earlier banner so this instance holds one banner view, then creates a standard
	/// banner at the top of the screen. Handlers are attached before LoadAd so events for this load
	/// reach them.
	/// </summary>
	void RequestBanner()
	{
		// Clean up banner ad before creating a new one.
		if (this.bannerView != null)
		{
			this.bannerView.Destroy();
		}

		// Create a 320x50 banner at the top of the screen.
		this.bannerView = new BannerView(BannerId, AdSize.Banner, AdPosition.Top);

		// Register for ad events.
		this.bannerView.OnAdLoaded += this.HandleAdLoaded;
		this.bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
		this.bannerView.OnAdOpening += this.HandleAdOpened;
		this.bannerView.OnAdClosed += this.HandleAdClosed;
		this.bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;

		// Load a banner ad.
		this.bannerView.LoadAd(this.CreateAdRequest());
	}

	/// <summary>
	/// Each call destroys the current interstitial, loaded or not, then starts a fresh load with
	/// the same handlers attached.
	/// </summary>
	public void RequestInterstitial()
	{
		// Clean up interstitial ad before creating a new one.
		if (this.interstitial != null)
		{
			this.interstitial.Destroy();
		}

		// Create an interstitial.
		this.interstitial = new InterstitialAd(InterstialId);

		// Register for ad events.
		this.interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
		this.interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
		this.interstitial.OnAdOpening += this.HandleInterstitialOpened;
		this.interstitial.OnAdClosed += this.HandleInterstitialClosed;
		this.interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;

		// Load an interstitial ad.
		this.interstitial.LoadAd(this.CreateAdRequest());
	}


	void RequestNativeExpressAdView()
	{
		string adUnitId = rewardeVideoId;
	}

	#region RewardBasedVideoAd


	/// <summary>
	/// Needs rewardBasedVideo to have been assigned in Start; it loads into the singleton with the
	/// ad unit string written here.
	/// </summary>
	private void RequestRewardBasedVideo()
	{
		string adUnitId ="ca-app-pub-3940256099942544/5224354917";
		rewardBasedVideo.LoadAd(this.CreateAdRequest(), adUnitId);
	}


	#endregion
	/// <summary>
	/// When nothing is loaded yet, this starts a new request rather than waiting, which discards
	/// any load still in progress, and it logs that nothing was shown.
	/// </summary>
	void showInterstitial()
	{
		if (this.interstitial.IsLoaded())
		{
			this.interstitial.Show();
			RequestInterstitial ();
		}
		else
		{
			RequestInterstitial ();
			print("Interstitial is not ready yet");
		}
	}

	/// <summary>
	/// Called by the vehicle screen's video button; a new load is requested whether or not a video
	/// was shown. No coins are credited here, since HandleRewardBasedVideoRewarded only prints.
	/// </summary>
	public void ShowRewardBasedVideo()
	{
		if (rewardBasedVideo.IsLoaded())
		{
			rewardBasedVideo.Show();
			RequestRewardBasedVideo ();
		}
		else
		{
			RequestRewardBasedVideo ();
			print("Reward based video ad is not ready yet");
		}
	}

	#region Banner callback handlers

	/// <summary>
	/// Attached to each banner in RequestBanner; these handlers only print to the Unity console.
	/// </summary>
	public void HandleAdLoaded(object sender, EventArgs args)
	{
		print("HandleAdLoaded event received");
	}

	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleFailedToReceiveAd event received with message: " + args.Message);
	}

	public void HandleAdOpened(object sender, EventArgs args)
	{
		print("HandleAdOpened event received");
	}

	public void HandleAdClosed(object sender, EventArgs args)
	{
		print("HandleAdClosed event received");
	}

	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
		print("HandleAdLeftApplication event received");
	}

	#endregion

	#region Interstitial callback handlers

	/// <summary>
	/// Attached to every new interstitial in RequestInterstitial; logging only.
	/// </summary>
	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		print("HandleInterstitialLoaded event received");
	}

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}

	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		print("HandleInterstitialOpened event received");
	}

	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		print("HandleInterstitialClosed event received");
	}

	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		print("HandleInterstitialLeftApplication event received");
	}

	#endregion

	#region NativeExpress callback handlers

	public void HandleNativeExpressAdLoaded(object sender, EventArgs args)
	{
		print("HandleNativeExpressAdAdLoaded event received");

	}

	public void HandleNativeExpresseAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleNativeExpressAdFailedToReceiveAd event received with message: "
			+ args.Message);
	}

	public void HandleNativeExpressAdOpened(object sender, EventArgs args)
	{
		print("HandleNativeExpressAdAdOpened event received");
	}

	public void HandleNativeExpressAdClosed(object sender, EventArgs args)
	{
		print("HandleNativeExpressAdAdClosed event received");

	}

	public void HandleNativeExpressAdLeftApplication(object sender, EventArgs args)
	{
		print("HandleNativeExpressAdAdLeftApplication event received");
	}

	#endregion

	#region RewardBasedVideo callback handlers

	/// <summary>
	/// Attached in Start and removed in OnDestroy; logging only.
	/// </summary>
	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
		print("HandleRewardBasedVideoLoaded event received");
	}

	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print(
			"HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
	}

	public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
	{
		print("HandleRewardBasedVideoOpened event received");
	}

	public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
	{
		print("HandleRewardBasedVideoStarted event received");
	}

	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		print("HandleRewardBasedVideoClosed event received");
	}

	/// <summary>
	/// Reward carries the amount and type of the reward; they are printed, not stored.
	/// </summary>
	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		print(
			"HandleRewardBasedVideoRewarded event received for " + args.Amount.ToString() + " " + args.Type);
	}

	public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
	{
		print("HandleRewardBasedVideoLeftApplication event received");
	}

	#endregion
}
