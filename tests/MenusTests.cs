// The Menus scene: SOLRITRA's menu system (002's copy) driven through the example's commands. Primaries
// Home (default), Shop (ShopWeapons, ShopArmor, ShopItems), Bonus (off to start), Options (OptionsAudio);
// primary moves rotate 30° in 1 s, sub menu moves are straight in 0.5 s, the extra menu swings (convex).
extern alias menus;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using menus::SOLRITRA;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using static UnityEngine.UI.CanvasScaler;

public class MenusTests : IDisposable
{
	// No script may throw in any of these runs.
	public void Dispose() => Assert.DoesNotContain(Host.Log, l => l.StartsWith("exception:"));

	static RMenuManager Manager => Play.Get<RMenuManager>("MenuSystem");
	static Transform Cam => Play.Obj("MenuCamera").transform;

	static void Open()
	{
		Play.Start("Menus");
		Play.Do("wait 1.1");
	}

	/// <summary>The menu on the primary screen.</summary>
	static string OnScreen() =>
		Play.Obj("MenuParent").transform.Cast<Transform>().FirstOrDefault(t => t.gameObject.activeSelf)?.name;

	/// <summary>The arrows shown, as their initials in the order Up, Down, Left, Right.</summary>
	static string Arrows() =>
		string.Concat(new[] { "Up", "Down", "Left", "Right" }.Where(d => Play.Get<Image>("Arrow" + d).enabled).Select(d => d[0]));

	static bool Usable(string button) => Play.Get<Button>(button).enabled;

	static bool AtRest() => Cam.localPosition == Vector3.zero && Cam.localRotation * Vector3.forward == Vector3.forward
		&& Cam.localRotation * Vector3.up == Vector3.up;

	static float Turn() => (float)(Math.Acos(Math.Clamp((Cam.localRotation * Vector3.forward).z, -1f, 1f)) * 180 / Math.PI);

	/// <summary>
	/// Runs the commands, then frames for the seconds: each menu that came on the primary screen in turn,
	/// with how the camera got there (move, turn, arc for both, cut for neither).
	/// </summary>
	static List<string> Steps(float seconds, params string[] commands)
	{
		var steps = new List<string>();
		string shown = OnScreen();
		bool moved = false, turned = false;
		void Look()
		{
			moved |= Cam.localPosition.magnitude > 0.5f;
			turned |= Turn() > 0.5f;
			if (OnScreen() == shown) return;
			shown = OnScreen();
			steps.Add(shown + ":" + (moved ? turned ? "arc" : "move" : turned ? "turn" : "cut"));
			moved = turned = false;
		}
		foreach (string c in commands) { Play.Do(c); Look(); }
		for (float t = 0; t < seconds; t += Program.FrameTime) { Host.Step(Program.FrameTime); Look(); }
		return steps;
	}

	[Fact]
	public void TheSystemFadesInClosesWithAFadeAndOpenBringsItBack()
	{
		Play.Start("Menus");
		Assert.Contains("log: menu system opened", Host.Log);
		CanvasGroup screen = Play.Get<CanvasGroup>("PrimaryScreen");
		Play.Do("wait 0.5");
		Assert.InRange(screen.alpha, 0.4f, 0.65f);
		Play.Do("wait 0.6", "click ArrowRight", "wait 1.2");
		Assert.Equal(1f, screen.alpha);
		Assert.Equal("Shop", OnScreen());

		var output = Play.Do("click CloseSystem", "wait 0.5");
		Assert.InRange(screen.alpha, 0.35f, 0.65f);
		Assert.DoesNotContain("log: menu system closed", output);
		output = Play.Do("wait 0.6");
		Assert.Contains("log: menu system closed", output);
		Assert.False(Play.Get<Canvas>("PrimaryScreen").enabled);
		Assert.False(Manager.enabled);

		output = Play.Do("click Open", "wait 0.5");
		Assert.Contains("log: menu system opened", output);
		Assert.True(Manager.enabled);
		Assert.InRange(screen.alpha, 0.4f, 0.65f);
		Play.Do("wait 0.6");
		Assert.Equal(1f, screen.alpha);
		Assert.Equal("Home", OnScreen());
	}

	[Fact]
	public void ArrowsAndSwipesWrapEnterAndLeaveSubMenusAndQueueInOrder()
	{
		Open();
		Assert.Equal("LR", Arrows());
		Assert.Equal(new[] { "Options:turn" }, Steps(1.2f, "click ArrowLeft"));
		Assert.Equal("DLR", Arrows());
		// Dragging to the left moves right, here round to the first menu.
		Assert.Equal(new[] { "Home:turn" }, Steps(1.2f, "swipe 900 300 100 300"));
		// Upward drags during the move queue a move down; the queue holds two, so the second is dropped.
		Assert.Equal(new[] { "Shop:turn", "ShopWeapons:move" },
			Steps(2f, "click ArrowRight", "swipe 640 100 640 500", "swipe 640 100 640 500"));
		Assert.Equal("UD", Arrows());
		// Back up, then right past the inactive Bonus.
		Assert.Equal(new[] { "Shop:move", "Options:turn" }, Steps(2f, "click ArrowUp", "swipe 900 300 100 300"));
		Assert.Equal(new[] { "OptionsAudio:move" }, Steps(1f, "click ArrowDown"));
		Assert.Equal("U", Arrows());
	}

	[Fact]
	public void GoToMenuInItsFourFormsAndTheFixedOneReachTheMenuAndComeToRest()
	{
		Open();
		foreach (var (button, step) in new[] { ("GoToAuto", "Options:turn"), ("GoToNone", "ShopArmor:cut"),
			("GoToRotate", "OptionsAudio:turn"), ("GoToStraight", "Home:move"), ("GoToFixed", "Shop:move") })
		{
			Assert.Equal(new[] { step }, Steps(1.2f, "click " + button));
			Assert.True(AtRest());
		}
	}

	[Fact]
	public void AutoNavGoesThroughTheMenusBetweenEachStepWithItsOwnTransition()
	{
		Open();
		// Into another column's third sub menu; with no options given, the primary step turns and
		// the sub menu steps move straight.
		Assert.Equal(new[] { "Shop:turn", "ShopWeapons:move", "ShopArmor:move", "ShopItems:move" }, Steps(3.5f, "click AutoNav"));
		// From a sub menu back to its own primary.
		Assert.Equal(new[] { "ShopArmor:turn", "ShopWeapons:turn", "Shop:turn" }, Steps(3.5f, "click AutoNavRotate"));
		// To the only sub menu of another column.
		Assert.Equal(new[] { "Options:move", "OptionsAudio:move" }, Steps(2.5f, "click AutoNavStraight"));
		Assert.True(AtRest());
		// Turned off in the middle of a run and opened again, the system takes moves again.
		Play.Do("click AutoNav", "wait 0.3");
		Play.Obj("MenuSystem").SetActive(false);
		Play.Obj("MenuSystem").SetActive(true);
		Play.Do("click Open", "wait 1.2");
		Assert.False(Play.Get<Canvas>("TransitionScreen").enabled);
		Assert.Equal(new[] { "Shop:turn" }, Steps(1.2f, "click ArrowRight"));
	}

	[Fact]
	public void HomeAndBackButtonsShowOnlyWhenTheyCanAct()
	{
		Open();
		Assert.False(Usable("BackToDefault"));
		Assert.False(Usable("BackToPrimary"));
		Assert.Contains("refused: BackToPrimary is disabled", Play.Do("click BackToPrimary"));
		Play.Do("click GoToNone");
		Assert.True(Usable("BackToDefault"));
		Assert.True(Usable("BackToPrimary"));
		Play.Do("click ExtraOpen", "wait 1.2");
		Assert.False(Usable("BackToDefault"));
		Assert.False(Usable("BackToPrimary"));
		// Closed by input in the way back, the extra menu hands the buttons back too.
		Play.Do("click ArrowLeft", "wait 1.2");
		Assert.True(Usable("BackToDefault"));
		Assert.True(Usable("BackToPrimary"));
		Assert.Equal(new[] { "Shop:move" }, Steps(1f, "click BackToPrimary"));
		Assert.True(Usable("BackToDefault"));
		Assert.False(Usable("BackToPrimary"));
		Assert.Equal(new[] { "Home:turn" }, Steps(1.2f, "click BackToDefault"));
		Assert.False(Usable("BackToDefault"));
	}

	[Fact]
	public void AnExtraMenuOpensOverTheActiveMenuAndClosesByButtonOrByInput()
	{
		Open();
		Assert.Equal(new[] { "ExtraMenu:arc" }, Steps(1.2f, "click ExtraOpen"));
		Assert.True(Manager.ExtraMenuIsActive);
		Assert.Equal("Home", Manager.activeMenu.name);
		Assert.Equal("U", Arrows());
		Assert.Equal(new[] { "Home:arc" }, Steps(1.2f, "click ExtraClose"));
		Assert.False(Play.Shown("ExtraMenu"));
		Assert.Equal("LR", Arrows());

		Steps(1.2f, "click ExtraOpen");
		// A downward drag moves up, the way back.
		Assert.Equal(new[] { "Home:arc" }, Steps(1.2f, "swipe 640 500 640 100"));
		Assert.False(Manager.ExtraMenuIsActive);
		Assert.False(Play.Shown("ExtraMenu"));
		Assert.Equal("LR", Arrows());
	}

	[Fact]
	public void MenuStatesByMenuGroupIDAndGroupNameChangeNavigationAndTheStatusButtons()
	{
		// Group 3 is Bonus and OptionsAudio, group "Extras" is ShopItems and Bonus; the three status
		// buttons (by Bonus, by group 3, by "Extras") lead to Bonus.
		string status() => string.Concat(new[] { "StatusByMenu", "StatusByGroupID", "StatusByGroupName" }
			.Select(n => Play.Get<Button>(n).interactable ? '1' : '0'));
		Open();
		Assert.Equal("011", status());
		Assert.Contains("refused: StatusByMenu is not interactable", Play.Do("click StatusByMenu"));
		Play.Do("click ActivateBonus");
		Assert.Equal("111", status());
		Assert.Equal(new[] { "Shop:turn", "Bonus:turn" }, Steps(2.5f, "click StatusByMenu"));

		Play.Do("click DeactivateGroup3");
		Assert.Equal("001", status());
		Assert.Equal(new[] { "Options:turn" }, Steps(1.2f, "click ArrowRight"));
		Assert.Equal("LR", Arrows());
		Play.Do("click DeactivateExtras");
		Assert.Equal("000", status());
		Play.Do("click ActivateGroup3");
		Assert.Equal("111", status());
		Assert.Equal("DLR", Arrows());
		Play.Do("click ActivateExtras", "click DeactivateBonus");
		Assert.Equal("011", status());
		Assert.Equal(new[] { "Shop:turn" }, Steps(1.2f, "click ArrowLeft"));
		// Inverted, the group name button is usable only while no menu of the group is active.
		Play.Get<menus::SOLRITRA.NavigationCommands.RNC_ButtonStatusFromGroupNameStatus>("StatusByGroupName").invert = true;
		Play.Do("click DeactivateGroup3");
		Assert.Equal("000", status());
		Play.Do("click DeactivateExtras");
		Assert.Equal("001", status());
	}

	[Fact]
	public void TheNavCanvasHidesWhileClosedOrMovingAndTheOverlayLocksNavigation()
	{
		Play.Start("Menus");
		Canvas nav = Play.Get<Canvas>("NavCanvas");
		Assert.False(nav.enabled);
		Play.Do("wait 1.1");
		Assert.True(nav.enabled);
		Play.Do("click ArrowRight");
		Assert.False(nav.enabled);
		Assert.Contains("refused: ArrowRight is on a hidden canvas", Play.Do("click ArrowRight"));
		Play.Do("wait 1.2");
		Assert.True(nav.enabled);

		Play.Do("click OverlayOpen");
		Assert.True(Play.Get<Canvas>("OverlayMenu").enabled);
		Assert.Equal("", Arrows());
		Assert.False(Usable("CloseSystem"));
		Assert.Empty(Steps(1.2f, "swipe 900 300 100 300"));
		Play.Do("click OverlayClose");
		Assert.False(Play.Get<Canvas>("OverlayMenu").enabled);
		Assert.Equal("DLR", Arrows());
		Assert.Equal(new[] { "Options:turn" }, Steps(1.2f, "swipe 900 300 100 300"));

		Play.Do("click CloseSystem", "wait 1.1");
		Assert.False(nav.enabled);
	}

	[Fact]
	public void EveryTransitionTypeEndsOnTheNewMenuAtRestAndPushBackMovesTheMenus()
	{
		Open();
		var types = new[] { TransitionTypes.Linear, TransitionTypes.LinearAndSkip, TransitionTypes.Diagonal, TransitionTypes.DiagonalAndSkip,
			TransitionTypes.Rotate, TransitionTypes.RotateAndSkip, TransitionTypes.ConvexRotate, TransitionTypes.ConvexRotateAndSkip };
		var mid = new Dictionary<TransitionTypes, (Vector3 at, float turn, Vector3 seen)>();
		string[] cycle = { "Shop", "Options", "Home" };
		for (int i = 0; i < types.Length; i++)
		{
			Manager.transitionSettings.primaryMenuTransitionOptions = new RTransitionOptions(types[i], 1f);
			Play.Do("click ArrowRight", "wait 0.5");
			mid[types[i]] = (Cam.localPosition, Turn(), Cam.InverseTransformPoint(Play.Obj("PrimaryScreen").transform.position));
			Play.Do("wait 0.7");
			Assert.Equal(cycle[i % 3], OnScreen());
			Assert.True(AtRest());
		}
		// Halfway: straight moves go right, diagonal ones down as well, rotations turn in place, convex ones
		// swing; each skip goes twice as far, or turns twice as much. The screens stay, so the camera sees them go by.
		Assert.True(mid[TransitionTypes.Linear].at.x > 100 && mid[TransitionTypes.Linear].at.y == 0 && mid[TransitionTypes.Linear].turn == 0);
		Assert.True(mid[TransitionTypes.Linear].seen.x < -100);
		Assert.True(mid[TransitionTypes.Diagonal].at.x > 100 && mid[TransitionTypes.Diagonal].at.y < -50);
		Assert.True(mid[TransitionTypes.Rotate].at == Vector3.zero && mid[TransitionTypes.Rotate].turn > 10);
		Assert.True(mid[TransitionTypes.ConvexRotate].at.magnitude > 10 && mid[TransitionTypes.ConvexRotate].turn > 10);
		for (int i = 0; i < types.Length; i += 2)
		{
			var (one, two) = (mid[types[i]], mid[types[i + 1]]);
			Assert.True(i < 4 ? Vector3.Distance(one.at * 2, two.at) < 1f : Math.Abs(one.turn * 2 - two.turn) < 0.5f, types[i + 1].ToString());
		}

		Manager.transitionSettings.pushBackWhileNavigating = true;
		Transform menus = Play.Obj("MenuParent").transform;
		Play.Do("click ArrowRight", "wait 0.8");
		Assert.Equal(10f, menus.localPosition.z);
		Play.Do("wait 1");
		Assert.Equal("Home", OnScreen());
		Assert.Equal(0f, menus.localPosition.z);
	}

	[Fact]
	public void TheCanvasScalerSetsTheScreensScaleFactorAndPixelsPerUnitInItsThreeModes()
	{
		Open();
		var scaler = (RCanvasScaler)typeof(RScreenManager).GetField("scalerSettings", BindingFlags.NonPublic | BindingFlags.Instance)
			.GetValue(Play.Get<RScreenManager>("MenuSystem"));
		Canvas canvas = Play.Get<Canvas>("PrimaryScreen");
		var screen = (RectTransform)canvas.transform;
		scaler.uiScaleMode = ScaleMode.ScaleWithScreenSize;
		scaler.screenMatchMode = ScreenMatchMode.Expand;
		Assert.Equal(1.2f, canvas.scaleFactor, 3);
		// The screen refits a frame after the resolution changes, against the 800x600 reference.
		Play.Do("screen 1600 600", "wait 0.1");
		Assert.Equal(1f, canvas.scaleFactor, 3);
		scaler.screenMatchMode = ScreenMatchMode.Shrink;
		Assert.Equal(2f, canvas.scaleFactor, 3);
		Assert.Equal(new Vector2(800, 300), screen.sizeDelta);
		scaler.matchWidthOrHeight = 0.5f;
		scaler.screenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
		Assert.Equal(1.414f, canvas.scaleFactor, 3);
		Assert.Equal(100f, canvas.referencePixelsPerUnit);

		scaler.uiScaleMode = ScaleMode.ConstantPhysicalSize;
		Assert.Equal(96f / 72f, canvas.scaleFactor, 3);
		Assert.Equal(75f, canvas.referencePixelsPerUnit, 3);
		scaler.scaleFactor = 1.5f;
		scaler.uiScaleMode = ScaleMode.ConstantPixelSize;
		Assert.Equal(1.5f, canvas.scaleFactor);
		Assert.Equal(100f, canvas.referencePixelsPerUnit);
		Assert.Equal("Home", OnScreen());
	}

	[Fact]
	public void GroupGettersFindMenusByIDAndByNameWithAndWithoutCase()
	{
		Open();
		RMenuManager m = Manager;
		string names(IEnumerable<AbstractRMenu> found) => string.Join(",", found.Select(x => x.name));
		Assert.Equal("Bonus,OptionsAudio", names(m.GetMenus(3)));
		Assert.Equal("Home,Options", names(m.GetPrimaryMenus(1)));
		Assert.Equal("OptionsAudio", names(m.GetSubMenus(3)));
		Assert.Equal("Shop,ShopWeapons,ShopArmor", names(m.GetMenus("Store")));
		Assert.Equal("ShopItems,Bonus", names(m.GetMenus(" Extras ")));
		Assert.Equal("", names(m.GetMenus("extras")));
		Assert.Equal("ShopItems,Bonus", names(m.GetMenus("EXTRAS", true)));
		Assert.Equal("", names(m.GetPrimaryMenus("extras")));
		Assert.Equal("Bonus", names(m.GetPrimaryMenus("extras", true)));
		Assert.Equal("", names(m.GetSubMenus("eXtras")));
		Assert.Equal("ShopItems", names(m.GetSubMenus("eXtras", true)));
	}

	[Fact]
	public void AStraightTransitionGlidesOverItsWholeTime()
	{
		// The sub menu move is straight in 0.5 s, down by the screen's height of 200.
		Open();
		Play.Do("click ArrowRight", "wait 1.2", "click ArrowDown", "wait 0.2");
		Assert.InRange(-Cam.localPosition.y / 200f, 0.4f, 0.55f);
		Play.Do("wait 0.2");
		Assert.InRange(-Cam.localPosition.y / 200f, 0.8f, 0.95f);
		Play.Do("wait 0.3");
		Assert.Equal("ShopWeapons", OnScreen());
	}

	[Fact]
	public void ARotationTurnsTheCameraAboutTheWorldAxisTheCanvasWasTurnedAbout()
	{
		Open();
		var rig = new GameObject("MenuRig");
		rig.transform.rotation = Quaternion.Euler(0, 0, 90);
		Play.Obj("MenuSystem").transform.SetParent(rig.transform, false);
		// Turning right, the canvas went round the world's up axis, so the camera's view must stay level.
		Play.Do("click ArrowRight", "wait 0.5");
		Vector3 view = Cam.rotation * Vector3.forward;
		Assert.InRange(view.y, -0.01f, 0.01f);
		Assert.InRange(view.x, 0.2f, 0.3f);
	}

	[Fact]
	public void AWrapAroundScanThatComesBackToTheStartFindsNothing()
	{
		Open();
		Manager.SetMenuState(false, Play.Get<PrimaryRMenu>("Shop"));
		Manager.SetMenuState(false, Play.Get<PrimaryRMenu>("Options"));
		Assert.Equal("", Arrows());
		Assert.Empty(Steps(1.2f, "swipe 900 300 100 300"));
		Assert.Equal("Home", OnScreen());
	}
}
