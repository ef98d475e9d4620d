// Drives the example's scenes the way the program does: Program.Start, then its commands.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	/// <summary>Starts the program on a scene, with these PlayerPrefs stored beforehand.</summary>
	public static void Start(string scene, params (string key, int value)[] prefs)
	{
		string file = Path.Combine(Path.GetTempPath(), "solritra-test-prefs.txt");
		File.WriteAllLines(file, prefs.Select(p => p.key + "=" + p.value));
		Host.Output = null;
		Program.Start(scene, file);
	}

	/// <summary>Runs commands as the program reads them; returns what they printed and reported.</summary>
	public static List<string> Do(params string[] commands)
	{
		var lines = new List<string>();
		int from = Host.Log.Count;
		foreach (string c in commands)
		{
			Program.Run(c, lines.Add);
		}
		return Host.Log.Skip(from).Concat(lines).ToList();
	}

	public static GameObject Obj(string name) => Host.FindAny(name);
	public static T Get<T>(string name) => Host.FindAny(name).GetComponent<T>();
	public static bool Shown(string name) => Host.FindAny(name) is GameObject g && g.activeInHierarchy;
	public static int Pref(string key) => PlayerPrefs.GetInt(key);
}
