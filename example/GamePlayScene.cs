// The GamePlay scene, built from the game's real classes: the level objects and their HUD, the objective,
// pause, complete and fail dialogs, the four vehicles, the track's triggers and pickups, the hero, the
// cameras, and the helper scripts (tap, screen bounds, target placing, level reset, menu UI loader).
// The screen is 1280x720 and the Main Camera looks down +z from (0, 1, -10): the tap box sits at the
// screen's centre, the ground fills its lower half; the track lies behind the camera, out of every ray.
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using static SceneKit;

public static class GamePlayScene
{
	public static void Build()
	{
		// Started on this scene, no main menu has picked a vehicle yet: the first, as the menu's selector does.
		if (CurrentBusScript.currentVehicle < 1) CurrentBusScript.currentVehicle = 1;

		Obj("GPSound").AddComponent<AudioSource>().Play();
		Obj("buttonclick").AddComponent<AudioSource>();
		Obj("Ads").AddComponent<GoogleMobileAdsDemoScript>();
		GameObject cam = Obj("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 1, -10);
		cam.AddComponent<Camera>();
		cam.AddComponent<BikeCamera>();
		cam.AddComponent<EVP.VehicleCameraController>();

		GameObject canvas = Obj("Canvas");
		canvas.AddComponent<Canvas>();
		var game = canvas.AddComponent<GameplayScript>();
		var hero = Obj("Hero").AddComponent<HeroFlyingScript>();
		hero.steerVal = 1;
		hero.turnFactor = 4;
		hero.transform.localEulerAngles = new Vector3(0, 0, 20);

		GameObject buttons = Obj("GameButtons", canvas);
		game.GameButtons = new[] {
			Button("PauseButton", buttons, game, "pausebuttonclicked").gameObject,
			Button("LeftButton", buttons, hero, "LeftButtonDown", hero.steerVal).gameObject,
			Button("RightButton", buttons, hero, "RightButtonDown", hero.steerVal).gameObject,
			Button("ParachuteButton", buttons, game, "parachuteOn").gameObject,
		};
		game.TimeText = Label("TimeText", canvas);
		Text coins = Label("CoinText", canvas);
		Image energy = Add<Image>("EnergyBar", canvas);
		Image time = Add<Image>("TimeBar", canvas);

		GameObject objective = Obj("ObjectiveDialogue", canvas);
		Label("LevelText", objective);
		Label("ObjectiveText", objective);
		Button("Start", objective, game, "StartButtonClicked");

		GameObject pause = Obj("PauseDialog", canvas);
		Button("Resume", pause, game, "ResumeButtonClicked");
		Button("PauseRestart", pause, game, "RestartButtonClicked");
		Button("PauseHome", pause, game, "HomeButtonClicked");
		Button("SoundOn", pause, game, "SoundOn");
		Button("SoundOff", pause, game, "SoundOff");
		pause.SetActive(false);
		game.pausedialouge = pause;

		game.completeimg = Obj("CompleteImage", canvas, false);
		game.failimg = Obj("FailImage", canvas, false);
		game.waitImg = Obj("WaitImage", canvas, false);
		Label("WaitText", game.waitImg, "Please wait...");

		GameObject complete = Obj("GameCompleteDialog", canvas);
		var completeScript = complete.AddComponent<GameCompleteScript>();
		game.RewardText = Label("RewardText", complete);
		Button("CompleteNext", complete, completeScript, "NextButtonClicked");
		Button("CompleteHome", complete, completeScript, "HomeButtonClicked");
		Button("CompleteRestart", complete, completeScript, "RestartButtonClicked");
		complete.SetActive(false);
		game.GameCompleteDialog = complete;

		GameObject fail = Obj("GameFailDialog", canvas);
		var failScript = fail.AddComponent<GameFailScript>();
		Button("FailRestart", fail, failScript, "RestartButtonClicked");
		Button("FailHome", fail, failScript, "HomeButtonClicked");
		fail.SetActive(false);
		game.GameFailDialog = fail;

		GameObject levels = Obj("Levels");
		game.Levels = new GameObject[10];
		for (int i = 0; i < 10; i++) game.Levels[i] = Obj("Level" + (i + 1) + "Object", levels, false);

		// The track: the triggers, the pickups and the checkpoints that the Points reveal one by one.
		GameObject track = Obj("Track");
		track.transform.position = new Vector3(0, 0, -200);
		Box("Finish", track, new Vector3(0, 0, 80), new Vector3(10, 4, 1)).gameObject.AddComponent<CompCollider>();
		Box("Fail", track, new Vector3(0, -5, 40), new Vector3(50, 1, 50)).gameObject.AddComponent<FailCollider>();
		var final = Box("FinalPosition", track, new Vector3(0, 0, 90), new Vector3(10, 4, 1)).gameObject.AddComponent<FinalPositionScript>();
		final.finishParticles = Obj("FinishParticles", final.gameObject, false);
		Box("Energy1", track, new Vector3(0, 0, 10), Vector3.one, "Energy");
		Box("Time1", track, new Vector3(0, 0, 20), Vector3.one, "TimePicker");
		Box("Coin1", track, new Vector3(0, 0, 30), Vector3.one, "Coins");
		Box("Coin2", track, new Vector3(0, 0, 35), Vector3.one, "Coins");
		Box("CheckPoint1", track, new Vector3(0, 0, 50), new Vector3(10, 4, 1), "CheckPoint");
		GameObject checkPoints = Obj("CheckPoints", track);
		Box("Point1", checkPoints, new Vector3(0, 0, 60), new Vector3(10, 4, 1), "Points").gameObject.SetActive(false);
		Box("Point2", checkPoints, new Vector3(0, 0, 70), new Vector3(10, 4, 1), "Points").gameObject.SetActive(false);
		Obj("LastPoint", checkPoints, false);
		GameObject gate = Obj("GATE", track);
		gate.AddComponent<Animator>().enabled = false;
		Obj("transformer", track).AddComponent<Rigidbody>().isKinematic = true;

		// The vehicles: the manager shows the one picked in the main menu; each has its 90 s timer as first child.
		GameObject controls = Obj("Controls");
		controls.AddComponent<controlHub>();
		var manager = Obj("Vehicles", track).AddComponent<MyVehicleManager>();
		manager.Vehicles = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject v = Box("Vehicle" + (i + 1), manager.gameObject, new Vector3(i * 3, 0, 0), new Vector3(2, 1, 4), "Player").gameObject;
			Obj("Vehicle" + (i + 1) + "Timer", v, false).AddComponent<TextMesh>();
			var misc = v.AddComponent<MiscellaneousScrpt>();
			misc.EnergyImg = energy;
			misc.TimeImg = time;
			misc.coinCash = coins;
			misc.c1trl = controls;
			manager.Vehicles[i] = v;
		}

		// The camera switch, its name text and button.
		var cams = Obj("CameraSwitch", canvas).AddComponent<CameraSwitch>();
		cams.objects = new GameObject[3];
		string[] camNames = { "FollowCamera", "SideCamera", "TopCamera" };
		GameObject camRig = Obj("Cameras");
		for (int i = 0; i < 3; i++) cams.objects[i] = Add<Camera>(camNames[i], camRig).gameObject;
		for (int i = 1; i < 3; i++) cams.objects[i].SetActive(false);
		cams.text = Label("CameraName", cams.gameObject);
		Button("NextCamera", cams.gameObject, cams, "NextCamera");

		// A tap on the box (its own layer) in front of the Main Camera wakes the glider.
		var glider = Obj("Glider").AddComponent<HeroFlyingScript>();
		glider.enabled = false;
		BoxCollider tapBox = Box("TapBox", null, Vector3.zero, new Vector3(2, 2, 1));
		tapBox.transform.position = new Vector3(0, 1, 0);
		tapBox.gameObject.layer = 8;
		tapBox.gameObject.AddComponent<EnableComponentOnTap>().componentToEnable = glider;

		// Screen-wide press areas: a press on the right half switches the camera; one outside the middle hides the hint.
		var right = Obj("TapToSwitchCamera", canvas).AddComponent<ExecuteOnTap_WithinBoundaries>();
		right.xMin = 0.5f;
		right.eventToExecute = new UnityEngine.Events.UnityEvent();
		right.eventToExecute.AddPersistentListener(cams, "NextCamera");
		GameObject hint = Label("TapHint", canvas, "Tap the right half to switch camera").gameObject;
		var edges = Obj("TapToHideHint", canvas).AddComponent<ExecuteOnTap_WithinBoundaries>();
		edges.xMin = edges.yMin = 0.25f;
		edges.xMax = edges.yMax = 0.75f;
		edges.clickPosition = ExecuteOnTap_WithinBoundaries.ClickPositions.Outside;
		edges.eventToExecute = new UnityEngine.Events.UnityEvent();
		edges.eventToExecute.AddPersistentListener(hint, "SetActive", false);

		// The ground, and a target that a click on any collider puts 1.5 above the hit point.
		Box("Ground", null, new Vector3(0, -1, 0), new Vector3(400, 1, 400));
		Obj("Target").AddComponent<UnityStandardAssets.SceneUtils.PlaceTargetWithMouse>();

		Add<Image>("LevelReset", canvas).gameObject.AddComponent<LevelReset>();

		// The menu UI template, not in the scene: the loader makes its one copy on Awake.
		GameObject menuUI = Obj("MenuUI");
		menuUI.AddComponent<Canvas>();
		var loader = menuUI.AddComponent<SceneAndURLLoader>();
		GameObject pauseMenu = Obj("PauseMenu", menuUI);
		pauseMenu.AddComponent<PauseMenu>();
		Button("MenuUIHome", pauseMenu, loader, "SceneLoad", "MainMenu");
		Button("MenuUIWeb", pauseMenu, loader, "LoadURL", "https://example.com/");
		Host.MakeAsset(menuUI);
		Obj("MenuSceneLoader").AddComponent<MenuSceneLoader>().menuUI = menuUI;
	}
}
