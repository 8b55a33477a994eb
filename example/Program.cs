// The start: plays the engine's part. It registers the scenes (Scenes.cs), loads the first one
// ("Intro", or the one named on the command line) and runs frames of 1/30 s on typed commands,
// one a line, from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Scenes.Register();
		Host.LoadScene(args.Length > 0 ? args[0] : "Intro");
		Commands commands = new Commands(Console.Out);
		string line;
		// The loop ends at the end of input, on the "quit" command, or once a script or command
		// has set Host.QuitRequested.
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (!commands.Run(line)) break;
		}
		return 0;
	}
}

/// <summary>The start's commands: what a player does, typed.</summary>
public class Commands
{
	/// <summary>
	/// Every frame that a command steps lasts this many seconds, so thirty frames make one second
	/// of game time.
	/// </summary>
	public const float Frame = 1f / 30f;
	readonly TextWriter m_out;

	public Commands(TextWriter output) { m_out = output; }

	/// <summary>
	/// The invariant culture makes "0.5" parse the same way on any machine's locale. A malformed
	/// number throws FormatException, and so does a missing word, through an
	/// IndexOutOfRangeException from w[n]. Neither is caught here.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Runs one command; false on quit.</summary>
	public bool Run(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines whose first word begins with # are treated as comments and
		// skipped.
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		switch (w[0])
		{
			case "scene": Host.LoadScene(w[1]); break;
			case "frames": Host.Run(int.Parse(w[1]), Frame); break;
			// A tap takes two frames: one frame pressed at the point, then one frame released at
			// the same point.
			case "tap":
				Input.SetMouse(F(w[1]), F(w[2]), true);
				Host.Step(Frame);
				Input.SetMouse(F(w[1]), F(w[2]), false);
				Host.Step(Frame);
				break;
			case "drag":
				Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4]));
				break;
			case "key":
				// "key name" and "key name down" press the key; any other third word releases it.
				Input.SetKey(w[1], w.Length < 3 || w[2] == "down");
				Host.Step(Frame);
				break;
			case "tilt": Input.acceleration = new Vector3(0, F(w[1]), 0); break;	// sideways on a device held in landscape: its y axis
			case "send":
				// The optional fourth word goes through Argument, so "send Player Hit 3" passes
				// the int 3.
				Find(w[1]).SendMessage(w[2], w.Length > 3 ? Argument(w[3]) : null);
				break;
			case "click": Find(w[1]).GetComponent<UIButtonMessage>().Click(); break;
			case "center":
				GameObject child = Find(w[1]);
				child.transform.parent.GetComponent<UICenterOnChild>().CenterOn(child.transform);
				break;
			case "leave": Host.SendToAll("OnApplicationPause", true); break;
			case "show": Show(); break;
			case "quit": return false;
			default: m_out.WriteLine("unknown command: " + w[0]); break;
		}
		// Even after a command has succeeded, this returns false when a script asked to quit
		// during it.
		return !Host.QuitRequested;
	}

	static void Drag(float x1, float y1, float x2, float y2)
	{
		const int steps = 6;
		// There are steps + 1 pressed frames at evenly spaced points, both ends included, then one
		// released frame at the end. For "drag 0 0 60 0", x runs 0, 10, 20 … 60.
		for (int i = 0; i <= steps; i++)
		{
			Input.SetMouse(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps, true);
			Host.Step(Frame);
		}
		Input.SetMouse(x2, y2, false);
		Host.Step(Frame);
	}

	static object Argument(string s)
	{
		int i;
		// Int is tried before float, so "3" arrives as an int, "3.5" as a float and anything else
		// as the string itself.
		if (int.TryParse(s, out i)) return i;
		float f;
		if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
		return s;
	}

	/// <summary>The object of that name, active ones first.</summary>
	public static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go != null) return go;
		// When GameObject.Find gives nothing, every registered scene object is scanned by exact
		// name, inactive ones included; the first match wins.
		foreach (GameObject g in Host.SceneObjects()) if (g.name == name) return g;
		throw new ArgumentException("no object named " + name);
	}

	void Show()
	{
		// The listing has enabled labels with text, then enabled sprites, then what OnGUI drew,
		// then one summary line of game counters.
		m_out.WriteLine("scene " + Application.loadedLevelName);
		foreach (UILabel label in UnityEngine.Object.FindSceneObjectsOfType(typeof(UILabel)) as UILabel[])
			if (label.enabled && !string.IsNullOrEmpty(label.text)) m_out.WriteLine("label " + label.name + ": " + label.text);
		foreach (UISprite sprite in UnityEngine.Object.FindSceneObjectsOfType(typeof(UISprite)) as UISprite[])
			if (sprite.enabled) m_out.WriteLine("sprite " + sprite.name + ": " + sprite.spriteName);
		foreach (KeyValuePair<string, KeyValuePair<Rect, string>> d in GUI.Drawn)
			m_out.WriteLine("gui " + d.Key + ": " + d.Value.Value);
		m_out.WriteLine(string.Format(CultureInfo.InvariantCulture,
			"score {0:0} distance {1:0} lives {2} stars {3} eggs {4} item {5} stage {6}",
			GlobalData.m_totalScore, GlobalData.m_distance, GlobalData.m_lives, GlobalStorage.m_star,
			GlobalStorage.m_egg, GlobalData.m_itemState, GlobalData.m_stageType));
	}
}
