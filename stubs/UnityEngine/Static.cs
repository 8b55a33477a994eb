// Plain stand-in for the game engine's (Unity's) static services: time, input, screen,
// application, log, immediate-mode GUI, web requests and the sign-in (social) service. Input and
// time are fed by the host loop (Host.cs); the social service always answers "not authenticated".
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1f;
		public static float realtimeSinceStartup;
		public static int frameCount;

		internal static void Advance(float seconds)
		{
			frameCount++;
			realtimeSinceStartup += seconds;
			deltaTime = seconds * timeScale;
			time += deltaTime;
		}
		internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0f; timeScale = 1f; frameCount = 0; }
	}

	public enum KeyCode { None, Escape, LeftArrow, RightArrow, UpArrow, DownArrow, Space, Return }

	public static class Input
	{
		static bool s_held, s_wasHeld, s_down, s_up;
		static readonly HashSet<string> s_keys = new HashSet<string>(), s_keysBefore = new HashSet<string>();
		static readonly HashSet<string> s_keysDown = new HashSet<string>(), s_keysUp = new HashSet<string>();
		public static Vector3 mousePosition;
		public static Vector3 acceleration;

		/// <summary>Host side: the mouse (origin bottom-left) as it is from now on.</summary>
		public static void SetMouse(float x, float y, bool held) { mousePosition = new Vector3(x, y, 0); s_held = held; }
		/// <summary>Host side: a key by its name ("left", "escape") held or released from now on.</summary>
		public static void SetKey(string name, bool held) { if (held) s_keys.Add(name); else s_keys.Remove(name); }

		internal static void BeginFrame()
		{
			s_down = s_held && !s_wasHeld;
			s_up = !s_held && s_wasHeld;
			s_keysDown.Clear();
			s_keysUp.Clear();
			foreach (string k in s_keys) if (!s_keysBefore.Contains(k)) s_keysDown.Add(k);
			foreach (string k in s_keysBefore) if (!s_keys.Contains(k)) s_keysUp.Add(k);
		}
		internal static void EndFrame()
		{
			s_wasHeld = s_held;
			s_keysBefore.Clear();
			s_keysBefore.UnionWith(s_keys);
		}
		internal static void Reset()
		{
			s_held = s_wasHeld = s_down = s_up = false;
			s_keys.Clear(); s_keysBefore.Clear(); s_keysDown.Clear(); s_keysUp.Clear();
			mousePosition = acceleration = Vector3.zero;
		}
		internal static bool MouseUpThisFrame { get { return s_up; } }

		static string Name(KeyCode key)
		{
			switch (key)
			{
				case KeyCode.LeftArrow: return "left";
				case KeyCode.RightArrow: return "right";
				case KeyCode.UpArrow: return "up";
				case KeyCode.DownArrow: return "down";
				default: return key.ToString().ToLowerInvariant();
			}
		}
		/// <summary>
		/// In this stub, only button 0 is tracked, so any other button is always false; Unity
		/// reports the right and middle buttons too.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }
		/// <summary>
		/// In this stub, a key name that is not known gives false; Unity throws an
		/// ArgumentException for it.
		/// </summary>
		public static bool GetKey(string name) { return s_keys.Contains(name); }
		public static bool GetKey(KeyCode key) { return GetKey(Name(key)); }
		public static bool GetKeyDown(string name) { return s_keysDown.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(Name(key)); }
		public static bool GetKeyUp(string name) { return s_keysUp.Contains(name); }
		public static bool GetKeyUp(KeyCode key) { return GetKeyUp(Name(key)); }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string persistentDataPath = System.IO.Path.Combine(
			Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
				Environment.SpecialFolderOption.DoNotVerify), "runner-save");
		public static int targetFrameRate = -1;
		/// <summary>Addresses the game asked the system to open, in order.</summary>
		public static readonly List<string> OpenedURLs = new List<string>();

		public static string loadedLevelName { get { return Host.LoadedLevel; } }
		public static void LoadLevel(string name) { Host.RequestLevel(name); }
		public static void Quit() { Host.QuitRequested = true; }
		/// <summary>
		/// In this stub, the address is only recorded; Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { OpenedURLs.Add(url); }
		internal static void Reset()
		{
			OpenedURLs.Clear();
			platform = RuntimePlatform.Android;
			AudioListener.pause = false;
			AudioListener.volume = 1f;
			Handheld.VibrateCount = 0;
		}
	}

	/// <summary>Editor drawing aids; nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static class Handheld
	{
		/// <summary>How many times the device was asked to vibrate.</summary>
		public static int VibrateCount;
		public static void Vibrate() { VibrateCount++; }
	}

	public static class Debug
	{
		/// <summary>The engine console's last lines (not shown by the start).</summary>
		public static readonly List<string> Lines = new List<string>();
		/// <summary>
		/// In this stub, lines are only kept, the last 200 of them, and nothing is written out;
		/// Unity writes them to its console and log.
		/// </summary>
		static void Add(string line)
		{
			Lines.Add(line);
			if (Lines.Count > 200) Lines.RemoveAt(0);
		}
		public static void Log(object message) { Add(message + ""); }
		public static void LogWarning(object message) { Add("warning: " + message); }
		public static void LogError(object message) { Add("error: " + message); }
	}

	public static class GUI
	{
		/// <summary>What the last frame's OnGUI calls drew: kind, rectangle and text.</summary>
		public static readonly List<KeyValuePair<string, KeyValuePair<Rect, string>>> Drawn
			= new List<KeyValuePair<string, KeyValuePair<Rect, string>>>();

		internal static void BeginFrame() { Drawn.Clear(); }
		static void Draw(string kind, Rect r, string text)
		{
			Drawn.Add(new KeyValuePair<string, KeyValuePair<Rect, string>>(kind, new KeyValuePair<Rect, string>(r, text)));
		}
		/// <summary>True when a click is released inside the rectangle (origin top-left) this frame.</summary>
		public static bool Button(Rect r, string text)
		{
			Draw("button", r, text);
			Vector2 p = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			// In this stub, any release inside the rectangle counts, even one whose press began
			// elsewhere; Unity's button fires only when the press also started on it.
			return Input.MouseUpThisFrame && r.Contains(p);
		}
		public static void Label(Rect r, string text) { Draw("label", r, text); }
		public static void Box(Rect r, string text) { Draw("box", r, text); }
	}

	public sealed class WaitForSeconds
	{
		internal float m_until;
		public WaitForSeconds(float seconds) { m_until = Time.time + seconds; }
	}

	/// <summary>A real HTTP GET; a client per request honours the proxy setting of that moment
	/// (HttpClient.DefaultProxy, from the standard http_proxy setting).</summary>
	public sealed class WWW
	{
		readonly Task<byte[]> m_task;
		public readonly string url;

		static int s_pending;
		/// <summary>Host side: how many requests are still under way.</summary>
		public static int Pending { get { return s_pending; } }

		public WWW(string url)
		{
			this.url = url;
			System.Threading.Interlocked.Increment(ref s_pending);
			m_task = Task.Run(async () =>
			{
				try { using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) }) return await client.GetByteArrayAsync(url); }
				finally { System.Threading.Interlocked.Decrement(ref s_pending); }
			});
		}
		public bool isDone { get { return m_task.IsCompleted; } }
		public string error
		{
			get
			{
				if (!m_task.IsCompleted) return null;
				if (!m_task.IsFaulted) return null;
				Exception e = m_task.Exception.GetBaseException();
				return string.IsNullOrEmpty(e.Message) ? "request failed" : e.Message;
			}
		}
		public byte[] bytes { get { return isDone && error == null ? m_task.Result : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture
		{
			get
			{
				Texture2D tex = new Texture2D(1, 1);
				tex.LoadImage(bytes);
				return tex;
			}
		}
	}

	public static class Social
	{
		static readonly LocalUser s_user = new LocalUser();
		public static ILocalUser localUser { get { return s_user; } }
		public static void LoadAchievements(Action<IAchievement[]> callback) { callback(new IAchievement[0]); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
		public static void ShowAchievementsUI() { }

		class LocalUser : ILocalUser
		{
			public string userName { get { return ""; } }
			public string id { get { return ""; } }
			public bool underage { get { return false; } }
			public bool authenticated { get { return false; } }
			public void Authenticate(Action<bool> callback) { callback(false); }
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement
	{
		string id { get; }
		double percentCompleted { get; }
	}

	public interface ILocalUser
	{
		string userName { get; }
		string id { get; }
		bool underage { get; }
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}
