/*
 * Drives the game from a fresh launch and checks the services around the home screen: spawn pools,
 * music, the remote settings fetch, the ad networks, Facebook sharing, the image share intent and
 * sound effects. Each test starts with Play.Launch, which clears PlayerPrefs, so prefs set in the
 * savedGame action are the only saved state a test begins with. Play.Printed captures what is
 * written to Console while its steps run, and checks then read scene objects by name and the prefs
 * left behind. Several tests end with Play.NoErrors, which asserts that the engine logged no
 * errors.
 */
using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Launch, home tabs, ads, Facebook and sound.</summary>
public class ServicesTests
{
	/// <summary>
	/// The sound manager's background source; the mute tests read its isPlaying.
	/// </summary>
	static AudioSource Music => SoundManagerController.Instance.BackgroundSound;

	[Fact]
	public void Launch_MakesPoolsFetchesSettingsStartsAdsAndShowsHome()
	{
		// Waiting a tenth of a second lets the work started at launch run before the prefs and the
		// output are read.
		string printed = Play.Printed(() => { Play.Launch(); Play.Wait(0.1f); });
		// The pool name is the assert message, so a failure names the pool.
		foreach (string pool in new[] { "enemy", "vukhi", "ground", "poolboss", "Effect", "backgroud" })
			Assert.True(Play.Get<SpawnPool>(pool).gameObject.activeInHierarchy, pool);
		Assert.True(Music.isPlaying);
		// A first launch has no DateTimeAffer, so the fetch runs and writes app_version.
		Assert.Equal("1.0", PlayerPrefs.GetString("app_version"));
		// When the fetch fails, the banner is created with a different, default id, as the
		// failed-fetch test shows.
		Assert.Contains("AdMob: banner created ca-app-pub-0000000000000000/1111111111", printed);
		Assert.NotNull(Play.Get<PubNotification>("API"));
		Assert.True(Play.Active("PanelHome") && Play.Active("ImageSmartBanner"));
		Assert.False(Play.Active("Easytouch"));
		Play.NoErrors();
	}

	// The "sound" pref: 1 is muted.
	[Theory]
	[InlineData(0, true, "sound_on")]
	[InlineData(1, false, "sound_off")]
	public void Launch_PlaysMusicUnlessMuted(int sound, bool playing, string icon)
	{
		// Row 0 plays the music and shows sound_on; row 1 starts muted and shows sound_off.
		Play.Launch(() => PlayerPrefs.SetInt("sound", sound));
		Assert.Equal(playing, Music.isPlaying);
		Assert.Equal(icon, Play.Get<Image>("BtnSetting").sprite.name);
	}

	// Remote settings are fetched when the last fetch is over 3 days old (a first launch: the launch test).
	[Theory]
	[InlineData(4, true)]
	[InlineData(3, false)]
	public void Launch_FetchesSettingsWhenOverThreeDaysOld(int daysAgo, bool fetched)
	{
		// Four days ago is past the limit, so the fetch writes app_version and replaces
		// DateTimeAffer; at three days no fetch runs, and both prefs stay as they were.
		string saved = DateTime.Now.AddDays(-daysAgo).ToString();
		string printed = Play.Printed(() => { Play.Launch(() => PlayerPrefs.SetString("DateTimeAffer", saved)); Play.Wait(0.1f); });
		Assert.Equal(fetched, PlayerPrefs.GetString("app_version") != "");
		Assert.Equal(fetched, PlayerPrefs.GetString("DateTimeAffer") != saved);
		// The banner and PubNotification start whether or not a fetch ran.
		Assert.Contains("AdMob: banner created", printed);
		Assert.NotNull(Play.Get<PubNotification>("API"));
	}

	[Fact]
	public void Launch_OfflineCheckHidesSmartBanner()
	{
		// The built-scene hook changes checkUrl before the scene wakes, so the check reads a file
		// that does not exist and the smart banner ends hidden.
		Play.Launch(null, () => Play.Get<UpgradeBoss>("UpgradeBoss").checkUrl = "file:///no/such/page");
		Play.Wait(0.1f);
		Assert.False(Play.Active("ImageSmartBanner"));
	}

	[Theory]
	[InlineData(null)]                    // no answer
	[InlineData("<data><app/></data>")]   // an answer without its settings
	public void Launch_FailedFetchStillStartsAds(string answer)
	{
		string url = "file:///no/such/settings.xml";
		// A null answer keeps the missing-file URL; otherwise a temp file holds the answer, so the
		// fetch reads it but finds no settings.
		if (answer != null)
		{
			string file = Path.GetTempFileName();
			File.WriteAllText(file, answer);
			url = "file://" + file;
		}
		string printed = Play.Printed(() => { Play.Launch(null, () => Play.Get<API>("API").url = url); Play.Wait(0.1f); });
		// No app_version is written in either case, yet the banner is created with the default id.
		Assert.False(PlayerPrefs.GetString("app_version") != "");
		Assert.Contains("AdMob: banner created YOUR_ADMOB_BANNER_ID", printed);
		Assert.NotNull(Play.Get<PubNotification>("API"));
		Play.NoErrors();
	}

	[Fact]
	public void HomeTabs_ToggleAndExcludeEachOther()
	{
		// The saved coins are what TxtCoinBg must show once a tab opens.
		Play.Launch(() => PlayerPrefs.SetInt("coin", 120));
		Play.Tap("BtnQuest");
		Assert.True(Play.Active("PanelQuest") && Play.Active("CoinBg"));
		Assert.Equal("120", Play.Text("TxtCoinBg"));
		// Opening another tab closes the open one and swaps both button sprites.
		Play.Tap("BtnUpgrade");
		Assert.False(Play.Active("PanelQuest"));
		Assert.True(Play.Active("PanelUpgrade"));
		Assert.Equal("upgrade_on", Play.Get<Image>("BtnUpgrade").sprite.name);
		Assert.Equal("quest_off", Play.Get<Image>("BtnQuest").sprite.name);
		Play.Tap("BtnMaplv");
		Assert.False(Play.Active("PanelUpgrade"));
		Assert.True(Play.Active("PanelMaplv"));
		// Tapping the open tab again closes it and hides the coin counter.
		Play.Tap("BtnMaplv");
		Assert.False(Play.Active("PanelMaplv") || Play.Active("CoinBg"));
		Assert.Equal("maplv_off", Play.Get<Image>("BtnMaplv").sprite.name);
		Assert.True(Play.Active("PanelHome"));
	}

	// The map tab shows the coin counter, as the other two tabs do.
	[Fact]
	public void MapTab_ShowsCoinCounter()
	{
		Play.Launch(() => PlayerPrefs.SetInt("coin", 75));
		Play.Tap("BtnMaplv");
		Assert.True(Play.Active("CoinBg"));
		Assert.Equal("75", Play.Text("TxtCoinBg"));
	}

	[Fact]
	public void Setting_MutesThenUnmutes()
	{
		Play.Launch();
		Play.Tap("BtnSetting");
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Assert.Equal("sound_off", Play.Get<Image>("BtnSetting").sprite.name);
		Assert.False(Music.isPlaying);
		Play.Tap("BtnSetting");
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
		Assert.Equal("sound_on", Play.Get<Image>("BtnSetting").sprite.name);
		Assert.True(Music.isPlaying);
	}

	[Fact]
	public void RateOpensStore_ShareLogsInOnceThenShares()
	{
		Play.Launch();
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.runnergame", Play.Printed("tap BtnRate"));
		// The first share logs in and then shares; the second share skips the login.
		string first = Play.Printed("tap BtnShare");
		Assert.Contains("logged in", first);
		Assert.Contains("Facebook share: https://play.google.com/store/apps/details?id=com.example.runnergame", first);
		string second = Play.Printed("tap BtnShare");
		Assert.DoesNotContain("logged in", second);
		Assert.Contains("Facebook share:", second);
	}

	[Fact]
	public void ShareImage_WritesPngAndStartsShareIntent()
	{
		Play.Launch();
		string file = Application.persistentDataPath + "/myScreenShot.png";
		// Deleting the file first means File.Exists proves that this tap wrote it.
		File.Delete(file);
		string printed = Play.Printed("tap BtnShareImage");
		Assert.True(File.Exists(file));
		Assert.Contains("Android startActivity: Intent action=android.intent.action.SEND type=image/*", printed);
		Assert.Contains("android.intent.extra.STREAM=file://" + file, printed);
		Play.NoErrors();
	}

	// Nothing in the game calls ShowUserInfor; FbAvatar and FbName are the home screen's places for them.
	[Fact]
	public void UserInfo_ShowsNameAndAvatarOnceLoggedIn()
	{
		Play.Launch();
		// Sharing logs in first, so the user's name and picture are there to show.
		Play.Tap("BtnShare");
		FacebookController.Instance.ShowUserInfor(Play.Get<Image>("FbAvatar"), Play.Get<Text>("FbName"));
		Assert.Equal("Lan Nguyen", Play.Text("FbName"));
		Assert.Equal(300, Play.Get<Image>("FbAvatar").sprite.texture.width);
	}

	[Fact]
	public void AdMob_BannerHiddenInRunAndInterstitialShownOnceReady()
	{
		Play.Launch();
		Play.Tap("BtnMaplv");
		// Entering a level hides the banner, and pausing shows it again.
		Assert.Contains("AdMob: banner hidden", Play.Printed("tap Lv1"));
		string first = Play.Printed("tap BtnPause");
		Assert.Contains("AdMob: banner shown", first);
		Assert.Contains("AdMob: interstitial requested ca-app-pub-0000000000000000/2222222222", first);
		// No interstitial was ready at this first pause, so one is only requested.
		Assert.DoesNotContain("interstitial displayed", first);   // none was ready: only requested
		Play.Tap("BtnContinue");
		// After continuing, the next pause displays the interstitial that was requested.
		Assert.Contains("AdMob: interstitial displayed", Play.Printed("tap BtnPause"));
		Assert.True(AdMobAndroid.isInterstitalReady());   // the next one requested
	}

	[Fact]
	public void Chartboost_ServesAdsWhenAdsTypeIs2()
	{
		string launch = Play.Printed(() =>
		{
			Play.Launch(() =>
			{
				// A fresh DateTimeAffer skips the fetch, so the saved ads_type of 2 stays in force
				// and Chartboost serves ads instead of AdMob.
				PlayerPrefs.SetString("DateTimeAffer", DateTime.Now.ToString());
				PlayerPrefs.SetString("ads_type", "2");
			});
			Play.Wait(0.1f);
		});
		Assert.DoesNotContain("AdMob: banner created", launch);
		Assert.NotNull(Play.Get<QcChartBoots>("API"));
		Play.Tap("BtnMaplv");
		Play.Tap("Lv1");
		string pause = Play.Printed("tap BtnPause");
		Assert.Contains("Chartboost: interstitial shown", pause);
		Assert.DoesNotContain("AdMob", pause);
	}

	[Fact]
	public void Sound_EffectsReuseIdleSourcesAndAddOneWhenAllBusy()
	{
		Play.Launch();
		var sound = SoundManagerController.Instance;
		// Four quick taps, each while the earlier clicks still play, give four sources that all
		// play the click.
		for (int i = 0; i < 4; i++) Play.Tap("BtnQuest");
		Assert.Equal(4, sound.AudioSources.Count);
		Assert.All(sound.AudioSources, s => Assert.True(s.isPlaying && s.clip == sound.click));
		// After 0.6 seconds the clicks have ended, so the next two sounds reuse idle sources: the
		// count stays 4 and only click and chonboss play.
		Play.Wait(0.6f);
		Play.Tap("BtnMaplv");
		Play.Tap("Lv1");
		Assert.Equal(4, sound.AudioSources.Count);
		Assert.Equal(new[] { "click", "chonboss" }, sound.AudioSources.Where(s => s.isPlaying).Select(s => s.clip.name));
	}

	[Fact]
	public void Sound_NoEffectsWhileMuted()
	{
		// Starting muted, neither the taps nor the jump plays an effect, and the music stays off.
		Play.Launch(() => PlayerPrefs.SetInt("sound", 1));
		Play.Tap("BtnQuest");
		Play.Tap("BtnMaplv");
		Play.Tap("Lv1");
		Play.Tap("BtnJump");
		Assert.DoesNotContain(SoundManagerController.Instance.AudioSources, s => s.isPlaying);
		Assert.False(Music.isPlaying);
	}
}
