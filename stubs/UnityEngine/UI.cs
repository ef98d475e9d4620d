// Plain stand-in of the Unity engine (not Unity's code): UI, events, event systems, scene management and ads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityStandIn;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		// A persistent call names its target and method, as a scene file does, so a copied object calls its copy.
		internal class PersistentCall
		{
			public Object target;
			public string method;
			public object[] args;
		}

		internal List<PersistentCall> persistent = new List<PersistentCall>();
		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) => listeners.Add(call);
		public void RemoveListener(UnityAction call) => listeners.Remove(call);

		/// <summary>The stand-in's way to set a call in the scene, as Unity's inspector does.</summary>
		public void AddPersistentListener(Object target, string method, params object[] args) =>
			persistent.Add(new PersistentCall { target = target, method = method, args = args });

		public void Invoke()
		{
			foreach (var p in persistent.ToList())
			{
				// As Unity's stored argument type does, the arguments' types pick among overloads of one count.
				var named = p.target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
					.Where(x => x.Name == p.method && x.GetParameters().Length == p.args.Length).ToList();
				MethodInfo m = named.FirstOrDefault(x => x.GetParameters().Zip(p.args, (q, a) => a == null || q.ParameterType.IsInstanceOfType(a)).All(ok => ok)) ?? named.First();
				m.Invoke(p.target, p.args);
			}
			foreach (var l in listeners.ToList()) l();
		}

		internal UnityEvent CloneWith(Func<Object, Object> map)
		{
			var copy = (UnityEvent)Activator.CreateInstance(GetType());
			copy.persistent = persistent.Select(p => new PersistentCall { target = map(p.target), method = p.method, args = p.args }).ToList();
			return copy;
		}
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

	public class PointerEventData
	{
		public Vector2 position { get; set; }
		public Vector2 pressPosition { get; set; }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		// What the canvas renderer shows: 1 opaque, 0 clear; CrossFadeAlpha eases it over time.
		public float alpha { get; internal set; } = 1f;
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => Host.AddFade(this, alpha, duration, ignoreTimeScale);
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class Image : Graphic
	{
		float m_FillAmount = 1f;
		public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
	}

	public class Selectable : Behaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class GraphicRaycaster : Behaviour { }

	public class CanvasScaler : Behaviour
	{
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
		public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }
		public enum Unit { Centimeters, Millimeters, Inches, Points, Picas }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public string path { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneNameOrPath) => Host.RequestLoad(sceneNameOrPath);
		public static Scene GetSceneAt(int index) => new Scene
		{
			name = Host.CurrentSceneName, path = Host.ScenePath(Host.CurrentSceneName), buildIndex = Host.CurrentSceneIndex
		};
	}
}

namespace UnityEngine.Advertisements
{
	/// <summary>Plain ad stand-in: ready once initialised; Show reports the ad.</summary>
	public static class Advertisement
	{
		internal static bool initialized;
		public static void Initialize(string gameId, bool testMode) { initialized = true; }
		public static bool IsReady() => initialized;
		public static void Show() => Host.Report("ad: unity ad shown");
	}
}
