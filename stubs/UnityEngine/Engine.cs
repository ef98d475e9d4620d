// Plain stand-in of the Unity engine (not Unity's code): time, screen, input, application, preferences,
// physics, cameras and the simple components the project calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static float dpi { get; set; } = 96f;
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public static class Input
	{
		internal static bool down, up, held;
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Only button 0 ever reports a press here; Unity also reports the right and middle buttons
		/// (1 and 2).
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
	}

	public static class Application
	{
		public static int loadedLevel => Host.CurrentSceneIndex;
		public static void LoadLevel(string name) => Host.RequestLoad(name);
		public static void LoadLevel(int index) => Host.RequestLoad(index);
		/// <summary>
		/// OpenURL only reports the link here; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) => Host.Report("url: " + url);
		public static void Quit() { Host.QuitRequested = true; Host.Report("quit"); }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> values = new Dictionary<string, string>();
		internal static string file;
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) =>
			values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		/// <summary>
		/// SetInt rewrites the whole file at once here; Unity keeps the value in memory until Save
		/// or quit.
		/// </summary>
		public static void SetInt(string key, int value) { values[key] = value.ToString(); Save(); }
		public static void Save()
		{
			if (file != null) System.IO.File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Host.Report("log: " + message);
		public static void LogError(object message) => Host.Report("error: " + message);
		/// <summary>
		/// The context object is dropped here; Unity uses it to point at that object in the editor.
		/// </summary>
		public static void LogError(object message, Object context) => LogError(message);
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine
	{
		internal bool done;
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

		public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, Mathf.Infinity, ~0);
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			var hits = RaycastAll(ray, maxDistance, layerMask).OrderBy(h => h.distance).ToList();
			hit = hits.FirstOrDefault();
			return hits.Count > 0;
		}
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			// Only enabled BoxColliders are tested here; Unity's raycasts hit every collider type.
			foreach (BoxCollider box in Host.SceneObjects().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
				.SelectMany(g => g.GetComponents<BoxCollider>()).Where(b => b.enabled))
			{
				if (box.Intersect(ray, out RaycastHit h) && h.distance <= maxDistance) hits.Add(h);
			}
			return hits.ToArray();
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		// Slab test in the box's local space, so the box follows its transform's position, rotation and scale.
		internal bool Intersect(Ray ray, out RaycastHit hit)
		{
			hit = default;
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 min = center - size / 2f, max = center + size / 2f;
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			Vector3 normal = Vector3.zero;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9f)
				{
					if (os[i] < mins[i] || os[i] > maxs[i]) return false;
					continue;
				}
				float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
				float sign = -1f;
				if (t1 > t2) { (t1, t2) = (t2, t1); sign = 1f; }
				if (t1 > tMin)
				{
					tMin = t1;
					normal = new Vector3(i == 0 ? sign : 0, i == 1 ? sign : 0, i == 2 ? sign : 0);
				}
				tMax = Math.Min(tMax, t2);
				if (tMin > tMax) return false;
			}
			if (tMax < 0) return false;
			// A ray that starts inside the box hits it at the ray's origin here; Unity's raycasts
			// miss colliders that contain the origin.
			if (tMin < 0) tMin = 0;
			hit.point = transform.TransformPoint(o + d * tMin);
			hit.normal = transform.TransformDirection(normal).normalized;
			hit.distance = Vector3.Distance(ray.origin, hit.point);
			hit.collider = this;
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
	}

	public class Animator : Behaviour { }

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
	}

	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		public Camera worldCamera { get; set; }
		public float scaleFactor { get; set; } = 1f;
		public float referencePixelsPerUnit { get; set; } = 100f;
	}

	public class CanvasGroup : Component
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float farClipPlane { get; set; } = 1000f;
		public float aspect => (float)Screen.width / Screen.height;

		public static Camera main => Host.SceneObjects().Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
			.SelectMany(g => g.GetComponents<Camera>()).FirstOrDefault(c => c.enabled);

		Vector3 ViewDirection(float vx, float vy)
		{
			float t = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
			return new Vector3((vx * 2f - 1f) * t * aspect, (vy * 2f - 1f) * t, 1f);
		}

		public Ray ScreenPointToRay(Vector3 p) =>
			new Ray(transform.position, transform.rotation * ViewDirection(p.x / Screen.width, p.y / Screen.height));

		public Vector3 ViewportToWorldPoint(Vector3 p) =>
			transform.position + transform.rotation * (ViewDirection(p.x, p.y) * p.z);
	}
}
