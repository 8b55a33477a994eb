using System;
using System.IO;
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
		Application.persistentDataPath = m_saveFolder;
		Commands = new Commands(Output);
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	protected string Play(params string[] lines)
	{
		Output.GetStringBuilder().Clear();
		foreach (string line in lines) Commands.Run(line);
		return Output.ToString();
	}

	protected static GameObject Find(string name) { return Commands.Find(name); }

	public void Dispose()
	{
		Assert.Empty(Host.Errors);
		if (Directory.Exists(m_saveFolder)) Directory.Delete(m_saveFolder, true);
	}
}
