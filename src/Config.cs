/*
 * Keeps the game's settings and saved progress as static methods over PlayerPrefs keys, each read
 * with a default, so rubies, best score and levels persist between runs. Challenge mode and the
 * current level are plain static fields instead and are lost on restart. loadLevel hands the level
 * to StageLoader's challenge or classic loader according to that flag, so setChallengeMode must
 * come before it, and nothing here sets the flag back to false.
 */
using UnityEngine;

public static class Config
{
	public static string facebookShareURL = "https://www.facebook.com/sharer/sharer.php?u=https://example.com/game";
	public static string rateiOSURL = "itms-apps://itunes.apple.com/app/id0000000000";
	public static string rateAndroidURL = "market://details?id=com.example.game";
	public static string rateWebURL = "https://play.google.com/store/apps/details?id=com.example.game";

	static bool _isChallengeMode = false;
	static int _currentLevel = 1;

	// The highest stage reached.
	public static int maxLevel {
		get { return PlayerPrefs.GetInt ("max_level", 1); }
		set { PlayerPrefs.SetInt ("max_level", value); }
	}

	public static int getChallengeStar (int stage)
	{
		return PlayerPrefs.GetInt ("challenge_star_" + stage, 0);
	}

	public static void setChallengeMode ()
	{
		_isChallengeMode = true;
	}

	public static void setCurrentLevel (int level)
	{
		_currentLevel = level;
	}

	public static void loadLevel (int level)
	{
		if (_isChallengeMode) {
			StageLoader.instance.loadChallenge (level);
		} else {
			StageLoader.instance.loadClassic (level);
		}
	}

	public static bool getIsRateForGift ()
	{
		return PlayerPrefs.GetInt ("rate_for_gift", 1) == 1;
	}

	public static bool isIOS ()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer;
	}

	public static bool isAndroid ()
	{
		return Application.platform == RuntimePlatform.Android;
	}

	public static bool isRewardedVideoAdmobAvailable ()
	{
		// Gives false, not an exception, when no AdmobAds has awoken.
		return AdmobAds.instance != null && AdmobAds.instance.isRewardedVideoLoaded ();
	}

	public static int getRuby ()
	{
		return PlayerPrefs.GetInt ("ruby", 0);
	}

	public static void addRuby (int n)
	{
		// Read, then write: with 3 saved, addRuby(5) stores 8.
		PlayerPrefs.SetInt ("ruby", getRuby () + n);
	}

	public static void updateRewardedVideoNum ()
	{
		PlayerPrefs.SetInt ("rewarded_video_num", PlayerPrefs.GetInt ("rewarded_video_num", 0) + 1);
	}

	public static int getHighScore ()
	{
		return PlayerPrefs.GetInt ("high_score", 0);
	}
}
