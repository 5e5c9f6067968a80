/*
 * Base for the scene tests: each instance points PLAYERPREFS_FILE at its own temporary file, so
 * every test starts on empty preferences, and Dispose deletes that file. Restart resets the
 * engine, reseeds Random with 1 and routes engine output to log, which tests search for messages.
 * Do runs each line of a command string as one space-split command.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the player's scenes with fresh preferences and drives them with typed commands.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter log = new StringWriter();
	/// <summary>
	/// A new GUID per instance keeps the files of different tests apart.
	/// </summary>
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		Restart();
	}

	/// <summary>Starts the player again, on the same preferences file.</summary>
	protected void Restart()
	{
		Engine.Reset();
		UnityEngine.Random.InitState(1);
		Engine.Out = log;
		Scenes.Register();
	}

	public void Dispose()
	{
		File.Delete(prefs);
	}

	protected void Load(int scene) { Engine.LoadScene(scene); }

	protected void Do(string commands)
	{
		foreach (string line in commands.Split('\n')) Program.Command(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
	}

	protected static string Scene { get { return SceneManager.GetActiveScene().name; } }

	protected static string TextAt(string path) { return GameObject.Find(path).GetComponent<Text>().text; }

	protected static T Find<T>(string path) { return GameObject.Find(path).GetComponent<T>(); }

	protected static GameManager Manager { get { return Find<GameManager>("GameManager"); } }
}
