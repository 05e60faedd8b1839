// Stand-in for Unity's player services: PlayerPrefs in memory, Input and Screen as the host sets
// them, Resources returning blank placeholder prefabs (the art is missing), Application.LoadLevel
// recording the scene for the host, Debug to the console, and WWW as a real HTTP GET. Unity is not
// on these machines, see README.md.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Input
	{
		private static readonly HashSet<string> keys = new HashSet<string>();
		private static bool mouseHeld;

		/// <summary>Set by the host.</summary>
		public static Vector3 mousePosition { get; set; }
		public static int touchCount { get; set; }

		public static void SetKey(string keyName, bool down) { if (down) keys.Add(keyName); else keys.Remove(keyName); }
		public static void SetMouseButton(bool held) { mouseHeld = held; }

		public static bool GetKey(string keyName) { return keys.Contains(keyName); }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }

		/// <summary>-1, 0 or 1 from the arrow keys.</summary>
		public static float GetAxis(string axisName) { return axisName == "Horizontal" ? (GetKey("right") ? 1 : 0) - (GetKey("left") ? 1 : 0) : 0; }
	}

	public static class Screen
	{
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
	}

	public static class Resources
	{
		private static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

		/// <summary>A blank placeholder prefab named path, the same one each time.</summary>
		public static Object Load(string path)
		{
			if (!loaded.TryGetValue(path, out GameObject prefab))
				loaded[path] = prefab = new GameObject(path, false);
			return prefab;
		}
	}

	public static class Application
	{
		/// <summary>The scene last asked for; the host loads it and clears this.</summary>
		public static string requestedLevel { get; set; }

		public static void LoadLevel(string name) { requestedLevel = name; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	/// <summary>A real HTTP GET; it honours the proxy settings (http_proxy or HttpClient.DefaultProxy).</summary>
	public class WWW : CustomYieldInstruction
	{
		private readonly Task<string> request;

		public WWW(string url) { request = Fetch(url); }

		private static async Task<string> Fetch(string url)
		{
			using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
			using (HttpResponseMessage response = await client.GetAsync(url))
			{
				response.EnsureSuccessStatusCode();
				return await response.Content.ReadAsStringAsync();
			}
		}

		public bool isDone { get { return request.IsCompleted; } }

		/// <summary>Null on success, else the reason.</summary>
		public string error
		{
			get
			{
				if (!isDone || request.IsCompletedSuccessfully) return null;
				return request.IsCanceled ? "timed out" : request.Exception.GetBaseException().Message;
			}
		}

		/// <summary>A frame that waits on the request lasts up to 10 ms of real time.</summary>
		public override bool keepWaiting
		{
			get
			{
				((IAsyncResult)request).AsyncWaitHandle.WaitOne(10);
				return !isDone;
			}
		}
	}
}
