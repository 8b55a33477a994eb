using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a fresh start of the program: the start's scenes, a clean engine and an empty save
/// folder; it plays through the start's own commands.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter Output = new StringWriter();
	protected readonly Commands Commands;
	readonly string m_saveFolder = Path.Combine(Path.GetTempPath(), "runner-test-" + Guid.NewGuid().ToString("N"));

	static GameTest() { Scenes.Register(); }

	protected GameTest()
	{
		Host.Reset();
		ResetGameStatics();
		UnityEngine.Random.seed = 12345;
		// The game's own update server is not rebuilt: its requests go to a closed local port.
		TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port);
		closed.Stop();
		Application.persistentDataPath = m_saveFolder;
		Commands = new Commands(Output);
	}

	/// <summary>
	/// A new process would start with the game's static state fresh: every static field of the
	/// game's and the plug-ins' classes goes back to a copy of the value it had at first start.
	/// </summary>
	static List<KeyValuePair<FieldInfo, object>> s_fresh;
	static void ResetGameStatics()
	{
		if (s_fresh == null)
		{
			s_fresh = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Type type in typeof(Player).Assembly.GetTypes())
			{
				if (type.Namespace == "UnityEngine" || type.ContainsGenericParameters) continue;
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) s_fresh.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
			}
		}
		foreach (KeyValuePair<FieldInfo, object> e in s_fresh) e.Key.SetValue(null, Copy(e.Value));
	}

	static object Copy(object value)
	{
		if (value is ICloneable) return ((ICloneable)value).Clone();
		if (value is ICollection && value.GetType().IsGenericType) return Activator.CreateInstance(value.GetType(), value);
		return value;
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	protected string Play(params string[] lines)
	{
		Output.GetStringBuilder().Clear();
		foreach (string line in lines) Commands.Run(line);
		return Output.ToString();
	}

	/// <summary>Starts the program as a player does: the intro, the title tap, then the Game scene's main menu.</summary>
	protected void StartGame()
	{
		Play("scene Intro", "frames 130", "tap 640 360", "frames 70", "tap 640 360", "frames 160");
		Assert.Equal("Game", Application.loadedLevelName);
		WaitForWeb();
	}

	/// <summary>Runs frames until the web requests under way are answered (real time, not game time).</summary>
	protected void WaitForWeb()
	{
		for (int i = 0; i < 200 && WWW.Pending > 0; i++)
		{
			System.Threading.Thread.Sleep(50);
			Play("frames 1");
		}
		Play("frames 2");
	}

	protected static GameObject Find(string name) { return Commands.Find(name); }

	/// <summary>The text of the label of that name.</summary>
	protected static string Text(string name) { return Find(name).GetComponent<UILabel>().text; }

	/// <summary>Frames until the condition holds (false if it never does within max frames).</summary>
	protected bool PlayUntil(Func<bool> condition, int max)
	{
		for (int i = 0; i < max; i++)
		{
			if (condition()) return true;
			Play("frames 1");
		}
		return condition();
	}

	public void Dispose()
	{
		Assert.Empty(Host.Errors);
		if (Directory.Exists(m_saveFolder)) Directory.Delete(m_saveFolder, true);
	}
}
