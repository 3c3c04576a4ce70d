// The start: plays the Unity player's part, reading commands one a line from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main (string[] args)
	{
		// Only --offline is looked at; any other argument is ignored.
		Player.Start (args.Contains ("--offline"));
		string line;
		while ((line = Console.ReadLine ()) != null) {
			// Splitting at the first space keeps names with spaces whole: "click Play Button"
			// gives the command "click" and the rest "Play Button".
			var words = line.Trim ().Split (' ', 2);
			var rest = words.Length > 1 ? words[1].Trim () : "";
			switch (words[0]) {
			case "click":
				if (!Engine.Click (rest))
					Console.WriteLine ("no active button named '" + rest + "'");
				break;
			case "press":
				// The numbers are parsed in the invariant culture, so "press 0.5 0.2" works on any
				// locale; fewer than two numbers, or one that does not parse, throws out of Main.
				var xy = rest.Split (' ').Select (s => float.Parse (s, CultureInfo.InvariantCulture)).ToArray ();
				Input.Press (xy[0], xy[1]);
				break;
			case "release":
				Input.Release ();
				break;
			case "wait":
				Player.Wait (float.Parse (rest, CultureInfo.InvariantCulture));
				break;
			case "show":
				Player.Show ();
				break;
			case "quit":
				return;
			case "":
				break;
			default:
				Console.WriteLine ("commands: click NAME, press X Y, release, wait S, show, quit");
				break;
			}
		}
	}
}
