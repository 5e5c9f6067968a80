// The stand-in for the Unity player: registers the scenes in build order, loads scene 0 (or the build
// index given on the command line) and runs frames on the commands typed on standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

static class Program
{
	static int Main(string[] args)
	{
		Scenes.Register();
		Engine.SceneLoaded += s => Console.WriteLine("scene " + s.buildIndex + ": " + s.name);
		Engine.LoadScene(args.Length > 0 ? int.Parse(args[0]) : 0);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			try { Command(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
			catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("? " + e.Message);
			}
		}
		if (Engine.QuitRequested) Console.WriteLine("quit");
		return 0;
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static GameObject Object(string path)
	{
		return Engine.Find(path, false) ?? throw new ArgumentException("no active object " + path);
	}

	public static void Command(string[] w)
	{
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		switch (w[0])
		{
			case "wait": Engine.Run(Number(w[1])); return;
			case "press": Engine.Press(w[1]); break;
			case "key": Engine.Key(w[1]); break;
			case "axis": Engine.SetAxis(w[1], Number(w[2])); return;
			case "click": Click(Object(w[1])); break;
			case "trigger": Engine.Trigger(Object(w[1]), Object(w[2]), false); break;
			case "untrigger": Engine.Trigger(Object(w[1]), Object(w[2]), true); break;
			case "collide": Engine.Collide(Object(w[1]), Object(w[2]), Number(w[3])); break;
			case "show": Show(); return;
			case "where": Where(string.Join(" ", w.Skip(1))); return;
			case "quit": Engine.QuitRequested = true; return;
			default: throw new ArgumentException("unknown command " + w[0]);
		}
		Engine.Frame();
	}

	static void Click(GameObject go)
	{
		Button button = go.GetComponent<Button>();
		Toggle toggle = go.GetComponent<Toggle>();
		if (button) button.onClick.Invoke();
		else if (toggle) toggle.isOn = !toggle.isOn;
		else throw new ArgumentException(go.name + " is neither a button nor a toggle");
	}

	static void Show()
	{
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
			Console.WriteLine(Engine.PathOf(t.gameObject) + ": " + t.text);
	}

	static void Where(string path)
	{
		GameObject go = Engine.Find(path, true);
		if (!go) Console.WriteLine(path + ": not found");
		else Console.WriteLine(Engine.PathOf(go) + ": " + (go.activeInHierarchy ? "active " : "inactive ") + go.transform.position);
	}
}
