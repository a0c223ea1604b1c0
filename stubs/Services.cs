// Stand-ins for the outside services the game calls: OneSignal push notifications, Google
// Analytics, the AdMob and Unity Ads ad services and the Google Play games leaderboard. Each
// prints what it does.
using System;
using System.Collections.Generic;
using UnityEngine;

public class OSNotificationPayload {
	public string title;
}

public class OSNotification {
	public OSNotificationPayload payload;
}

public class OSNotificationOpenedResult {
	public OSNotification notification;
}

// Push notifications for this one device: posted ones are kept and printed.
public class OneSignal {
	public delegate void IdsAvailableCallback(string playerID, string pushToken);

	public static readonly string userId = Guid.NewGuid().ToString(), pushToken = Guid.NewGuid().ToString("N");
	public static List<Dictionary<string, object>> notifications = new List<Dictionary<string, object>>();
	static Action<OSNotificationOpenedResult> opened;

	public static OneSignal StartInit(string appId, object notificationReceived) => new OneSignal();
	public OneSignal HandleNotificationOpened(Action<OSNotificationOpenedResult> handler) {
		opened = handler;
		return this;
	}
	public void EndInit() { }
	public static void IdsAvailable(IdsAvailableCallback callback) => callback(userId, pushToken);

	public static void PostNotification(Dictionary<string, object> parameters, Action<Dictionary<string, object>> onSuccess, Action<Dictionary<string, object>> onFailure) {
		if (!((List<string>)parameters["include_player_ids"]).Contains(userId)) {
			Console.WriteLine("push: refused, no such user");
			onFailure(new Dictionary<string, object> { ["errors"] = "no such user" });
			return;
		}
		notifications.Add(parameters);
		Console.WriteLine($"push: \"{((Dictionary<string, string>)parameters["headings"])["en"]}\" for {userId} at {parameters["send_after"]}");
		onSuccess(new Dictionary<string, object> { ["id"] = notifications.Count });
	}

	// The user opens a notification with this title.
	public static void open(string title) =>
		opened?.Invoke(new OSNotificationOpenedResult { notification = new OSNotification { payload = new OSNotificationPayload { title = title } } });
}

public class GoogleAnalyticsV4 {
	static readonly GoogleAnalyticsV4 one = new GoogleAnalyticsV4();
	public static GoogleAnalyticsV4 getInstance() => one;
	public void LogScreen(string name) => Console.WriteLine("analytics: screen " + name);
}

// AdMob: one rewarded video, loaded once awake; watching it to the end rewards the player.
public class AdmobAds : MonoBehaviour {
	public static AdmobAds instance = null;
	bool loaded;

	void Awake() {
		instance = this;
		loaded = true;
	}
	public bool isRewardedVideoLoaded() => loaded;
	public void showRewardedVideo() {
		Console.WriteLine("ad: AdMob rewarded video");
		loaded = false;
		TitleCanvasHandler.instance.RewardMe();
	}
}

// Unity Ads: the caller rewards the player itself.
public static class AdsManager {
	public static bool ready = true;
	public static bool isVideoReady() => ready;
	public static void showRewardedVideo() => Console.WriteLine("ad: Unity Ads rewarded video");
}

// Google Play games: keeps the best score reported.
public static class MyGamePlayService {
	public static int bestScore;
	public static void reportScore(int score) {
		bestScore = Math.Max(bestScore, score);
		Console.WriteLine("leaderboard: reported " + score);
	}
	public static void showLeaderBoard() => Console.WriteLine("leaderboard: best " + bestScore);
}
