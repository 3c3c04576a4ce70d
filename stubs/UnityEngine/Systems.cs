// Stand-in for Unity's engine services: Time, Screen (a 640x1136 portrait phone), Input (fed by the
// host), Debug, Resources, PlayerPrefs (kept in a file), Application, Handheld, WWW (a real HTTP GET)
// and the Android bridge, which stands in for the phone and prints each Java call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return Engine.FrameTime; } }
	}

	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
	}

	public static class Input
	{
		private static bool held, pressed, released;
		public static Vector3 mousePosition { get; private set; }
		/// <summary>
		/// The button number is ignored here, unlike Unity, which tracks each button apart.
		/// </summary>
		public static bool GetMouseButton (int button) { return held; }
		public static bool GetMouseButtonDown (int button) { return pressed; }
		public static bool GetMouseButtonUp (int button) { return released; }

		/// <summary>Presses, or drags to, the point at fractions x, y of the screen.</summary>
		public static void Press (float x, float y)
		{
			pressed |= !held;
			held = true;
			mousePosition = new Vector3 (x * Screen.width, y * Screen.height, 0);
		}

		public static void Release ()
		{
			released |= held;
			held = false;
		}

		internal static void EndFrame () { pressed = released = false; }
	}

	public static class Debug
	{
		public static void Log (object message) { Engine.Print (message + ""); }
		public static void LogWarning (object message) { Engine.Print ("Warning: " + message); }
		public static void LogError (object message) { Engine.Print ("Error: " + message); }
	}

	public static class Resources
	{
		private static string PathOf (string path, string extension) { return System.IO.Path.Combine (AppContext.BaseDirectory, "Resources", path + extension); }

		public static Object Load (string path)
		{
			if (File.Exists (PathOf (path, ".txt")))
				return new TextAsset { name = System.IO.Path.GetFileName (path), text = File.ReadAllText (PathOf (path, ".txt")) };
			return Scenes.Prefab (path);
		}

		/// <summary>A settings asset's public string fields are read from its JSON file.</summary>
		public static T Load<T> (string path) where T : Object
		{
			if (!typeof(ScriptableObject).IsAssignableFrom (typeof(T)) || !File.Exists (PathOf (path, ".json")))
				return Load (path) as T;
			var asset = Activator.CreateInstance<T> ();
			asset.name = path;
			foreach (var property in JsonDocument.Parse (File.ReadAllText (PathOf (path, ".json"))).RootElement.EnumerateObject ())
				typeof(T).GetField (property.Name)?.SetValue (asset, property.Value.GetString ());
			return asset;
		}
	}

	/// <summary>Saved values, kept in the file that PLAYERPREFS_FILE names (default under the home folder).</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;

		private static string FilePath {
			get {
				return Environment.GetEnvironmentVariable ("PLAYERPREFS_FILE")
					?? System.IO.Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.UserProfile), ".catmaze", "playerprefs.json");
			}
		}

		private static Dictionary<string, string> Values {
			get {
				if (values == null)
					values = File.Exists (FilePath) && new FileInfo (FilePath).Length > 0 ? JsonSerializer.Deserialize<Dictionary<string, string>> (File.ReadAllText (FilePath)) : new Dictionary<string, string> ();
				return values;
			}
		}

		internal static void Reload () { values = null; }

		public static string GetString (string key) { return GetString (key, ""); }

		public static string GetString (string key, string defaultValue)
		{
			string value;
			return Values.TryGetValue (key, out value) ? value : defaultValue;
		}

		public static void SetString (string key, string value)
		{
			Values[key] = value;
			Directory.CreateDirectory (System.IO.Path.GetDirectoryName (System.IO.Path.GetFullPath (FilePath)));
			// Writes the file on every set here, unlike Unity, which saves on quit or
			// PlayerPrefs.Save.
			File.WriteAllText (FilePath, JsonSerializer.Serialize (values));
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum RuntimePlatform { Android, IPhonePlayer }

	public enum AndroidActivityIndicatorStyle { Small }

	public class AsyncOperation
	{
		internal string sceneName;
		internal bool additive;
		public bool isDone { get; internal set; }
		public float progress { get { return isDone ? 1f : 0.9f; } }
	}

	public static class Application
	{
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>
		/// Always Android in this stub, unlike Unity, which reports the platform the game runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string loadedLevelName { get; internal set; }
		public static void OpenURL (string url) { Engine.Print ("[Application] OpenURL " + url); }
		public static void LoadLevel (string name) { Engine.Load (name, false); }
		public static AsyncOperation LoadLevelAsync (string levelName) { return Engine.Load (levelName, false); }
		public static AsyncOperation LoadLevelAdditiveAsync (string levelName) { return Engine.Load (levelName, true); }
	}

	public static class Handheld
	{
		public static void SetActivityIndicatorStyle (AndroidActivityIndicatorStyle style) { Engine.Print ("[Handheld] SetActivityIndicatorStyle " + style); }
		public static void StartActivityIndicator () { Engine.Print ("[Handheld] StartActivityIndicator"); }
	}

	/// <summary>A real HTTP GET, through the proxy that http_proxy names.</summary>
	public class WWW
	{
		private readonly Task<string> request;
		private string failure;

		public WWW (string url)
		{
			Engine.Print ("[WWW] GET " + url);
			var proxy = Environment.GetEnvironmentVariable ("http_proxy");
			var handler = new HttpClientHandler { UseProxy = proxy != null, Proxy = proxy == null ? null : new WebProxy (proxy) };
			request = Task.Run (async () => {
				using (var client = new HttpClient (handler) { Timeout = TimeSpan.FromSeconds (10) }) {
					try {
						var response = await client.GetAsync (url);
						if (!response.IsSuccessStatusCode)
							failure = (int)response.StatusCode + " " + response.ReasonPhrase;
						return await response.Content.ReadAsStringAsync ();
					} catch (Exception ex) {
						failure = ex.Message;
						return "";
					}
				}
			});
		}

		public bool isDone { get { return request.IsCompleted; } }

		/// <summary>The frame loop waits for the request to end, as if it took less than a frame.</summary>
		internal bool Finish ()
		{
			request.Wait ();
			return true;
		}

		public string error { get { return isDone ? failure : null; } }
		public string text { get { return isDone ? request.Result : ""; } }
		public static string EscapeURL (string s) { return WebUtility.UrlEncode (s); }
	}

	/// <summary>Stands in for a Java object on the phone: each call is printed.</summary>
	public class AndroidJavaObject
	{
		private readonly string javaName;

		public AndroidJavaObject (string className, params object[] args)
		{
			javaName = className;
			if (!(this is AndroidJavaClass))
				Engine.Print ("[Java] new " + className + "(" + string.Join (", ", args) + ")");
		}

		public void Call (string methodName, params object[] args) { Call<object> (methodName, args); }

		/// <summary>The phone has no app installed: a launch intent is null.</summary>
		public T Call<T> (string methodName, params object[] args)
		{
			Engine.Print ("[Java] " + javaName + "." + methodName + "(" + string.Join (", ", args) + ")");
			if (typeof(T) == typeof(AndroidJavaObject) && methodName != "getLaunchIntentForPackage")
				return (T)(object)new AndroidJavaClass (javaName + "." + methodName + "()");
			return default(T);
		}

		public T GetStatic<T> (string fieldName)
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaClass (javaName + "." + fieldName) : default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) : base (className) { }
	}
}
