/*
 * Runs the title screen: Start plays music, fills the ruby and high-score labels, syncs the sound
 * and music toggles from GUISound, sets up push notifications, refreshes the language logo, and
 * begins polling for a rewarded video. Most button handlers play a touch sound and activate one
 * panel. A static instance lets the static notification handler and RewardMe reach the live title
 * screen, and any duplicate handler destroys itself in Awake. sendDailyRewardNotification posts
 * nothing until the IdsAvailable callback has stored a push user ID.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TitleCanvasHandler : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and read by static code here, so it is null whenever no title screen exists.
	/// </summary>
	public static TitleCanvasHandler instance = null;
	public Text txtHighScore0;
	public Text txtHighScore1;

	public Toggle tgSound;
	public Toggle tgMusic;

	public GameObject buyMoreRubyPanel;
	public GameObject languageOptionPanel;
	public GameObject giftBoxPanel;
	public GameObject giftBoxButton;
	public GameObject dailyRewardPanel;
	public Text txtTimeDue;
	public GameObject noticeImg;
	public GameObject selectModePanel;
	public GameObject adsFullPanel;
	public Text txtLanguageName;
	public Text debugTxt;

	[HideInInspector]
	public int buyMoreFromMode = 0; //0: click from "BUY MORE" 1: click from "Sure" ( you do not have enough ruby)

	public Text rubyTotalTxt;
	public Image logoImg;
	public GameObject rewardedVideoButton;
	public GameObject crossGameButton;
	public GameObject accountPanel;

	/// <summary>
	/// Filled only by IdsAvailable; while empty, sendDailyRewardNotification returns without
	/// posting.
	/// </summary>
	private string _pushUserID = string.Empty;
	private string _pushToken = string.Empty;


	void Awake ()   
	{
		//Check if instance already exists
		if (instance == null) {
			instance = this;
		}

		else if (instance != this) {
			// Destroys the whole GameObject of the later copy, so the first handler to wake stays
			// the instance.
			Destroy (gameObject);
		}
	}

	void Start ()
	{
		//play background music
		GUISound.instance.playBgMusic ();
		
		//init ruby
		updateUIRuby ();
	
		updateHighScoreUI ();
		//update Sound-Music Toggle
		tgSound.isOn = GUISound.instance.getIsSoundOn ();
		tgMusic.isOn = GUISound.instance.getIsMusicOn ();
		// The gift button is shown only while Config reports the rate-for-gift flag.
		if (Config.getIsRateForGift ()) {
			giftBoxButton.SetActive (true);
		} else {
			giftBoxButton.SetActive (false);
		}

		_reportFirstHighScore ();
		//Push notification
		OneSignal.StartInit ("YOUR_ONESIGNAL_APP_ID", null)
			.HandleNotificationOpened (HandleNotificationOpened)
			.EndInit ();
		OneSignal.IdsAvailable (new OneSignal.IdsAvailableCallback (IdsAvailable));

		//update current language
		updateLanguageName ();

		// Runs half a second after Start, and opens the language panel only while the shared flag
		// is still unset.
		Invoke ("_showSuggestUserLanguage", 0.5f);
		GoogleAnalyticsV4.getInstance ().LogScreen ("Title");

		// Polls immediately and then every 3 seconds until a rewarded video becomes available.
		InvokeRepeating ("_checkRewardedVideo", 0, 3);

		if (Config.isIOS ()) {
			crossGameButton.SetActive (false);
		}
	}

	/// <summary>
	/// Once a video is available, the button is shown and polling is cancelled, so the button is
	/// not hidden again here except by hideRewardVideoButton.
	/// </summary>
	private void _checkRewardedVideo ()
	{
		if (Config.isRewardedVideoAdmobAvailable ()) {
			rewardedVideoButton.SetActive (true);
			CancelInvoke ("_checkRewardedVideo");
		} else {
			rewardedVideoButton.SetActive (false);
		}
	}

	#region RewardVideo
	public void ClickRewardVideo ()
	{

		// AdMob is tried first and schedules no reward here; the Unity Ads path calls RewardMe one
		// second after showing. If neither is ready, the click does nothing.
		if (AdmobAds.instance != null && AdmobAds.instance.isRewardedVideoLoaded ()) {
			AdmobAds.instance.showRewardedVideo ();
			GoogleAnalyticsV4.getInstance ().LogScreen ("Reward Admob");
		} else if (AdsManager.isVideoReady ()) {
			AdsManager.showRewardedVideo ();
			Invoke ("RewardMe", 1);
			GoogleAnalyticsV4.getInstance ().LogScreen ("Reward UnityAds");
		}	
	}

	//self call when reward video is done
	public void RewardMe ()
	{
		// Each reward adds 5 rubies and updates the rewarded-video count, then refreshes the stage
		// canvas if one exists, else this title screen.
		Config.addRuby (5);
		Config.updateRewardedVideoNum ();
		if (StageCanvasHandler.instance != null) {
			StageCanvasHandler.instance.updateRuby ();
		} else if (instance != null) {
			instance.updateUIRuby ();
		}

		// Plays the diamond sound through GUISound when present, otherwise through PlaySound.
		if (GUISound.instance != null) {
			GUISound.instance.playCatchedDiamond ();
		} else if (PlaySound.instance != null) {
			PlaySound.instance.playCatchedDiamond ();
			instance.updateUIRuby ();
		}
	}

	public void hideRewardVideoButton ()
	{
		rewardedVideoButton.SetActive (false);
	}
	#endregion

	private void _showSuggestUserLanguage ()
	{

		if (!LanguageOptionUI.isShownSelectLanguage) {
	
			ClickShowLanguageOptionPanel ();
			LanguageOptionUI.isShownSelectLanguage = true;
		}
	}

	public void updateLanguageName ()
	{
		txtLanguageName.text = Lang.instance.currentLanguageName;

		//update logo
		string code = Lang.instance.currentLanguageCode;
		string[] arrCode = {
			"es",
			"kr",
			"pt",
			"ru",
			"tr",
			"vi",
			"zh",
			"de"
		};
		// Any code not in the list falls back to the English logo; for example "fr" loads
		// "logo/en", while "de" loads "logo/de".
		int index = System.Array.IndexOf (arrCode, code);
		if (index < 0) {
			code = "en";
		}

		string resourceName = "logo/" + code;
		// If no sprite exists at that path, Resources.Load yields null and the logo image is
		// cleared.
		Sprite logoSprite = Resources.Load (resourceName, typeof(Sprite)) as Sprite;
		logoImg.sprite = logoSprite;
	}

	// Gets called when the player opens the notification.
	private static void HandleNotificationOpened (OSNotificationOpenedResult result)
	{
		OSNotificationPayload payload = result.notification.payload;

		// Dispatches on the exact title text: the first title does nothing, "unlock all" sets
		// maxLevel to 300, the rubies title adds 100, and any other title opens the daily reward
		// panel.
		if (payload.title == "Gold Miner Time") {
			
		} else if (payload.title == "unlock all") {

			Config.maxLevel = 300;

		} else if (payload.title == "FREE 100 Rubies") {
			//free 100 ruby
			Config.addRuby (100);
			// The ruby label is refreshed only when GUISound exists and the title screen is
			// loaded.
			if (GUISound.instance != null) {
				GUISound.instance.playCatchedDiamond ();
				if (instance != null) {
					instance.updateUIRuby ();
				}
			}
		} else {
			//open Daily Reward
			if (instance != null) {
				instance.ClickShowDailyRewardPanel ();
			}
			
		}
	}

	public void IdsAvailable (string userID, string pushToken)
	{
		_pushUserID = userID;
		_pushToken = pushToken;
	}

	//send local notification when ready-or-can-collect-Daily-Reward
	public void sendDailyRewardNotification ()
	{
		if (_pushUserID != string.Empty) {
			Dictionary<string,object> parameters = new Dictionary<string, object> ();

			Dictionary<string,string> headingsDic = new Dictionary<string, string> ();
			headingsDic.Add ("en", "FREE Rubies");

			Dictionary<string,string> dailyRewardDic = new Dictionary<string, string> ();
			dailyRewardDic.Add ("en", "Daily Reward is ready to collect!");

			parameters ["headings"] = headingsDic;
			parameters ["contents"] = dailyRewardDic;

			List<string> subscribedDevices = new List<string> ();
			subscribedDevices.Add (_pushUserID);
			parameters ["include_player_ids"] = subscribedDevices;
			// Schedules delivery 86400 seconds (24 hours) from now, written in UTC with the "U"
			// full date-time pattern.
			parameters ["send_after"] = System.DateTime.Now.ToUniversalTime ().AddSeconds (86400d).ToString ("U");

			OneSignal.PostNotification (parameters, (Dictionary<string, object> responseSuccess) => {
			}, (Dictionary<string, object> responseFailure) => {
			});
		}
	}

	private void _reportFirstHighScore ()
	{
		// The PlayerPrefs flag makes this a one-time report; while the high score is still 0, the
		// flag stays unset and Start tries again on a later run.
		if (PlayerPrefs.GetInt ("reported_highscore", 0) == 0) {
			if (Config.getHighScore () != 0) {
				MyGamePlayService.reportScore (Config.getHighScore ());
				PlayerPrefs.SetInt ("reported_highscore", 1);
			}
		}
	}

	void Update ()
	{
		// Escape closes the topmost panel in order: free ruby, then IAP, then the ads-full panel
		// through its ClickNo. Only when none of these is open does it open the ads-full panel.
		if (Input.GetKeyDown (KeyCode.Escape)) {

			if ((FreeRubyPanelHandler.instance != null) && FreeRubyPanelHandler.instance.gameObject.activeSelf) {
				FreeRubyPanelHandler.instance.ClickCloseMe ();
			} else if ((MyIAPManager.instance != null) && MyIAPManager.instance.gameObject.activeSelf) {
				MyIAPManager.instance.ClickCloseMe ();
			} else if (adsFullPanel.activeSelf) {
				adsFullPanel.GetComponent<AdsfullUI> ().ClickNo ();
			} else {
				GUISound.instance.playTouch ();
				adsFullPanel.SetActive (true);
			}
		} 
	}

	public void updateHighScoreUI ()
	{
		int highScore = Config.getHighScore ();

		// With no score both labels are hidden; otherwise both get the same text, and the format
		// groups digits in threes, so 1234567 gives "1 234 567".
		if (highScore == 0) {
			txtHighScore0.gameObject.SetActive (false);
			txtHighScore1.gameObject.SetActive (false);
		} else {
			string txt = Lang.instance.getText ("best_score");
			txt += ": $" + highScore.ToString ("### ### ###");
			txtHighScore0.text = txtHighScore1.text = txt;
		}
	}

	public void updateUIRuby ()
	{
		// "D1" prints at least one digit, so a total of 0 shows as "0".
		rubyTotalTxt.text = Config.getRuby ().ToString ("D1");
	}

	public void ClickStart ()
	{
		// Start leads straight to the mode selection panel.
		ClickShowMode ();
	}

	public void ClickShowBuyRubyPanel ()
	{
		GUISound.instance.playTouch ();
		buyMoreRubyPanel.SetActive (true);
	}

	public void ClickShowLanguageOptionPanel ()
	{
		GUISound.instance.playTouch ();
		languageOptionPanel.SetActive (true);
	}

	public void ClickShareFacebook ()
	{
		Application.OpenURL (Config.facebookShareURL);
	}

	public void ClickRateUs ()
	{

		// Opens the store page for the platform, and the web page on any other platform.
		if (Config.isIOS ()) {
			Application.OpenURL (Config.rateiOSURL);
		} else if (Config.isAndroid ()) {
			Application.OpenURL (Config.rateAndroidURL);
		} else {
			Application.OpenURL (Config.rateWebURL);
		}
	}

	public void ClickToggleSound (Toggle g)
	{
		// The toggle's new state decides whether GUISound turns sound on or off.
		if (g.isOn) {
			GUISound.instance.turnOnSound ();
		} else {
			GUISound.instance.turnOffSound ();
		}
	}

	public void ClickToggleMusic (Toggle g)
	{
		if (g.isOn) {
			GUISound.instance.turnOnMusic ();
		} else {
			GUISound.instance.turnOffMusic ();
		}
	}

	public void ClickShowGift ()
	{
		GUISound.instance.playTouch ();
		giftBoxPanel.SetActive (true);
	}

	public void hideGiftButton ()
	{
		// Only hides the button; in this code, Start is the only place that can show it again.
		giftBoxButton.SetActive (false);
	}

	public void ClickShowLeaderBoard ()
	{
		MyGamePlayService.showLeaderBoard ();

		GoogleAnalyticsV4.getInstance ().LogScreen ("Click Show Leaderboard");
	}

	public void ClickShowDailyRewardPanel ()
	{
		GUISound.instance.playTouch ();
		dailyRewardPanel.SetActive (true);

		GoogleAnalyticsV4.getInstance ().LogScreen ("Click Show Daily Reward");
	}

	public void ClickShowMode ()
	{
		GUISound.instance.playTouch ();
		selectModePanel.SetActive (true);
	}

	//Click Ads cross
	public void ClickAdsCross ()
	{
		// Opens the store listing through the Android "market" URI scheme.
		string appUrl = "market://details?id=com.example.crossgame";
		Application.OpenURL (appUrl);
	}

	public void ClickShowAccountPanel ()
	{
		GUISound.instance.playTouch ();
		accountPanel.SetActive (true);
	}
}
