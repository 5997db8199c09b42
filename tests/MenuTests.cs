/*
 * Checks the menu scene, its purchase and restore dialogs, the ad helper and the social reports,
 * mostly through the Player's printout and the state of scene objects. The store completes a
 * purchase only for ids added to UnityPurchasing.owned, which the base class empties before each
 * test. Server answers come from Serve files, and a request with no file gets a 404. One test runs
 * the Player as its own process instead of in the test's own.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MenuTests : Game
{
	[Fact]
	public void StartFollowsSoundAdsAndRestoreFlags()
	{
		// Sound off must mute the listener. The restore flag hides the restore button, while the
		// remove-ads button stays because remove_ads is unset.
		PlayerPrefs.SetInt("soundOn", 0);
		PlayerPrefs.SetInt("restore", 1);
		string printed = Load("MenuScene");
		MenuScript menu = Find<MenuScript>();
		Assert.Equal(0f, AudioListener.volume);
		Assert.Contains("banner shown", printed);
		Assert.True(menu.btRemoveAd.activeSelf);
		Assert.False(menu.btRestore.activeSelf);

		PlayerPrefs.SetInt("soundOn", 1);
		// With remove_ads set, no banner shows and no line naming getAds is printed.
		PlayerPrefs.SetInt("remove_ads", 1);
		printed = Load("MenuScene");
		Assert.Equal(1f, AudioListener.volume);
		Assert.DoesNotContain("banner", printed);
		Assert.DoesNotContain("getAds", printed);
		Assert.False(Find<MenuScript>().btRemoveAd.activeSelf);
	}

	[Fact]
	public void ButtonsOpenTheirScenes()
	{
		Load("MenuScene");
		Run("MenuScript playDemo");
		Assert.Equal("PlayScene", Player.scene);
		Load("MenuScene");
		// playLastLevel goes to IntroScene until INTRO_SCENE_PLAYED is 1, and to LevelScene after.
		Run("MenuScript playLastLevel");
		Assert.Equal("IntroScene", Player.scene);
		PlayerPrefs.SetInt(Constant.INTRO_SCENE_PLAYED, 1);
		Load("MenuScene");
		Run("MenuScript playLastLevel");
		Assert.Equal("LevelScene", Player.scene);
		Load("MenuScene");
		Run("MenuScript openSectionScene");
		Assert.Equal("SectionScene", Player.scene);
	}

	[Fact]
	public void RemoveAdsIsRefusedUnpaidAndTakenOnceBought()
	{
		Load("MenuScene");
		MenuScript menu = Find<MenuScript>();
		Run("MenuScript openDialogRemoveAds");
		Assert.True(menu.dialogRemoveAds.activeSelf);
		// Nothing is owned yet, so the purchase is refused with a hint and the remove_ads flag
		// stays 0.
		Run("MenuScript purchaseAds");
		Assert.Equal("Click Restore Purchase", menu.toast.GetComponent<UILabel>().text);
		Assert.Equal(0, PlayerPrefs.GetInt("remove_ads", 0));
		Run("MenuScript closeDialogRemoveAds");
		Assert.False(menu.dialogRemoveAds.activeSelf);

		// Adding the id to owned makes the same purchase succeed: the flag is saved, the dialog
		// closes and the button is hidden.
		UnityPurchasing.owned.Add("remove_ads");
		Run("MenuScript openDialogRemoveAds", "MenuScript purchaseAds");
		Assert.Equal(1, PlayerPrefs.GetInt("remove_ads", 0));
		Assert.False(menu.dialogRemoveAds.activeSelf);
		Assert.False(menu.btRemoveAd.activeSelf);
		Assert.Equal("Purchase Successed!", menu.toast.GetComponent<UILabel>().text);
	}

	[Fact]
	public void RestoreGivesBackOnlyWhatTheStoreHolds()
	{
		Load("MenuScene");
		MenuScript menu = Find<MenuScript>();
		// With nothing owned, restore shows no toast, keeps the restore flag at 0 and leaves its
		// button shown.
		Run("MenuScript restorePurchase");
		Assert.False(menu.toast.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("restore", 0));
		Assert.True(menu.btRestore.activeSelf);

		UnityPurchasing.owned.Add("remove_ads");
		Run("MenuScript restorePurchase");
		Assert.Equal(1, PlayerPrefs.GetInt("remove_ads", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("restore", 0));
		Assert.Equal("Restore Successed!", menu.toast.GetComponent<UILabel>().text);
		Assert.False(menu.btRestore.activeSelf);
		Assert.False(menu.btRemoveAd.activeSelf);
	}

	[Fact]
	public void AdComesAtRandomAndOpensItsStoreLink()
	{
		// The image link goes through the proxy as well, so "/ad.png" answers the image request.
		Serve("/services?method=getAds", "{\"image\":\"http://www.levels.example/ad.png\",\"link\":\"market://details?id=ad\"}");
		Serve("/ad.png", "png");
		string printed = "";
		// The ad is shown at random, so the scene is reloaded up to 40 times until "adRecieved" is
		// printed; if every try misses, the assert after the loop fails.
		for (int i = 0; i < 40 && !printed.Contains("adRecieved"); i++)
		{
			printed = Load("MenuScene");
		}
		Assert.Contains("adRecieved", printed);
		Assert.Contains("OpenURL market://details?id=ad", Run("MenuScript openStoreAd"));
	}

	[Fact]
	public void FailedAdRequestRaisesNothing()
	{
		int raised = 0;
		Action<Texture2D> count = texture => raised++;
		// onAdRecieved is static, so the counter is taken off again right after the run, or it
		// would stay attached for later tests.
		ServerComunication.onAdRecieved += count;
		// The served folder is empty, so getAds gets a 404; the failure must be printed and the
		// event never raised.
		string printed = Printed(() => new MonoBehaviour().StartCoroutine(ServerComunication.getAds()));
		ServerComunication.onAdRecieved -= count;
		Assert.Contains("getAds failed 404", printed);
		Assert.Equal(0, raised);
	}

	[Fact]
	public void DemoLoadsWorldOneFromAFreshStart()
	{
		// Starts Player.dll under dotnet with this test's empty data folder passed in
		// PERSISTENT_DATA_PATH. Closing its input ends the command list, and ReadToEnd returns
		// once the Player closes its output.
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true
		};
		start.Environment["PERSISTENT_DATA_PATH"] = Application.persistentDataPath;
		Process player = Process.Start(start);
		player.StandardInput.WriteLine("MenuScript playDemo");
		player.StandardInput.Close();
		string printed = player.StandardOutput.ReadToEnd();
		player.WaitForExit();
		Assert.Contains("scene PlayScene", printed);
		Assert.DoesNotContain("error", printed);
	}

	[Fact]
	public void AdsStopOnceRemoved()
	{
		Load("MenuScene");
		Assert.Contains("video shown", Run("AdsManager ShowVideo"));
		Assert.Contains("interstitial shown", Run("AdsManager ShowInterstitial"));
		Assert.Contains("banner hidden", Run("AdsManager RemoveBanner"));
		// After SetupHeyZap and FetchVideo, ShowInterstitial is expected to show a video.
		Assert.Contains("video shown", Run("AdsManager SetupHeyZap", "AdsManager FetchVideo", "AdsManager ShowInterstitial"));

		PlayerPrefs.SetInt("remove_ads", 1);
		// With remove_ads set, none of the four calls may print anything.
		Assert.Equal("", Run("AdsManager FetchVideo", "AdsManager RequestBanner", "AdsManager ShowVideo", "AdsManager ShowInterstitial"));
	}

	[Fact]
	public void PlayGamesReportsToTheSocialPlatform()
	{
		Assert.Contains("signed in", Load("MenuScene"));
		Run("PlayGames UnlockAchievement first", "PlayGames UpdateLeaderboard best 50");
		// Increments add up: 2 and then 3 give 5 for the same achievement, while UnlockAchievement
		// records 100.
		Run("PlayGames IncrementAchievement " + GPGSIds.achievement_c1 + " 2", "PlayGames IncrementAchievement " + GPGSIds.achievement_c1 + " 3");
		Assert.Equal(100.0, Social.achievements["first"]);
		Assert.Equal(5.0, Social.achievements[GPGSIds.achievement_c1]);
		Assert.Contains("leaderboard best: 50", Run("PlayGames ShowLeaderboardUI"));
		Assert.Contains("leaderboard best: 50", Run("PlayGames ShowSpecificLeaderboard best"));
	}
}
