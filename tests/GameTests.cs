/*
 * Drives the game scripts under xUnit through the Scenes builders and the Engine frame loop, and
 * asserts on saved PlayerPrefs, object activity, component fields and the lines the stubs print.
 * xUnit makes a fresh instance for each test, so the constructor runs first each time: it clears
 * the prefs, resets several statics and captures Console output in a writer for that test. Tests
 * run one at a time because this state is shared across the process. To open a scene, a test
 * builds it and then runs a zero-second frame, which calls Start and Update.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays a scene through the example's wiring and the engine loop, from clean prefs.
public class GameTests {
	readonly StringWriter output = new StringWriter();
	/// <summary>
	/// It is read again on each use, so after a scene is reopened it returns the new handler.
	/// </summary>
	TitleCanvasHandler title => TitleCanvasHandler.instance;

	public GameTests() {
		PlayerPrefs.DeleteAll();
		LanguageOptionUI.isShownSelectLanguage = false;
		Application.platform = RuntimePlatform.LinuxPlayer;
		AdsManager.ready = true;
		MyGamePlayService.bestScore = 0;
		OneSignal.notifications.Clear();
		Console.SetOut(output);
	}

	void openTitle() {
		Scenes.title();
		Engine.frame(0);
	}

	StageButton[] openStages() {
		Scenes.stages();
		Engine.frame(0);
		return Engine.objects.SelectMany(o => o.components.OfType<StageButton>()).ToArray();
	}

	[Fact]
	public void titleStartShowsSavedState() {
		// The prefs are set before the scene is built so that Awake and Start read them. Music
		// still plays because only sound_on is 0, and music has its own flag.
		Config.addRuby(7);
		PlayerPrefs.SetInt("high_score", 1234567);
		PlayerPrefs.SetInt("sound_on", 0);
		PlayerPrefs.SetInt("rate_for_gift", 0);
		PlayerPrefs.SetString("language", "de");
		openTitle();
		Assert.Contains("sound: play musicSource", output.ToString());
		Assert.Equal("7", title.rubyTotalTxt.text);
		Assert.Equal("Bestleistung: $1 234 567", title.txtHighScore0.text);
		Assert.False(title.tgSound.isOn);
		Assert.False(title.giftBoxButton.activeSelf);
		Assert.Equal("Deutsch", title.txtLanguageName.text);
		Assert.Equal("logo/de", title.logoImg.sprite.name);
		Assert.Contains("analytics: screen Title", output.ToString());
	}

	[Fact]
	public void languagePanelOpensOnceHalfASecondAfterStart() {
		openTitle();
		// The panel is due half a second after the scene started: it has not opened after 0.4 s,
		// and after 0.1 s more the float sum falls within the 1e-4 tolerance in runCalls.
		Engine.frame(0.4f);
		Assert.False(title.languageOptionPanel.activeSelf);
		Engine.frame(0.1f);
		Assert.True(title.languageOptionPanel.activeSelf);
		// After the scene is rebuilt, a full second passes and the panel stays hidden, so it opens
		// only once in a run.
		openTitle();
		Engine.frame(1);
		Assert.False(title.languageOptionPanel.activeSelf);
	}

	[Fact]
	public void rewardedVideoGivesFiveRubies() {
		openTitle();
		Assert.True(title.rewardedVideoButton.activeSelf);
		// AdMob pays 5 rubies at once and then unloads itself. The second tap's reward therefore
		// arrives only after a later frame, and once Unity Ads is not ready a third tap pays
		// nothing.
		title.ClickRewardVideo();
		Assert.Equal(5, Config.getRuby());
		title.ClickRewardVideo();
		Assert.Equal(5, Config.getRuby());
		Engine.frame(1);
		Assert.Equal("10", title.rubyTotalTxt.text);
		AdsManager.ready = false;
		title.ClickRewardVideo();
		Engine.frame(1);
		Assert.Equal(10, Config.getRuby());
	}

	[Fact]
	public void openedNotificationActsOnItsTitle() {
		openTitle();
		OneSignal.open("Gold Miner Time");
		OneSignal.open("unlock all");
		Assert.Equal(300, Config.maxLevel);
		OneSignal.open("FREE 100 Rubies");
		Assert.Equal("100", title.rubyTotalTxt.text);
		Assert.False(title.dailyRewardPanel.activeSelf);
		OneSignal.open("Come back");
		Assert.True(title.dailyRewardPanel.activeSelf);
	}

	[Fact]
	public void dailyRewardNotificationIsPostedForThisDeviceOnceItHasAnId() {
		Scenes.title();
		title.sendDailyRewardNotification();
		// Nothing is posted before the first frame has run Start.
		Assert.DoesNotContain("push", output.ToString());
		Engine.frame(0);
		title.sendDailyRewardNotification();
		var sent = OneSignal.notifications.Single();
		Assert.Equal(new[] { OneSignal.userId }, sent["include_player_ids"]);
		var due = DateTime.Parse((string)sent["send_after"]) - DateTime.UtcNow;
		// send_after must lie about a day ahead; the 0.1 h slack below 24 covers the time the test
		// takes.
		Assert.InRange(due.TotalHours, 23.9, 24);
	}

	[Fact]
	public void escapeClosesPanelsInOrderThenTogglesTheExitPanel() {
		openTitle();
		title.dailyRewardPanel.SetActive(true);
		title.buyMoreRubyPanel.SetActive(true);
		// The key counts as down for this one frame only, since Input.down is cleared at the end
		// of it. The daily reward panel closes before the ruby shop, and once none is open Escape
		// toggles adsFullPanel.
		Engine.frame(0, KeyCode.Escape);
		Assert.False(title.dailyRewardPanel.activeSelf);
		Assert.True(title.buyMoreRubyPanel.activeSelf);
		Engine.frame(0, KeyCode.Escape);
		Assert.False(title.buyMoreRubyPanel.activeSelf);
		Engine.frame(0, KeyCode.Escape);
		Assert.True(title.adsFullPanel.activeSelf);
		Engine.frame(0, KeyCode.Escape);
		Assert.False(title.adsFullPanel.activeSelf);
	}

	[Fact]
	public void titleTapsOpenPanelsAndLinks() {
		openTitle();
		title.ClickStart();
		title.ClickShowBuyRubyPanel();
		title.ClickShowGift();
		title.ClickShowDailyRewardPanel();
		title.ClickShowAccountPanel();
		Assert.All(new[] { title.selectModePanel, title.buyMoreRubyPanel, title.giftBoxPanel, title.dailyRewardPanel, title.accountPanel },
			p => Assert.True(p.activeSelf));
		title.ClickShareFacebook();
		title.ClickRateUs();
		title.ClickAdsCross();
		foreach (var url in new[] { Config.facebookShareURL, Config.rateWebURL, "market://details?id=com.example.crossgame" })
			Assert.Contains("open URL: " + url, output.ToString());
	}

	[Fact]
	public void togglesTurnSoundAndMusicOffAndOn() {
		openTitle();
		// The handlers read isOn, so each toggle is set first, as a tap would leave it.
		title.tgSound.isOn = title.tgMusic.isOn = false;
		title.ClickToggleSound(title.tgSound);
		title.ClickToggleMusic(title.tgMusic);
		Assert.Equal(0, PlayerPrefs.GetInt("sound_on") + PlayerPrefs.GetInt("music_on"));
		Assert.Contains("sound: stop musicSource", output.ToString());
		title.tgSound.isOn = title.tgMusic.isOn = true;
		title.ClickToggleSound(title.tgSound);
		title.ClickToggleMusic(title.tgMusic);
		Assert.True(GUISound.instance.getIsSoundOn() && GUISound.instance.getIsMusicOn());
	}

	[Fact]
	public void stageButtonsShowClearedCurrentAndLockedStages() {
		// With maxLevel 2, stage 1 is passed with 2 stars, stage 2 is the current stage and stage
		// 3 is locked.
		Config.maxLevel = 2;
		PlayerPrefs.SetInt("challenge_star_1", 2);
		var b = openStages();
		Assert.True(b[0].availableIcon.activeSelf && b[0].starIcon.activeSelf && !b[0].focusEffect.activeSelf);
		Assert.Equal(new[] { true, true, false }, b[0].stars.Select(s => s.activeSelf));
		Assert.True(b[1].availableIcon.activeSelf && b[1].focusEffect.activeSelf && !b[1].starIcon.activeSelf);
		Assert.True(b[2].lockedIcon.activeSelf && !b[2].availableIcon.activeSelf);
		Assert.DoesNotContain(b[2].stars.Append(b[2].starIcon), s => s.activeSelf);
	}

	[Fact]
	public void tappingAnAvailableStageLoadsItsChallenge() {
		var b = openStages();
		// maxLevel defaults to 1, so only the first button's tap sets a background.
		b[1].ClickPlay();
		Assert.Null(BackgroundManager.instance.bgImage.sprite);
		b[0].ClickPlay();
		Assert.Equal("bg/sky", BackgroundManager.instance.bgImage.sprite.name);
	}

	// Level files use '.' for decimals whatever the device's locale.
	static void underCommaDecimals(Action load) {
		var old = System.Globalization.CultureInfo.CurrentCulture;
		var culture = (System.Globalization.CultureInfo)old.Clone();
		culture.NumberFormat.NumberDecimalSeparator = ",";
		culture.NumberFormat.NumberGroupSeparator = ".";
		System.Globalization.CultureInfo.CurrentCulture = culture;
		// The culture is restored in finally, so a failing load can't leave later tests in this
		// culture.
		try { load(); } finally { System.Globalization.CultureInfo.CurrentCulture = old; }
	}

	[Fact]
	public void loadChallengePlacesItemsAndRegistersOnlyFromTheFirstMatchingComponent() {
		openStages();
		underCommaDecimals(() => StageLoader.instance.loadChallenge(1));
		Assert.Equal("bg/sky", BackgroundManager.instance.bgImage.sprite.name);
		Assert.Equal(60, Pod.instance.rotationSpeed);
		// Collects the clones in creation order by the "(Clone)" suffix that Instantiate adds.
		var items = Engine.objects.Where(o => o.name.EndsWith("(Clone)")).ToArray();
		Assert.Equal(new[] { "Rod", "Mouse", "Boom", "MysteryBox" }, items.Select(o => o.name.Replace("(Clone)", "")));
		Assert.Equal("(2, -3.5, 0)", items[1].transform.position.ToString());
		// Every clone except Rod's also carries a Rod, yet only the Rod clone fills a slot, at
		// index 3.
		Assert.Same(items[0], ChallengeSetting.instance.destroyObjects[3]);
		Assert.Single(ChallengeSetting.instance.destroyObjects, o => o != null);
	}

	[Fact]
	public void loadClassicPastLevel34ReusesAnEarlierFile() {
		openStages();
		underCommaDecimals(() => StageLoader.instance.loadClassic(68));
		// Level 68 is checked through the reused file's desert background, its three items and the
		// third item's position.
		Assert.Equal("bg/desert", BackgroundManager.instance.bgImage.sprite.name);
		var items = Engine.objects.Where(o => o.name.EndsWith("(Clone)")).ToArray();
		Assert.Equal(3, items.Length);
		Assert.Equal("(0, -4.5, 0)", items[2].transform.position.ToString());
	}

	[Fact]
	public void bestScoreIsHiddenAtZeroAndReportedOnce() {
		openTitle();
		Assert.False(title.txtHighScore0.gameObject.activeSelf);
		PlayerPrefs.SetInt("high_score", 50);
		openTitle();
		PlayerPrefs.SetInt("high_score", 90);
		openTitle();
		// bestScore keeps the maximum, so a value of 50 rather than 90 shows that the third
		// opening reported nothing.
		Assert.Equal(50, MyGamePlayService.bestScore);
	}

	[Fact]
	public void languageOutsideTheLogoListShowsTheEnglishLogo() {
		PlayerPrefs.SetString("language", "fr");
		openTitle();
		Assert.Equal("logo/en", title.logoImg.sprite.name);
	}

	[Fact]
	public void platformPicksCrossGameButtonAndRateLink() {
		Application.platform = RuntimePlatform.IPhonePlayer;
		openTitle();
		Assert.False(title.crossGameButton.activeSelf);
		title.ClickRateUs();
		Application.platform = RuntimePlatform.Android;
		// The platform is read on each click, not at scene start. The "\n" in the assert requires
		// the two URLs to be on consecutive lines.
		title.ClickRateUs();
		Assert.Contains($"{Config.rateiOSURL}\nopen URL: {Config.rateAndroidURL}", output.ToString());
	}
}
