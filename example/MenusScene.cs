// The Menus scene, built from SOLRITRA's real classes: the menu system with its camera under it, four
// primary menus with their sub menus and an extra menu, and one button for every navigation command.
extern alias menus;
using menus::SOLRITRA;
using menus::SOLRITRA.NavigationCommands;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class MenusScene
{
	public static void Build()
	{
		GameObject system = Obj("MenuSystem");
		Camera cam = Add<Camera>("MenuCamera", system);
		cam.tag = "MainCamera";
		// RequireComponent adds the RScreenManager; it finds the camera in its children and makes the screens.
		RMenuManager manager = system.AddComponent<RMenuManager>();
		manager.MenuSystemOpenedEvent.AddListener(() => Debug.Log("menu system opened"));
		manager.MenuSystemClosedEvent.AddListener(() => Debug.Log("menu system closed"));

		// Primaries from left to right: Home (default), Shop (three sub menus), Bonus (off to start), Options
		// (one sub menu). Menus live under the system until the manager puts them on a screen.
		PrimaryRMenu home = Menu<PrimaryRMenu>("Home", system, 1, "Main");
		PrimaryRMenu shop = Menu<PrimaryRMenu>("Shop", system, 2, "Store");
		PrimaryRMenu bonus = Menu<PrimaryRMenu>("Bonus", system, 3, "Extras");
		PrimaryRMenu options = Menu<PrimaryRMenu>("Options", system, 1, "Main");
		shop.subMenus.Add(Menu<SubRMenu>("ShopWeapons", system, 2, "Store"));
		shop.subMenus.Add(Menu<SubRMenu>("ShopArmor", system, 2, "Store"));
		shop.subMenus.Add(Menu<SubRMenu>("ShopItems", system, 4, "Extras"));
		options.subMenus.Add(Menu<SubRMenu>("OptionsAudio", system, 3, "Settings"));
		bonus.SetMenuState(false);
		GameObject extraObject = Obj("ExtraMenu", system, false);
		extraObject.AddComponent<Text>().text = "ExtraMenu";
		ExtraRMenu extra = extraObject.AddComponent<ExtraRMenu>();

		manager.menuSettings.primaryMenus.AddRange(new[] { home, shop, bonus, options });
		manager.menuSettings.defaultPrimaryMenu = home;
		manager.transitionSettings.subMenuTransitionOptions = new RTransitionOptions(TransitionTypes.Linear, 0.5f);
		manager.transitionSettings.extraMenuTransitionOptions =
			new RTransitionOptions(TransitionTypes.ConvexRotate, RotationalTransitionOptions.Rotate45, 1f);

		// The arrows, on a canvas shown only while the system is open and at rest.
		GameObject nav = Obj("NavCanvas", system);
		nav.AddComponent<Canvas>();
		nav.AddComponent<RNC_NavCanvas>();
		foreach (ScreenDirections d in new[] { ScreenDirections.Up, ScreenDirections.Down, ScreenDirections.Left, ScreenDirections.Right })
			Command<RNC_NavArrow>("Arrow" + d, nav, "ArrowPressed").arrowDirection = d;

		// The command buttons, on a canvas that (as the arrows') shows only while the system is open and at rest.
		GameObject commands = Obj("Commands", system);
		commands.AddComponent<Canvas>();
		commands.AddComponent<RNC_NavCanvas>();
		Command<RNC_BackToDefaultMenu>("BackToDefault", commands, "BackToHomeMenu");
		Command<RNC_BackToPrimaryMenu>("BackToPrimary", commands, "BackToPrimaryMenu");
		Command<RNC_CloseMenuSystem>("CloseSystem", commands, "CloseMenu");
		Command<RNC_GoToMenu>("GoToAuto", commands, "GoToMenu_AutoTransition", options);
		Command<RNC_GoToMenu>("GoToNone", commands, "GoToMenu_NoTransition", shop.subMenus[1]);
		Command<RNC_GoToMenu>("GoToRotate", commands, "GoToMenu_RotateTransition", options.subMenus[0]);
		Command<RNC_GoToMenu>("GoToStraight", commands, "GoToMenu_StraightTransition", home);
		var fixedGoTo = Command<RNC_GoToMenu_Fixed>("GoToFixed", commands, "GoToMenu", shop);
		fixedGoTo.transitionDirection = ScreenDirections.Down;
		fixedGoTo.transitionOptions = new RTransitionOptions(TransitionTypes.Diagonal, 1f);
		var autoNav = Command<RNC_AutoNavToMenu>("AutoNav", commands, "AutoNavToMenu", shop.subMenus[2]);
		Command<RNC_AutoNavToMenu>("AutoNavRotate", commands, "AutoNavToMenu_RotationTransitions", shop);
		Command<RNC_AutoNavToMenu>("AutoNavStraight", commands, "AutoNavToMenu_StraightTransitions", options.subMenus[0]);
		Command<RNC_SetMenuState>("ActivateBonus", commands, "ActivateMenu", bonus);
		Command<RNC_SetMenuState>("DeactivateBonus", commands, "DeactivateMenu", bonus);
		Command<RNC_SetMenuState>("ActivateGroup3", commands, "ActivateMenus", 3);
		Command<RNC_SetMenuState>("DeactivateGroup3", commands, "DeactivateMenus", 3);
		Command<RNC_SetMenuState>("ActivateExtras", commands, "ActivateMenus", "extras");
		Command<RNC_SetMenuState>("DeactivateExtras", commands, "DeactivateMenus", "extras");
		Command<RNC_ToggleExtraMenu>("ExtraOpen", commands, "OpenExtraMenu", extra);
		Command<RNC_ToggleExtraMenu>("ExtraClose", commands, "CloseExtraMenu");
		// Buttons that lead to the Bonus menu, usable only while it (or its group) is in the navigation.
		var byMenu = Command<RNC_ButtonStatusFromMenuStatus>("StatusByMenu", commands, null);
		byMenu.menu = bonus;
		var byID = Command<RNC_ButtonStatusFromGroupIDStatus>("StatusByGroupID", commands, null);
		byID.groupID = 3;
		var byName = Command<RNC_ButtonStatusFromGroupNameStatus>("StatusByGroupName", commands, null);
		byName.groupName = "Extras";
		foreach (Component status in new Component[] { byMenu, byID, byName })
			status.GetComponent<Button>().onClick.AddPersistentListener(autoNav, "AutoNavToMenu", bonus);

		// The overlay locks navigation while its canvas shows; its open button sits outside it.
		GameObject overlay = Obj("OverlayMenu", system);
		overlay.AddComponent<Canvas>().enabled = false;
		var toggle = overlay.AddComponent<RNC_ToggleOverlayMenu>();
		Button("OverlayOpen", commands, toggle, "OpenMenu");
		Button("OverlayClose", overlay, toggle, "CloseMenu");

		Button("Open", null, manager, "OpenMenu");
	}

	/// <summary>A menu whose text tells which it is.</summary>
	static T Menu<T>(string name, GameObject parent, int groupID, string groupName) where T : AbstractRMenu
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<Text>().text = name;
		T menu = go.AddComponent<T>();
		menu.groupID = groupID;
		menu.groupName = groupName;
		return menu;
	}

	/// <summary>A button carrying a navigation command whose click calls the command's method(args).</summary>
	static T Command<T>(string name, GameObject parent, string method, params object[] args) where T : RNavigationCommand
	{
		Button b = Button(name, parent, null, null);
		T command = b.gameObject.AddComponent<T>();
		if (method != null) b.onClick.AddPersistentListener(command, method, args);
		return command;
	}
}
