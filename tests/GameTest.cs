using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, with its saves in a fresh temporary file.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly string prefsFile = Path.Combine (Path.GetTempPath (), "catmaze-test-" + Guid.NewGuid ().ToString ("N") + ".json");

	protected GameTest ()
	{
		Environment.SetEnvironmentVariable ("PLAYERPREFS_FILE", prefsFile);
		GlobalStatic.campaignInfo = null;
		GlobalStatic.adsConfig = null;
		GlobalStatic.notices = null;
		GlobalStatic.isVerification = false;
	}

	protected readonly string apiFolder = Path.Combine (Path.GetTempPath (), "catmaze-api-" + Guid.NewGuid ().ToString ("N"));

	public void Dispose ()
	{
		File.Delete (prefsFile);
		if (Directory.Exists (apiFolder))
			Directory.Delete (apiFolder, true);
	}

	/// <summary>The stand-in's documents, with the ones given in their place.</summary>
	protected string Api (params string[] fileThenJson)
	{
		Directory.CreateDirectory (apiFolder);
		foreach (var file in Directory.GetFiles (Path.Combine (AppContext.BaseDirectory, "api")))
			File.Copy (file, Path.Combine (apiFolder, Path.GetFileName (file)));
		for (int i = 0; i < fileThenJson.Length; i += 2)
			File.WriteAllText (Path.Combine (apiFolder, fileThenJson[i]), fileThenJson[i + 1]);
		return apiFolder;
	}

	/// <summary>A save whose levels start with the states given, the rest locked.</summary>
	protected void Save (int[] easy, int[] medium = null, int[] hard = null)
	{
		Func<int[], string> text = first => string.Concat (Enumerable.Range (0, 100).Select (i => (first != null && i < first.Length ? first[i] : -1) + " "));
		File.WriteAllText (prefsFile, System.Text.Json.JsonSerializer.Serialize (new System.Collections.Generic.Dictionary<string, string> {
			{ SaveLoadmanager.EASY_MAP_KEY, text (easy) }, { SaveLoadmanager.MEDIUM_MAP_KEY, text (medium) }, { SaveLoadmanager.HARD_MAP_KEY, text (hard) }
		}));
	}

	protected static string CampaignJson (string appliable)
	{
		return "{\"campaign\":[{\"title\":\"T\",\"text\":\"line 1\\nline 2\",\"date\":\"D\",\"deadline\":\"E\",\"dialog\":\"G\",\"appliable\":\"" + appliable + "\"}]}";
	}

	protected static string Window (int fromDays, int toDays)
	{
		return DateTime.Now.AddDays (fromDays).ToString ("yyyy/MM/dd HH:mm:ss") + "~" + DateTime.Now.AddDays (toDays).ToString ("yyyy/MM/dd HH:mm:ss");
	}

	/// <summary>Starts, waits for the main menu, and walks on with the clicks given, a second each.</summary>
	protected static void Start (bool offline, string apiFolder = null, params string[] clicks)
	{
		Player.Start (offline, apiFolder);
		Player.Wait (1);
		foreach (var name in clicks)
			Click (name);
	}

	/// <summary>Walks from the menu through a mode's level select and the countdown into the maze.</summary>
	protected static GameSceneManager Play (bool offline, string apiFolder, string mode, int level)
	{
		Start (offline, apiFolder, "btStartGame", mode, "Level " + level);
		Player.Wait (4);
		Assert.Equal ("5.GameScene", Scene);
		return Find<GameSceneManager> ();
	}

	/// <summary>Steers the placeholder maze's way: right, down, then left into the goal.</summary>
	protected static void WalkToGoal ()
	{
		Input.Press (0.8f, 0.2125f);
		Player.Wait (2);
		Input.Press (0.5f, 0.1f);
		Player.Wait (1);
		Input.Press (0.2f, 0.2125f);
		Player.Wait (2);
		Input.Release ();
		Player.Wait (0.1f);
	}

	protected static void Click (string name)
	{
		Assert.True (Engine.Click (name), "no active button " + name);
		Player.Wait (1);
	}

	protected static string Scene { get { return Engine.LoadedScenes.Last (); } }

	protected static bool Printed (string text) { return Engine.Lines.Any (line => line.Contains (text)); }

	protected static T Find<T> () where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T> (); }

	protected static bool Active (string name) { return GameObject.Find (name) != null; }
}
