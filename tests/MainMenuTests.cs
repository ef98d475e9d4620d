/*
 * Checks the MainMenu scene. Each test starts a fresh program on MainMenu, optionally with
 * PlayerPrefs written first, drives it through Play.Do, then reads back shown objects, prefs and
 * static state such as Advertisement.IsReady and CurrentBusScript.currentVehicle. Output lines
 * starting "ad:", "url:" and "scene:" show which ads, pages and scene loads the menu asked for.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class MainMenuTests
{
	[Fact]
	public void MainMenuOpensWithAdsAndTheLogoFadesAway()
	{
		Play.Start("MainMenu");
		Assert.True(Play.Shown("MainMenuButtons"));
		Assert.False(Play.Shown("RateUsDialog"));
		Assert.False(Play.Shown("ExitDialog"));
		Assert.False(Play.Shown("LevelSelectionScreen"));
		Assert.True(UnityEngine.Advertisements.Advertisement.IsReady());
		Play.Do("wait 2.5");
		Image logo = Play.Get<Image>("Logo");
		// At 2.5 s the logo's alpha is about halfway. By 5.1 s it is 0 and the image is disabled.
		Assert.InRange(logo.alpha, 0.4f, 0.6f);
		Assert.True(logo.enabled);
		Play.Do("wait 2.6");
		Assert.False(logo.enabled);
		Assert.Equal(0f, logo.alpha);
	}

	[Fact]
	public void RatePromptComesEveryThirdVisitUntilRated()
	{
		Play.Start("MainMenu");
		bool[] prompts = new bool[7];
		for (int visit = 0; visit < 7; visit++)
		{
			// Each "load MainMenu" counts as one more visit.
			if (visit > 0) Play.Do("load MainMenu");
			prompts[visit] = Play.Shown("RateUsDialog");
		}
		// The counter starts at 1, so the third and sixth visits prompt.
		Assert.Equal(new[] { false, false, true, false, false, true, false }, prompts);
		// The counter rises by one per visit: 1 at the first visit, so 8 after seven.
		Assert.Equal(8, Play.Pref("ShowRateDialog"));

		// A counter of 3 would prompt, but AlreadyRated 1 stops it.
		Play.Start("MainMenu", ("ShowRateDialog", 3), ("AlreadyRated", 1));
		Assert.False(Play.Shown("RateUsDialog"));
	}

	[Fact]
	public void LikeStoresTheRatingAndOpensTheStoreLaterJustCloses()
	{
		// A stored counter of 3 makes the first visit prompt, and the prompt hides the main
		// buttons.
		Play.Start("MainMenu", ("ShowRateDialog", 3));
		Assert.True(Play.Shown("RateUsDialog"));
		Assert.False(Play.Shown("MainMenuButtons"));
		var output = Play.Do("click Like");
		Assert.Equal(1, Play.Pref("AlreadyRated"));
		// Like stores AlreadyRated 1 and reports a store URL containing details?id=.
		Assert.Contains(output, l => l.StartsWith("url: ") && l.Contains("details?id="));
		Assert.False(Play.Shown("RateUsDialog"));
		Assert.True(Play.Shown("MainMenuButtons"));

		Play.Start("MainMenu", ("ShowRateDialog", 3));
		output = Play.Do("click Later");
		Assert.DoesNotContain(output, l => l.StartsWith("url: "));
		Assert.Equal(0, Play.Pref("AlreadyRated"));
		Assert.False(Play.Shown("RateUsDialog"));
		Assert.True(Play.Shown("MainMenuButtons"));
	}

	[Fact]
	public void EscapeOrQuitShowsAnAdAndTheExitDialogYesQuitsNoCloses()
	{
		Play.Start("MainMenu");
		// Escape shows the Unity ad before the exit dialog, and so does Quit. No closes the
		// dialog, and Yes requests quit.
		var output = Play.Do("key Escape");
		Assert.Contains("ad: unity ad shown", output);
		Assert.True(Play.Shown("ExitDialog"));
		Assert.False(Play.Shown("MainMenuButtons"));
		Play.Do("click No");
		Assert.False(Play.Shown("ExitDialog"));
		Assert.True(Play.Shown("MainMenuButtons"));
		output = Play.Do("click Quit", "click Yes");
		Assert.Contains("ad: unity ad shown", output);
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void WithoutAUnityAdTheInterstitialShows()
	{
		Play.Start("MainMenu");
		typeof(UnityEngine.Advertisements.Advertisement).GetField("initialized", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		var output = Play.Do("key Escape");
		Assert.Contains("ad: interstitial shown", output);
		Assert.DoesNotContain("ad: unity ad shown", output);
	}

	[Fact]
	public void MoreAppsOpensTheDeveloperPage()
	{
		Play.Start("MainMenu");
		Assert.Contains(Play.Do("click MoreApps"), l => l.StartsWith("url: ") && l.Contains("/dev?id="));
	}

	[Fact]
	public void PlayShowsLevelSelectionAndEasesTheCameraToCamPos()
	{
		Play.Start("MainMenu");
		Play.Do("click Play");
		Assert.True(Play.Shown("LevelSelectionScreen"));
		Assert.False(Play.Shown("MainScreen"));
		Transform cam = Play.Obj("Cam").transform;
		Vector3 target = Play.Obj("CamPos").transform.position;
		// After 0.1 s the camera is nearer CamPos but not yet there. After 2.1 s it is within
		// 0.01.
		float before = Vector3.Distance(cam.localPosition, target);
		Play.Do("wait 0.1");
		float mid = Vector3.Distance(cam.localPosition, target);
		Assert.InRange(mid, 0.01f, before - 0.01f);
		Play.Do("wait 2");
		Assert.True(Vector3.Distance(cam.localPosition, target) < 0.01f);
	}

	[Fact]
	public void LevelSelectionLocksPlaysAndGoesBack()
	{
		Play.Start("MainMenu", ("totalLevels", 3));
		Play.Do("click Play");
		// With totalLevels 3, Lock1 to Lock3 are hidden and Lock4 to Lock10 are shown.
		Assert.Equal(new[] { false, false, false, true, true, true, true, true, true, true },
			Enumerable.Range(1, 10).Select(i => Play.Shown("Lock" + i)).ToArray());
		Play.Do("click Back");
		Assert.True(Play.Shown("MainScreen"));
		Assert.False(Play.Shown("LevelSelectionScreen"));

		Play.Do("click Play");
		// Picking level 3 stores CurrentLevel 3 and shows Pleasewait. By 0.5 s the interstitial
		// has shown, Pleasewait is gone and Loading is enabled. GamePlay loads within a further
		// second.
		var output = Play.Do("click Level3");
		Assert.Equal(3, Play.Pref("CurrentLevel"));
		Assert.True(Play.Shown("Pleasewait"));
		output = Play.Do("wait 0.5");
		Assert.Contains("ad: interstitial shown", output);
		Assert.False(Play.Shown("Pleasewait"));
		Assert.True(Play.Get<Image>("Loading").enabled);
		output = Play.Do("wait 1");
		Assert.Contains("scene: loaded GamePlay", output);
	}

	[Fact]
	public void AVehicleInTheSelectorBecomesCurrentWithItsLockAndPrice()
	{
		// Bus3Status 1 makes Bus3 show no Buy button or price. Bus2 has no status pref, so it
		// shows Buy and a price of 5000.
		Play.Start("MainMenu", ("Bus3Status", 1));
		Play.Do("enter Bus2 Selector");
		Assert.Equal(2, CurrentBusScript.currentVehicle);
		Assert.True(Play.Shown("Buy"));
		Assert.Equal("5000", Play.Get<Text>("BusPriceText").text);
		// Leaving the selector hides Buy and clears the price text.
		Play.Do("exit Bus2 Selector");
		Assert.False(Play.Shown("Buy"));
		Assert.Equal("", Play.Get<Text>("BusPriceText").text);
		Play.Do("enter Bus3 Selector");
		Assert.Equal(3, CurrentBusScript.currentVehicle);
		Assert.False(Play.Shown("Buy"));
		Assert.Equal("", Play.Get<Text>("BusPriceText").text);
		// Bus1 shows no Buy button either, though no Bus1Status is stored.
		Play.Do("enter Bus1 Selector");
		Assert.Equal(1, CurrentBusScript.currentVehicle);
		Assert.False(Play.Shown("Buy"));
	}
}
