// Small helpers the scene builders share: named objects, UI elements, buttons wired to a script's handler.
using UnityEngine;
using UnityEngine.UI;

public static class SceneKit
{
	public static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.SetActive(active);
		return go;
	}

	public static T Add<T>(string name, GameObject parent = null) where T : Component => Obj(name, parent).AddComponent<T>();

	public static Text Label(string name, GameObject parent, string text = "")
	{
		Text t = Add<Text>(name, parent);
		t.text = text;
		return t;
	}

	/// <summary>A button with its image and label whose click calls target.method(args).</summary>
	public static Button Button(string name, GameObject parent, Object target, string method, params object[] args)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<Image>();
		Button b = go.AddComponent<Button>();
		Label(name + "Label", go, name);
		if (target != null) b.onClick.AddPersistentListener(target, method, args);
		return b;
	}

	public static BoxCollider Box(string name, GameObject parent, Vector3 position, Vector3 size, string tag = "Untagged")
	{
		GameObject go = Obj(name, parent);
		go.tag = tag;
		go.transform.localPosition = position;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		return box;
	}
}
