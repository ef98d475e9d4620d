// The start: plays the engine's part. It registers the scenes, loads the first and reads commands,
// one a line, printing each command and what it led to.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

public static class Program
{
	/// <summary>
	/// One frame at 30 frames a second, about 0.0333 s. Commands that change state step the engine
	/// by this much so their effects show before the next command; prefs and show do not step.
	/// </summary>
	public const float FrameTime = 1f / 30f;

	public static void Main(string[] args)
	{
		string scene = "MainMenu";
		string prefs = null;
		// "--prefs" followed by a path names the preferences file. Any other argument becomes the
		// scene name, so the last one wins, and with none the game starts on MainMenu. A trailing
		// "--prefs" with no path after it is taken as a scene name.
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
			else scene = args[i];
		}
		Host.Output = Console.WriteLine;
		Start(scene, prefs);
		string line;
		// Reading stops when Application.Quit has set the quit flag, when input ends, or when Run
		// returns false for "quit".
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			// Blank lines and lines starting with # are skipped without being echoed, so command
			// scripts can carry comments.
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			if (!Run(line, Console.WriteLine)) break;
		}
	}

	/// <summary>A new engine with the game's scenes in build order, the first one loaded.</summary>
	public static void Start(string scene, string prefsFile = null)
	{
		Host.Reset();
		if (prefsFile != null) Host.UsePrefsFile(prefsFile);
		// The registration order is the build order the game's scenes have.
		Host.RegisterScene("MainMenu", MainMenuScene.Build);
		Host.RegisterScene("GamePlay", GamePlayScene.Build);
		Host.RegisterScene("Menus", MenusScene.Build);
		// A frame is stepped only if the scene loaded.
		if (Host.LoadScene(scene)) Host.Step(FrameTime);
	}

	/// <summary>
	/// Invariant culture makes "0.5" parse the same way on machines whose culture uses a decimal
	/// comma.
	/// </summary>
	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>Runs one command; false on quit.</summary>
	public static bool Run(string line, Action<string> print)
	{
		// A null separator array splits on any whitespace, and empty entries are dropped, so runs
		// of spaces or tabs give no empty words.
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		// A missing argument throws IndexOutOfRangeException at w[1] and beyond, and a malformed
		// number throws FormatException. Both are caught and reported so the session goes on; any
		// other exception still escapes.
		try
		{
			switch (w[0])
			{
				case "quit": return false;
				case "load": if (Host.LoadScene(w[1])) Host.Step(FrameTime); break;
				case "wait": Host.Wait(F(w[1]), FrameTime); break;
				case "screen": Screen.SetResolution(int.Parse(w[1]), int.Parse(w[2]), false); Host.Step(FrameTime); break;
				case "prefs":
					foreach (var p in Host.PrefLines()) print(p);
					break;
				case "click":
				{
					GameObject go = Find(w[1], print);
					if (go == null) break;
					// Click returns a reason when it refuses the click. In that case no frame is
					// stepped.
					string refused = Host.Click(go);
					if (refused != null) print("refused: " + refused);
					else Host.Step(FrameTime);
					break;
				}
				case "key":
					// Key names are matched without regard to case, so "escape" gives
					// KeyCode.Escape. Enum.TryParse also accepts a number, so "4" gives Escape as
					// well.
					if (!Enum.TryParse(w[1], true, out KeyCode key)) { print("unknown key " + w[1]); break; }
					Host.KeyDown(key);
					Host.Step(FrameTime);
					break;
				case "tap":
				{
					// Press and release happen at the same point, each followed by its own frame,
					// so scripts see the button-down and the button-up in separate frames.
					var at = new Vector2(F(w[1]), F(w[2]));
					Host.MouseDown(at); Host.Step(FrameTime);
					Host.MouseUp(at); Host.Step(FrameTime);
					break;
				}
				case "swipe":
				{
					var from = new Vector2(F(w[1]), F(w[2]));
					var to = new Vector2(F(w[3]), F(w[4]));
					// The duration defaults to 0.2 s. The press frame counts toward it, so Wait
					// gets 0.2 − 0.0333 ≈ 0.1667 s and the release follows about 0.2 s after the
					// press.
					float seconds = w.Length > 5 ? F(w[5]) : 0.2f;
					Host.MouseDown(from); Host.Step(FrameTime);
					Host.Wait(seconds - FrameTime, FrameTime);
					Host.MouseUp(to); Host.Step(FrameTime);
					break;
				}
				case "pointer":
				{
					GameObject go = Find(w[1], print);
					if (go != null) { Host.Pointer(go, new Vector2(F(w[2]), F(w[3]))); Host.Step(FrameTime); }
					break;
				}
				case "enter":
				case "exit":
				{
					// Both names are looked up before the check, so each missing object gets its
					// own "no object named" line.
					GameObject a = Find(w[1], print), b = Find(w[2], print);
					// The command word picks the call: "enter" passes true and "exit" passes
					// false.
					if (a != null && b != null) { Host.Trigger(a, b, w[0] == "enter"); Host.Step(FrameTime); }
					break;
				}
				case "show":
					// With a name, this prints that object's transform and then its subtree; with
					// no name it prints every root's tree.
					if (w.Length > 1)
					{
						GameObject go = Find(w[1], print);
						if (go == null) break;
						Transform t = go.transform;
						print($"{go.name}: position {t.position} rotation {t.eulerAngles} scale {t.localScale}");
						Show(go, 0, print);
					}
					else foreach (GameObject root in Host.Roots().ToList()) Show(root, 0, print);
					break;
				default: print("unknown command: " + w[0]); break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
		{
			print("bad arguments: " + line.Trim());
		}
		// Every path except "quit" returns true, including unknown commands and bad arguments.
		return true;
	}

	static GameObject Find(string name, Action<string> print)
	{
		GameObject go = Host.FindAny(name);
		if (go == null) print("no object named " + name);
		return go;
	}

	/// <summary>An active object and its active children, each with what a player would see.</summary>
	public static void Show(GameObject go, int depth, Action<string> print)
	{
		// An object with activeSelf false is skipped together with its whole subtree, since the
		// recursion stops here.
		if (!go.activeSelf) return;
		string what = "";
		foreach (Component c in go.GetComponents<Component>())
		{
			// Only the first matching case runs for each component, so a component caught by an
			// earlier case is never reported as "(off)" by the last one.
			switch (c)
			{
				case Text t: what += $" text \"{t.text}\""; break;
				case TextMesh tm: what += $" textmesh \"{tm.text}\""; break;
				case Image i: what += $" image {(i.enabled ? "on" : "off")} fill {i.fillAmount:0.00} alpha {i.alpha:0.00}"; break;
				case Button b: what += $" button {(b.enabled ? "on" : "off")}{(b.interactable ? "" : " not-interactable")}"; break;
				case Canvas cv: what += $" canvas {(cv.enabled ? "on" : "off")}"; break;
				case CanvasGroup g: what += $" alpha {g.alpha:0.00}"; break;
				case Camera cam: what += $" camera at {cam.transform.position} rot {cam.transform.eulerAngles} fov {cam.fieldOfView:0.#}"; break;
				case Behaviour bh when !bh.enabled: what += $" {bh.GetType().Name}(off)"; break;
			}
		}
		// Each depth level indents the line by two spaces.
		print(new string(' ', depth * 2) + go.name + what);
		for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, depth + 1, print);
	}
}
