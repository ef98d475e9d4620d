// The stand-in's own driver (not part of Unity's API): it plays the engine's part for the example and the tests.
// It registers scenes in build order with a builder, loads one, steps frames with a given real delta and this
// frame's input, sends trigger contacts, pointer presses and button clicks, and reports what the game does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
	/// <summary>
	/// All engine state lives in the static fields here: the registered scene builders, the current
	/// SceneData whose object list every new GameObject joins through Adopt, and the pending
	/// invokes, coroutines and fades that a scene load discards. Lifecycle messages such as Awake,
	/// OnEnable, Start and Update are found by name through reflection on the script's own types
	/// and run through Guard, so a throwing script adds an exception line to Log instead of
	/// stopping the caller. While a scene builder or Instantiate runs, building holds back
	/// activation, and scripts are woken afterward in hierarchy order. Reset returns everything to
	/// a fresh state, and scenes must be registered before LoadScene can find them.
	/// </summary>
	public static class Host
	{
		public class SceneData
		{
			public string name = "";
			public int index = -1;
			public List<GameObject> objects = new List<GameObject>();
		}

		class Invocation { public MonoBehaviour owner; public string method; public float due; }
		class Routine
		{
			public MonoBehaviour owner; public IEnumerator body; public Coroutine handle = new Coroutine();
			public Coroutine waitFor; public float waitUntil = float.NegativeInfinity; public long yieldFrame;
		}
		class Fade { public Graphic graphic; public float from, to, duration, elapsed; public bool unscaled; }

		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static SceneData current = new SceneData();
		static List<Invocation> invokes = new List<Invocation>();
		static List<Routine> routines = new List<Routine>();
		static List<Fade> fades = new List<Fade>();
		static bool building;
		static object pendingLoad;
		static long frame;

		/// <summary>Every line the game reported: logs, scene loads, URLs, ads, quit, exceptions.</summary>
		public static readonly List<string> Log = new List<string>();
		public static Action<string> Output;
		public static bool QuitRequested { get; internal set; }
		public static int CurrentSceneIndex => current.index;
		public static string CurrentSceneName => current.name;
		public static string ScenePath(string name) => "Assets/Scenes/" + name + ".unity";

		public static void Report(string line)
		{
			Log.Add(line);
			Output?.Invoke(line);
		}

		/// <summary>Back to a new engine: no scenes, time 0, default screen, empty preferences.</summary>
		public static void Reset()
		{
			foreach (var g in current.objects) g.destroyed = true;
			current = new SceneData();
			scenes.Clear(); invokes.Clear(); routines.Clear(); fades.Clear(); Log.Clear();
			pendingLoad = null; frame = 0; building = false; QuitRequested = false;
			Time.time = Time.deltaTime = Time.unscaledDeltaTime = 0; Time.timeScale = 1;
			Screen.SetResolution(1280, 720, false); Screen.dpi = 96;
			Input.down = Input.up = Input.held = false; Input.keysDown.Clear(); Input.mousePosition = Vector3.zero;
			PlayerPrefs.values.Clear(); PlayerPrefs.file = null;
			Physics.gravity = new Vector3(0, -9.81f, 0); AudioListener.volume = 1; Advertisement.initialized = false;
		}

		public static void RegisterScene(string name, Action build) => scenes.Add((name, build));

		/// <summary>PlayerPrefs are read from this key=value file and written back to it as keys change.</summary>
		public static void UsePrefsFile(string path)
		{
			PlayerPrefs.file = path;
			if (!System.IO.File.Exists(path)) return;
			foreach (string line in System.IO.File.ReadAllLines(path))
			{
				int eq = line.IndexOf('=');
				if (eq > 0) PlayerPrefs.values[line.Substring(0, eq)] = line.Substring(eq + 1);
			}
		}

		public static IEnumerable<string> PrefLines() => PlayerPrefs.values.OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value);

		/// <summary>Loads a scene at once; false when the build has no such scene.</summary>
		public static bool LoadScene(string name)
		{
			pendingLoad = name;
			return ApplyPendingLoad();
		}

		internal static void RequestLoad(object nameOrIndex) => pendingLoad = nameOrIndex;

		static bool ApplyPendingLoad()
		{
			if (pendingLoad == null) return false;
			object request = pendingLoad;
			pendingLoad = null;
			int index = request is int i ? i : scenes.FindIndex(s => s.name == (string)request || ScenePath(s.name) == (string)request);
			if (index < 0 || index >= scenes.Count)
			{
				Report("scene: cannot load " + request + ": not in the build");
				return false;
			}
			foreach (var b in Behaviours()) Deactivate(b);
			foreach (var g in current.objects) g.destroyed = true;
			invokes.Clear(); routines.Clear(); fades.Clear();
			current = new SceneData { name = scenes[index].name, index = index };
			building = true;
			try { scenes[index].build(); }
			finally { building = false; }
			Report("scene: loaded " + current.name);
			foreach (var g in Ordered().ToList())
				if (!g.destroyed && g.activeInHierarchy)
					foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Activate(b);
			return true;
		}

		/// <summary>One frame: Start where due, Update, invokes, coroutines and fades, then a requested scene load.</summary>
		public static void Step(float realDelta)
		{
			frame++;
			Time.unscaledDeltaTime = realDelta;
			Time.deltaTime = realDelta * Time.timeScale;
			Time.time += Time.deltaTime;
			var list = Behaviours().ToList();
			foreach (var b in list)
				if (!b.destroyed && b.awoken && !b.started && b.isActiveAndEnabled) { b.started = true; CallByName(b, "Start"); }
			foreach (var b in list)
				if (!b.destroyed && b.started && b.isActiveAndEnabled) CallByName(b, "Update");
			foreach (var inv in invokes.Where(v => v.due <= Time.time).OrderBy(v => v.due).ToList())
			{
				invokes.Remove(inv);
				if (inv.owner.destroyed) continue;
				MethodInfo m = FindMethod(inv.owner.GetType(), inv.method, null);
				if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
				else Call(inv.owner, m, null);
			}
			foreach (var r in routines.ToList())
			{
				if (!routines.Contains(r)) continue;
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
				bool ready = r.waitFor != null ? r.waitFor.done
					: r.waitUntil > float.NegativeInfinity ? Time.time >= r.waitUntil : frame > r.yieldFrame;
				if (ready) Advance(r);
			}
			foreach (var f in fades.ToList())
			{
				f.elapsed += f.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
				f.graphic.alpha = Mathf.Lerp(f.from, f.to, f.duration <= 0 ? 1 : f.elapsed / f.duration);
				if (f.elapsed >= f.duration) fades.Remove(f);
			}
			Input.down = Input.up = false;
			Input.keysDown.Clear();
			ApplyPendingLoad();
		}

		/// <summary>Frames of the given real length until the seconds have passed.</summary>
		public static void Wait(float seconds, float frameTime = 1f / 30f)
		{
			for (float t = 0; t < seconds - 1e-4f; t += frameTime) Step(frameTime);
		}

		public static void MouseDown(Vector2 position) { Input.mousePosition = position; Input.down = Input.held = true; }
		public static void MouseUp(Vector2 position) { Input.mousePosition = position; Input.up = true; Input.held = false; }
		public static void KeyDown(KeyCode key) => Input.keysDown.Add(key);

		/// <summary>Runs the Button's onClick; returns why it was refused, or null.</summary>
		public static string Click(GameObject go)
		{
			Button button = go.GetComponent<Button>();
			if (button == null) return go.name + " has no button";
			if (!go.activeInHierarchy) return go.name + " is inactive";
			if (!button.enabled) return go.name + " is disabled";
			if (!button.interactable) return go.name + " is not interactable";
			// A disabled canvas draws nothing below it, so nothing there can be pressed.
			for (Transform t = go.transform; t != null; t = t.parent)
				if (t.GetComponent<Canvas>() is Canvas c && !c.enabled) return go.name + " is on a hidden canvas";
			Guard(() => button.onClick.Invoke());
			// A scene load requested by the click is applied before Click returns, while Unity's
			// SceneManager.LoadScene completes only on the next frame; Trigger and Pointer apply
			// pending loads the same way.
			ApplyPendingLoad();
			return null;
		}

		/// <summary>A's collider enters or leaves trigger B: both objects' scripts hear of it, each with the other's collider.</summary>
		public static void Trigger(GameObject a, GameObject b, bool enter)
		{
			string method = enter ? "OnTriggerEnter" : "OnTriggerExit";
			foreach (var (self, other) in new[] { (b, a), (a, b) })
			{
				// Any Collider is enough here, whereas Unity sends trigger messages only when at
				// least one of the two objects also has a Rigidbody.
				Collider col = other.GetComponent<Collider>();
				if (col == null || !self.activeInHierarchy) continue;
				foreach (var mb in self.components.OfType<MonoBehaviour>().ToList())
				{
					MethodInfo m = FindMethod(mb.GetType(), method, typeof(Collider));
					if (m != null && m.GetParameters().Length == 1) Call(mb, m, new object[] { col });
				}
			}
			ApplyPendingLoad();
		}

		/// <summary>A pointer press at a screen position on an object: OnPointerDown, then OnPointerClick.</summary>
		public static void Pointer(GameObject target, Vector2 position)
		{
			var data = new PointerEventData { position = position, pressPosition = position };
			foreach (var h in target.components.OfType<IPointerDownHandler>().ToList()) Guard(() => h.OnPointerDown(data));
			foreach (var h in target.components.OfType<IPointerClickHandler>().ToList()) Guard(() => h.OnPointerClick(data));
			ApplyPendingLoad();
		}

		/// <summary>Takes an object out of the scene, as a prefab asset that Instantiate copies in.</summary>
		public static void MakeAsset(GameObject go)
		{
			foreach (var g in Subtree(go)) { current.objects.Remove(g); g.scene = null; }
		}

		public static IEnumerable<GameObject> Roots() => SceneObjects().Where(g => g.transform.parent == null);
		public static GameObject FindAny(string name) => SceneObjects().FirstOrDefault(g => g.name == name);

		internal static List<GameObject> SceneObjects() => current.objects.Where(g => !g.destroyed).ToList();

		static IEnumerable<GameObject> Ordered() => Roots().SelectMany(Subtree);

		static IEnumerable<MonoBehaviour> Behaviours() => Ordered().SelectMany(g => g.components.OfType<MonoBehaviour>());

		internal static IEnumerable<GameObject> Subtree(GameObject g) =>
			new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Subtree(c.gameObject)));

		internal static void Adopt(GameObject g)
		{
			g.scene = current;
			current.objects.Add(g);
		}

		static bool Live(GameObject g) => !building && g.scene == current && !g.destroyed;

		static void Activate(MonoBehaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				CallByName(b, "Awake");
			}
			if (b.enabled && !b.onEnabled && b.gameObject.activeInHierarchy && !b.destroyed)
			{
				b.onEnabled = true;
				CallByName(b, "OnEnable");
			}
		}

		static void Deactivate(MonoBehaviour b)
		{
			if (!b.onEnabled) return;
			b.onEnabled = false;
			CallByName(b, "OnDisable");
		}

		internal static void ActivationChanged(List<(GameObject g, bool was)> before)
		{
			foreach (var (g, was) in before)
			{
				if (!Live(g)) continue;
				bool now = g.activeInHierarchy;
				if (now == was) continue;
				foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
				{
					if (now) Activate(b);
					else { Deactivate(b); routines.RemoveAll(r => r.owner == b); }
				}
			}
		}

		internal static void EnabledChanged(Behaviour behaviour)
		{
			if (!(behaviour is MonoBehaviour b) || !Live(b.gameObject) || !b.gameObject.activeInHierarchy) return;
			if (b.enabled) Activate(b);
			else Deactivate(b);
		}

		internal static void ComponentAdded(Component c)
		{
			if (c is MonoBehaviour b && Live(c.gameObject) && c.gameObject.activeInHierarchy) Activate(b);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay) =>
			invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + delay });

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Advance(r);
			return r.handle;
		}

		static void Advance(Routine r)
		{
			bool more = false;
			Guard(() => more = r.body.MoveNext());
			if (!more)
			{
				routines.Remove(r);
				r.handle.done = true;
				return;
			}
			object yielded = r.body.Current;
			r.waitFor = yielded as Coroutine;
			r.waitUntil = yielded is WaitForSeconds w ? Time.time + w.seconds : float.NegativeInfinity;
			r.yieldFrame = frame;
		}

		internal static void AddFade(Graphic g, float alpha, float duration, bool unscaled)
		{
			fades.RemoveAll(f => f.graphic == g);
			fades.Add(new Fade { graphic = g, from = g.alpha, to = alpha, duration = duration, unscaled = unscaled });
		}

		internal static MethodInfo FindMethod(Type t, string name, Type argument)
		{
			for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					var ps = m.GetParameters();
					if (ps.Length == 0) return m;
					if (argument != null && ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(argument)) return m;
				}
			}
			return null;
		}

		static void CallByName(MonoBehaviour b, string name)
		{
			MethodInfo m = FindMethod(b.GetType(), name, null);
			if (m != null && m.GetParameters().Length == 0) Call(b, m, null);
		}

		internal static void Call(MonoBehaviour b, MethodInfo m, object[] args) => Guard(() => m.Invoke(b, args));

		// As in Unity, an exception in a script is reported and the frame goes on.
		static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Report("exception: " + e.GetType().Name + ": " + e.Message);
			}
		}

		// Instantiate: a deep copy of the object with its children and its components' serialized fields;
		// references into the copied tree point at the copies.
		internal static Object Clone(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			bool wasBuilding = building;
			building = true;
			GameObject copy;
			try
			{
				copy = CopyTree(source, null, map);
				copy.name = source.name + "(Clone)";
				foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
					CopyFields(pair.Key, pair.Value, map);
			}
			finally { building = wasBuilding; }
			if (!building)
				foreach (var g in Subtree(copy).ToList())
					if (g.activeInHierarchy)
						foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Activate(b);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var dst = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			dst.m_Active = src.m_Active;
			if (src.transform is RectTransform srt)
			{
				dst.transform.BecomeRect();
				var drt = (RectTransform)dst.transform;
				drt.anchorMin = srt.anchorMin; drt.anchorMax = srt.anchorMax; drt.pivot = srt.pivot; drt.sizeDelta = srt.sizeDelta;
			}
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			if (parent != null) { dst.transform.m_Parent = parent; parent.children.Add(dst.transform); }
			map[src] = dst;
			map[src.transform] = dst.transform;
			foreach (var c in src.components.Where(c => !(c is Transform)))
			{
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = dst;
				dst.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children.ToList()) CopyTree(child.gameObject, dst.transform, map);
			return dst;
		}

		static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
		{
			bool engineType(Type t) => t.Assembly == typeof(Host).Assembly;
			for (Type t = src.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = engineType(t) || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
					if (!serialized || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					f.SetValue(dst, MapValue(f.GetValue(src), map));
				}
			}
		}

		static object MapValue(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case Object o: return map.TryGetValue(o, out Object m) ? m : o;
				case UnityEngine.Events.UnityEvent e: return e.CloneWith(o => map.TryGetValue(o, out Object m2) ? m2 : o);
				case Array a:
					var arr = (Array)a.Clone();
					for (int i = 0; i < arr.Length; i++) arr.SetValue(MapValue(arr.GetValue(i), map), i);
					return arr;
				case IList list when v.GetType().IsGenericType:
					var copy = (IList)Activator.CreateInstance(v.GetType());
					foreach (var item in list) copy.Add(MapValue(item, map));
					return copy;
				default: return v;
			}
		}
	}
}
