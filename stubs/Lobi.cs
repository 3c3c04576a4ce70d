// Stand-in for the Lobi SDK (sign-in and ranking): the service can't be had, so a sign-up signs in
// under the base name and the ranking keeps each score; both answer the named object's named
// method by message a frame later, and print each call.
using System.Collections.Generic;
using UnityEngine;

public class LobiSettings : ScriptableObject
{
	public string baseName;
	public string clientId;
}

namespace Kayac.Lobi.SDK
{
	public static class LobiCoreBridge
	{
		internal static string userName;
		public static bool IsSignedIn () { return userName != null; }
	}

	public static class LobiCoreAPIBridge
	{
		public static void SignupWithBaseName (string gameObjectName, string callbackMethodName, string baseName)
		{
			Engine.Print ("[Lobi] SignupWithBaseName " + baseName);
			LobiCoreBridge.userName = baseName;
			LobiCallback.Send (gameObjectName, callbackMethodName, "{\"result\":\"success\",\"name\":\"" + baseName + "\"}");
		}
	}

	public static class LobiRankingAPIBridge
	{
		public static readonly Dictionary<string, long> scores = new Dictionary<string, long> ();

		public static void SendRanking (string gameObjectName, string callbackMethodName, string rankingId, long score)
		{
			Engine.Print ("[Lobi] SendRanking " + rankingId + " = " + score);
			scores[rankingId] = score;
			LobiCallback.Send (gameObjectName, callbackMethodName, "{\"result\":\"success\"}");
		}
	}

	internal static class LobiCallback
	{
		internal static void Send (string gameObjectName, string callbackMethodName, string message)
		{
			Loom.QueueOnMainThread (() => {
				var target = GameObject.Find (gameObjectName);
				if (target != null)
					target.SendMessage (callbackMethodName, message);
			});
		}
	}
}
