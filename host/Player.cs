// Plays the part of the Unity player: starts the server stand-in and points the game's fixed
// server URLs at it, loads the splash scene and runs frames; the host and the tests drive it.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
	private static ApiServer server;

	/// <summary>
	/// Starts the game online, its server answering from apiFolder (by default the stand-in's
	/// documents; a folder that does not exist leaves the server down), or offline.
	/// </summary>
	public static void Start (bool offline, string apiFolder = null)
	{
		Engine.Reset ();
		if (server != null)
			server.Dispose ();
		var folder = apiFolder ?? Path.Combine (AppContext.BaseDirectory, "api");
		server = new ApiServer (folder);
		Environment.SetEnvironmentVariable ("http_proxy", "http://127.0.0.1:" + server.Port);
		// Stopped at once, the server leaves its port closed: requests to it are refused.
		if (!Directory.Exists (folder))
			server.Dispose ();
		Application.internetReachability = offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
		Application.LoadLevel ("0.SplashScene");
		Engine.Step ();
	}

	public static void Wait (float seconds)
	{
		for (int frames = (int)Math.Round (seconds / Engine.FrameTime); frames > 0; frames--)
			Engine.Step ();
	}

	/// <summary>Prints the loaded scenes and each active button, text, image and slider with its value.</summary>
	public static void Show ()
	{
		Engine.Print ("scenes: " + string.Join (", ", Engine.LoadedScenes));
		foreach (var component in Engine.Components ()) {
			if (component is Text text)
				Engine.Print (text.name + " [Text] " + text.text.Replace ("\n", "\\n"));
			else if (component is Image image)
				Engine.Print (image.name + " [Image] " + (image.sprite == null ? "" : image.sprite.name));
			else if (component is Slider slider)
				Engine.Print (slider.name + " [Slider] " + slider.value.ToString ("F2") + " / " + slider.maxValue);
			else if (component is Button button)
				Engine.Print (button.name + " [Button]");
		}
	}
}
