/*
 * Checks the GamePlay scene from start to end. Each test starts a fresh program through Level,
 * drives it with Do (clicks, collider entries, waits, taps and pointer presses), then reads back
 * shown objects, texts, gauges, PlayerPrefs and global engine state such as Time.timeScale,
 * gravity and audio volume. Do fails any test whose commands print an exception or error line.
 * Refused clicks are still allowed through, and tests assert on them directly. Tests run one at a
 * time and share static state, so Level clears the picked vehicle before every start.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class GamePlayTests
{
	// A fresh program started on the GamePlay scene at this level; no vehicle picked in a main menu yet.
	static void Level(int level, params (string, int)[] prefs)
	{
		// Static, so it carries over from a main menu or an earlier test. Resetting it here makes
		// the scene play Vehicle1, as the first test expects.
		CurrentBusScript.currentVehicle = 0;
		// The level goes in as the CurrentLevel pref, next to the caller's prefs, all of which
		// Play.Start writes to the prefs file before starting.
		Play.Start("GamePlay", prefs.Append(("CurrentLevel", level)).ToArray());
	}

	// The commands' output, which must hold no script exception or error.
	static List<string> Do(params string[] commands)
	{
		var output = Play.Do(commands);
		// Only "exception:" and "error:" lines fail here, so "refused:" lines from clicks on
		// inactive buttons come back for the tests to check.
		Assert.DoesNotContain(output, l => l.StartsWith("exception:") || l.StartsWith("error:"));
		return output;
	}

	static string Text(string name) => Play.Get<Text>(name).text;
	static float Fill(string name) => Play.Get<Image>(name).fillAmount;
	/// <summary>
	/// The shortest run to the complete dialog: start, cross the finish, then 4 s. That is long
	/// enough for the dialog to show, which the later clicks on CompleteNext, CompleteRestart and
	/// CompleteHome need.
	/// </summary>
	static readonly string[] Complete = { "click Start", "enter Vehicle1 Finish", "wait 4" };

	[Fact]
	public void ALevelStartsFromCurrentLevelPausedUntilTheStartButton()
	{
		Level(4);
		// Only the current level's object among Level1Object to Level10Object shows. For level 4
		// the expected array is true at index 3 only.
		Assert.Equal(Enumerable.Range(1, 10).Select(i => i == 4).ToArray(),
			Enumerable.Range(1, 10).Select(i => Play.Shown("Level" + i + "Object")).ToArray());
		Assert.Equal("Level 4", Text("LevelText"));
		Assert.Equal("Enjoy Adventourous Bike Ride", Text("ObjectiveText"));
		Assert.True(Play.Shown("Vehicle1"));
		Assert.False(Play.Shown("Vehicle2"));
		// Time stays at scale 0 until Start is clicked, so "wait 1" neither starts the timer (its
		// text is still empty) nor activates the pause button.
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Play.Shown("PauseButton"));
		Assert.Contains("refused: PauseButton is inactive", Do("wait 1", "click PauseButton"));
		Assert.Equal("", Text("TimeText"));
		Do("click Start");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Play.Shown("ObjectiveDialogue"));
		Assert.True(Play.Shown("PauseButton") && Play.Shown("LeftButton") && Play.Shown("RightButton") && Play.Shown("ParachuteButton"));
		// Level 4's countdown starts at 149 s, shown as 2 : 29.
		Assert.Equal("2 : 29", Text("TimeText"));
	}

	[Fact]
	public void CountdownShowsPaddedMinutesSecondsAndTheTimeoutEndsInTheFailDialog()
	{
		Level(1);
		Do("click Start");
		Assert.Equal("1 : 39", Text("TimeText"));
		// Level 1 starts at 99 s. After 34.5 s, 64.5 s are left, shown as 1 : 05. After 56 s more,
		// 8.5 s are left, shown as 0 : 09 with padded seconds. After 10 s more the timer reaches 0
		// : 00 and the level fails.
		Do("wait 34.5");
		Assert.Equal("1 : 05", Text("TimeText"));
		Do("wait 56");
		Assert.Equal("0 : 09", Text("TimeText"));
		Do("wait 10");
		Assert.Equal("0 : 00", Text("TimeText"));
		Assert.True(Play.Shown("FailImage"));
		Assert.False(Play.Shown("PauseButton"));
		// FailImage is gone within 1.5 s and WaitImage follows. Within 2.5 s more the interstitial
		// has shown, then the fail dialog opens with time frozen.
		Do("wait 1.5");
		Assert.False(Play.Shown("FailImage"));
		Assert.True(Play.Shown("WaitImage"));
		Assert.Contains("ad: interstitial shown", Do("wait 2.5"));
		Assert.False(Play.Shown("WaitImage"));
		Assert.True(Play.Shown("GameFailDialog"));
		Assert.False(Play.Shown("GameCompleteDialog"));
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void TheFinishPaysOnceUnlocksTheNextLevelAndRunsTheCompleteSequence()
	{
		Level(3, ("totalLevels", 3), ("UserCash", 100));
		// Once the level is finished, the second Finish entry and the later Fail entry are both
		// ignored.
		Do("click Start", "enter Vehicle1 Finish", "enter Vehicle1 Finish", "enter Vehicle1 Fail");
		// 100 starting cash plus the level 3 reward of 1500.
		Assert.Equal(1600, Play.Pref("UserCash"));
		Assert.False(Play.Shown("FailImage"));
		Assert.Equal("1500", Text("RewardText"));
		// Level 3 equals totalLevels 3, so finishing it raises totalLevels to 4.
		Assert.Equal(4, Play.Pref("totalLevels"));
		Assert.True(Play.Shown("CompleteImage"));
		Assert.False(Play.Shown("PauseButton"));
		Assert.False(Play.Get<AudioSource>("GPSound").isPlaying);
		// CompleteImage lasts past 1.6 s. WaitImage and the interstitial come by 2.4 s while time
		// still runs, and the dialog is open by 4.1 s with time frozen. The cash check afterwards
		// shows the dialog pays nothing more.
		Do("wait 1.6");
		Assert.False(Play.Shown("CompleteImage"));
		Assert.True(Play.Shown("WaitImage"));
		Assert.Contains("ad: interstitial shown", Do("wait 0.8"));
		Assert.False(Play.Shown("GameCompleteDialog"));
		Assert.Equal(1f, Time.timeScale);
		Do("wait 1.7");
		Assert.False(Play.Shown("WaitImage"));
		Assert.True(Play.Shown("GameCompleteDialog"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(1600, Play.Pref("UserCash"));
	}

	[Fact]
	public void FinalPositionShowsParticlesAndCompletesTwoSecondsLater_ReplayUnlocksNothing()
	{
		Level(2, ("totalLevels", 5));
		// FinalPosition, entered twice, stops the vehicle camera controller and shows the
		// particles, but completion waits.
		Do("click Start", "enter Vehicle1 FinalPosition", "enter Vehicle1 FinalPosition");
		Assert.False(Play.Get<EVP.VehicleCameraController>("Main Camera").enabled);
		Assert.True(Play.Shown("FinishParticles"));
		Do("wait 1.8");
		// Cash is still 0 at 1.8 s and 1000 by 2.1 s, so completion comes about 2 s after the
		// entry.
		Assert.Equal(0, Play.Pref("UserCash"));
		Do("wait 0.3");
		Assert.Equal(1000, Play.Pref("UserCash"));
		// Level 2 is below totalLevels 5, so finishing it leaves totalLevels unchanged.
		Assert.Equal(5, Play.Pref("totalLevels"));
		Assert.True(Play.Shown("CompleteImage"));
		Do("wait 4");
		Assert.True(Play.Shown("GameCompleteDialog"));
	}

	[Fact]
	public void TheFailColliderEndsTheGameOnceAndStopsTheBikeCamera()
	{
		Level(1);
		// After Fail, a second Fail and a Finish entry change nothing: no CompleteImage appears
		// and cash stays 0.
		Do("click Start", "enter Vehicle1 Fail", "enter Vehicle1 Fail", "enter Vehicle1 Finish");
		Assert.False(Play.Get<BikeCamera>("Main Camera").enabled);
		Assert.False(Play.Shown("CompleteImage"));
		Assert.True(Play.Shown("FailImage"));
		Assert.False(Play.Shown("PauseButton"));
		// Exactly one output line in those 4 s: the single interstitial.
		Assert.Single(Do("wait 4"), "ad: interstitial shown");
		Assert.True(Play.Shown("GameFailDialog"));
		Assert.False(Play.Shown("GameCompleteDialog"));
		Assert.Equal(0, Play.Pref("UserCash"));
	}

	[Fact]
	public void CompleteDialogNextHomeRestart_NextAfterLevel10GoesHome()
	{
		Level(5);
		// Before the level is complete, CompleteNext is inactive.
		Assert.Contains("refused: CompleteNext is inactive", Do("click CompleteNext"));
		Do(Complete);
		// Next raises CurrentLevel from 5 to 6 and reloads GamePlay, which then shows Level 6.
		Assert.Contains("scene: loaded GamePlay", Do("click CompleteNext"));
		Assert.Equal(6, Play.Pref("CurrentLevel"));
		Assert.Equal("Level 6", Text("LevelText"));
		Do(Complete);
		// Restart reloads the same level, which opens on the objective dialogue again.
		Assert.Contains("scene: loaded GamePlay", Do("click CompleteRestart"));
		Assert.Equal(6, Play.Pref("CurrentLevel"));
		Assert.True(Play.Shown("ObjectiveDialogue"));
		Do(Complete);
		Assert.Contains("scene: loaded MainMenu", Do("click CompleteHome"));

		Level(10);
		Do(Complete);
		// After level 10, Next goes to MainMenu, yet CurrentLevel is still raised to 11.
		Assert.Contains("scene: loaded MainMenu", Do("click CompleteNext"));
		Assert.Equal(11, Play.Pref("CurrentLevel"));
	}

	[Fact]
	public void FailDialogRestartsOrGoesHomeWithTheUnityAdWhenReady()
	{
		Level(1);
		Do("click Start", "enter Vehicle1 Fail", "wait 4");
		Assert.Contains("scene: loaded GamePlay", Do("click FailRestart"));
		Assert.True(Play.Shown("ObjectiveDialogue"));
		Do("click Start", "enter Vehicle1 Fail", "wait 4");
		var output = Do("click FailHome");
		// Started straight on GamePlay, the Unity ad isn't ready, so FailHome shows none.
		Assert.DoesNotContain("ad: unity ad shown", output);
		Assert.Contains("scene: loaded MainMenu", output);

		// From the main menu the Unity ad is ready, and the vehicle picked there is the one played.
		Play.Start("MainMenu", ("CurrentLevel", 1));
		Do("enter Bus2 Selector", "load GamePlay");
		Assert.True(Play.Shown("Vehicle2"));
		Assert.False(Play.Shown("Vehicle1"));
		Do("click Start", "enter Vehicle2 Fail", "wait 4");
		output = Do("click FailHome");
		Assert.Contains("ad: unity ad shown", output);
		Assert.Contains("scene: loaded MainMenu", output);
	}

	[Fact]
	public void PauseFreezesTimeWithAnAdAndTheDialog_ResumeRestartHomeAndSound()
	{
		Level(1);
		Do("click Start", "wait 1");
		// With the Unity ad not ready, the pause shows the interstitial.
		Assert.Contains("ad: interstitial shown", Do("click PauseButton"));
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Play.Shown("PauseDialog"));
		// The timer text is kept to show that 2 s paused leave it unchanged.
		string frozen = Text("TimeText");
		Do("wait 2", "click SoundOff");
		Assert.Equal(frozen, Text("TimeText"));
		Assert.Equal(0f, AudioListener.volume);
		Do("click SoundOn");
		Assert.Equal(1f, AudioListener.volume);
		Do("click Resume", "wait 1");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Play.Shown("PauseDialog"));
		// Resume plays the button click sound.
		Assert.True(Play.Get<AudioSource>("buttonclick").isPlaying);
		Assert.NotEqual(frozen, Text("TimeText"));
		Assert.Contains("scene: loaded GamePlay", Do("click PauseButton", "click PauseRestart"));
		Assert.True(Play.Shown("ObjectiveDialogue"));
		Assert.Contains("scene: loaded MainMenu", Do("click Start", "click PauseButton", "click PauseHome"));
		// The main menu made the Unity ad ready: the pause shows it instead of the interstitial.
		var ads = Do("load GamePlay", "click Start", "click PauseButton");
		Assert.Contains("ad: unity ad shown", ads);
		Assert.DoesNotContain("ad: interstitial shown", ads);
	}

	[Fact]
	public void ParachuteWeakensGravityFor0_3sThenDropsTheTransformerAndMovesTheFollowCamera()
	{
		Level(1);
		// At 0.2 s after the parachute click, gravity is weakened to (0, -1, 0) and the
		// transformer is held kinematic. By 0.3 s both are undone.
		Do("click Start", "click ParachuteButton", "wait 0.2");
		Assert.Equal(new Vector3(0, -1, 0), Physics.gravity);
		Assert.True(Play.Get<Rigidbody>("transformer").isKinematic);
		Do("wait 0.1");
		Assert.Equal(new Vector3(0, -9.81f, 0), Physics.gravity);
		Assert.False(Play.Get<Rigidbody>("transformer").isKinematic);
		// After the drop, the follow camera's settings are distance 5, height 12, view height
		// ratio 0.2 and height damping 120.
		var follow = Play.Get<EVP.VehicleCameraController>("Main Camera").smoothFollowSettings;
		Assert.Equal((5f, 12f, 0.2f, 120f), (follow.distance, follow.height, follow.viewHeightRatio, follow.heightDamping));
	}

	[Fact]
	public void PickupsRefillGaugesCountCoinsComeBack_CheckPointsOpenTheGateAndTimeThePlayer()
	{
		Level(1);
		Do("click Start", "wait 10");
		// After 10 s of play the energy bar has drained to about 0.8.
		Assert.InRange(Fill("EnergyBar"), 0.79f, 0.81f);
		Do("enter Vehicle1 Energy1", "wait 1");
		Assert.False(Play.Shown("Energy1"));
		// A second after the energy pickup, the bar stands near 0.9 and the pickup is hidden.
		Assert.InRange(Fill("EnergyBar"), 0.89f, 0.91f);
		Assert.InRange(Fill("TimeBar"), 0.77f, 0.79f);
		Do("enter Vehicle1 Time1", "enter Vehicle1 Coin1", "enter Vehicle1 Coin2", "wait 1");
		// Energy1 is back about 2 s after it was taken. Time1 and Coin1 are still hidden after 1 s
		// but back by 2.1 s.
		Assert.True(Play.Shown("Energy1"));
		Assert.InRange(Fill("EnergyBar"), 0.87f, 0.89f);
		Assert.InRange(Fill("TimeBar"), 0.87f, 0.89f);
		Assert.Equal("2", Text("CoinText"));
		Assert.False(Play.Shown("Time1") || Play.Shown("Coin1"));
		Do("wait 1.1");
		Assert.True(Play.Shown("Time1") && Play.Shown("Coin1") && Play.Shown("Coin2"));

		Assert.False(Play.Get<Animator>("GATE").enabled);
		Assert.False(Play.Shown("Vehicle1Timer"));
		// CheckPoint1 starts the gate animator, hides itself, shows Point1 and shows the timer
		// over Vehicle1.
		Do("enter Vehicle1 CheckPoint1", "wait 1");
		Assert.True(Play.Get<Animator>("GATE").enabled);
		Assert.False(Play.Shown("CheckPoint1"));
		Assert.True(Play.Shown("Point1"));
		Assert.Equal("1 : 28", Play.Get<TextMesh>("Vehicle1Timer").text);
		// Each point hides on entry and shows the next one: Point1, then Point2, then LastPoint.
		Do("enter Vehicle1 Point1");
		Assert.False(Play.Shown("Point1"));
		Assert.True(Play.Shown("Point2"));
		Do("enter Vehicle1 Point2");
		Assert.False(Play.Shown("Point2"));
		Assert.True(Play.Shown("LastPoint"));
	}

	[Fact]
	public void TheHeroSteersSidewaysAndIsLevelledWhenNotSteering()
	{
		Level(1);
		Transform hero = Play.Obj("Hero").transform;
		Assert.Equal(0f, hero.localEulerAngles.z, 3);
		Do("click Start", "click RightButton", "wait 1");
		// Steering right for 1 s puts the hero at x 4.13. Then 0.5 s of steering left brings it to
		// x 2, with y and z still 0.
		Assert.Equal(4.13f, hero.localPosition.x, 2);
		Do("click LeftButton", "wait 0.5");
		Assert.Equal(2f, hero.localPosition.x, 2);
		Assert.Equal(Vector3.zero, new Vector3(0, hero.localPosition.y, hero.localPosition.z));
	}

	[Fact]
	public void NextCameraCyclesTheThreeCamerasAndNamesTheActiveOne()
	{
		Level(1);
		// FollowCamera is repeated at the end to check that the cycle wraps after TopCamera.
		string[] names = { "FollowCamera", "SideCamera", "TopCamera", "FollowCamera" };
		for (int i = 0; i < names.Length; i++)
		{
			if (i > 0) Do("click NextCamera");
			Assert.Equal(names[i], Text("CameraName"));
			// Distinct drops the repeated name, so at each step exactly one of the three camera
			// objects shows: the one named.
			Assert.Equal(new[] { names[i] }, names.Distinct().Where(Play.Shown).ToArray());
		}
	}

	[Fact]
	public void ATapOnTheBoxEnablesTheGliderATapElsewhereDoesNot()
	{
		Level(1);
		var glider = Play.Get<HeroFlyingScript>("Glider");
		// Taps at (100, 600) and (1000, 360) leave the glider off. Only the tap at (640, 360)
		// enables it.
		Do("tap 100 600", "tap 1000 360");
		Assert.False(glider.enabled);
		Do("tap 640 360");
		Assert.True(glider.enabled);
	}

	[Fact]
	public void APressRunsTheEventInsideTheBoundsOrOutsideThemForOutside()
	{
		Level(1);
		// TapToSwitchCamera does nothing for a press at x 600 and switches to SideCamera at x 700.
		Do("pointer TapToSwitchCamera 600 100");
		Assert.Equal("FollowCamera", Text("CameraName"));
		Do("pointer TapToSwitchCamera 700 100");
		Assert.Equal("SideCamera", Text("CameraName"));
		// TapToHideHint keeps the hint for presses at (640, 360) and (900, 500) and hides it for
		// one at (640, 600).
		Do("pointer TapToHideHint 640 360", "pointer TapToHideHint 900 500");
		Assert.True(Play.Shown("TapHint"));
		Do("pointer TapToHideHint 640 600");
		Assert.False(Play.Shown("TapHint"));
	}

	[Fact]
	public void AClickOnTheGroundPutsTheTarget1_5AboveTheHitPoint()
	{
		Level(1);
		Transform target = Play.Obj("Target").transform;
		Do("tap 640 100");
		// The ray from (0, 1, -10) meets the ground's top (y -0.5) at z -6.40.
		Assert.Equal(0f, target.position.x, 3);
		// y 1 is 1.5 above the ground's top at -0.5.
		Assert.Equal(1f, target.position.y, 3);
		Assert.Equal(-6.40f, target.position.z, 2);
		// A tap at (640, 700) leaves the target where the first tap put it.
		Do("tap 640 700");
		Assert.Equal(-6.40f, target.position.z, 2);
	}

	[Fact]
	public void APointerClickOnLevelResetReloadsTheScene()
	{
		Level(2);
		Do("click Start", "enter Vehicle1 Coin1");
		Assert.Contains("scene: loaded GamePlay", Do("pointer LevelReset 5 5"));
		Assert.True(Play.Shown("ObjectiveDialogue"));
		Assert.Equal("Level 2", Text("LevelText"));
		// The reload keeps level 2 but clears the coin taken before it back to 0.
		Assert.Equal("0", Text("CoinText"));
	}

	[Fact]
	public void TheMenuUIIsMadeOnce_ItsButtonsUnpauseAndLoadMainMenuOrOpenThePage()
	{
		Level(1);
		// Exactly one root whose name starts with MenuUI exists: the clone.
		Assert.Equal(new[] { "MenuUI(Clone)" }, Host.Roots().Select(g => g.name).Where(n => n.StartsWith("MenuUI")).ToArray());
		Assert.Contains("url: https://example.com/", Do("click MenuUIWeb"));
		Do("click Start", "click PauseButton", "click SoundOff");
		Assert.Contains("scene: loaded MainMenu", Do("click MenuUIHome"));
		// MenuUIHome restores volume 1 after SoundOff and time scale 1 after the pause before
		// loading MainMenu.
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal(1f, Time.timeScale);
	}
}
