// The MainMenu scene, built from the game's real classes: the main screen with its dialogs, the level
// selection and the vehicle selector.
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class MainMenuScene
{
	/// <summary>
	/// Builds the menu scene's objects, then hands the scripts their references; every button is
	/// wired by handler name through SceneKit.Button.
	/// </summary>
	public static void Build()
	{
		Obj("buttonclick").AddComponent<AudioSource>();
		Obj("Ads").AddComponent<GoogleMobileAdsDemoScript>();
		GameObject rig = Obj("CameraRig");
		Camera cam = Add<Camera>("Cam", rig);
		cam.tag = "MainCamera";
		Obj("CamPos").transform.position = new Vector3(0, 2, -6);

		GameObject canvas = Obj("Canvas");
		canvas.AddComponent<Canvas>();
		var menu = canvas.AddComponent<MainMenuScriptNew>();
		var levels = Obj("LevelSelection", canvas).AddComponent<LevelSelectionScript>();
		Image loading = Add<Image>("Loading", canvas);
		// The loading image starts disabled.
		loading.enabled = false;

		GameObject main = Obj("MainScreen", canvas);
		GameObject buttons = Obj("MainMenuButtons", main);
		Button("Play", buttons, menu, "PlayButtonClicked");
		Button("Quit", buttons, menu, "QuitButtonClicked");
		Button("MoreApps", buttons, menu, "MoreAppsButtonClicked");
		GameObject rate = Obj("RateUsDialog", main);
		Button("Like", rate, menu, "LikeButtonClicked");
		Button("Later", rate, menu, "LaterButtonClicked");
		GameObject exit = Obj("ExitDialog", main);
		Button("Yes", exit, menu, "YesButtonClicked");
		Button("No", exit, menu, "NoButtonClicked");
		Image logo = Add<Image>("Logo", canvas);

		GameObject selection = Obj("LevelSelectionScreen", canvas);
		var locks = new GameObject[10];
		// Ten level buttons, each passing its zero-based index to LevelButtonClicked (Level1
		// passes 0, Level10 passes 9). Each button holds its lock image as a child, and locks[i]
		// belongs to button i.
		for (int i = 0; i < 10; i++)
		{
			GameObject level = Button("Level" + (i + 1), selection, levels, "LevelButtonClicked", i).gameObject;
			locks[i] = Add<Image>("Lock" + (i + 1), level).gameObject;
		}
		Button("Back", selection, levels, "BackButtonClicked");
		GameObject wait = Obj("Pleasewait", selection);
		Label("PleasewaitText", wait, "Please wait...");

		menu.MainMenuButtons = buttons;
		menu.RateUsDialog = rate;
		menu.ExitDialog = exit;
		// The two scripts get the same two screens in opposite order: the menu gets the main
		// screen first, the level selection gets its own screen first.
		menu.Selections = new[] { main, selection };
		menu.logoImage = logo;
		menu.Cam = cam.transform;
		// This lookup finds the CamPos object only because it was created earlier in this method.
		menu.CamPos = GameObject.Find("CamPos");
		levels.locks = locks;
		levels.Pleasewait = wait;
		levels.Selections = new[] { selection, main };

		// Vehicle selection: the vehicles pass through the selector's trigger.
		var bus = Obj("VehicleSelection").AddComponent<BusSelectionScriptNew>();
		bus.BusPriceText = Label("BusPriceText", bus.gameObject);
		// The Buy button gets no target, so its click calls nothing in this scene.
		bus.LockedButtons = new[] { Button("Buy", bus.gameObject, null, null).gameObject, Add<Image>("LockIcon", bus.gameObject).gameObject };
		// Prices are read by vehicle number minus one, so vehicle 3 shows 10000. Vehicle 1's price
		// of 0 is never shown, because BusStatus treats vehicle 1 as always unlocked.
		bus.BusPrices = new[] { 0, 5000, 10000, 20000 };
		// The locked controls start hidden, matching vehicle 1, which is always unlocked.
		bus.HideLockedButtons();
		Box("Selector", null, Vector3.zero, Vector3.one).gameObject.AddComponent<CurrentBusScript>();
		// Vehicles 1 to 4 are tagged with their own number as a string ("1" to "4") and sit 4
		// units apart on x, at 4, 8, 12 and 16.
		for (int i = 1; i <= 4; i++)
			Box("Bus" + i, null, new Vector3(i * 4, 0, 0), new Vector3(2, 1, 4), i.ToString());
	}
}
