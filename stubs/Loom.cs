// Replacement for the Loom helper: actions queued from any thread run on the main thread, in the
// frame loop's next Update.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Loom : MonoBehaviour
{
	private static Loom runner;
	private static readonly List<Action> queue = new List<Action> ();

	public static void QueueOnMainThread (Action action)
	{
		lock (queue) {
			// A new runner starts a new run of the player: what the old one left is dropped.
			if (runner == null) {
				queue.Clear ();
				var go = new GameObject ("Loom");
				DontDestroyOnLoad (go);
				runner = go.AddComponent<Loom> ();
			}
			queue.Add (action);
		}
	}

	void Update ()
	{
		List<Action> actions;
		lock (queue) {
			actions = new List<Action> (queue);
			queue.Clear ();
		}
		foreach (var action in actions)
			Engine.Guard (action);
	}
}
