using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh engine with its own PlayerPrefs file and reads what the host would print.
public abstract class Harness : IDisposable
{
	readonly StringWriter output = new StringWriter();
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"), "prefs.txt");

	protected Harness()
	{
		Engine.Reset();
		Engine.Output = output;
		Engine.PrefsPath = prefs;
		// The game's own statics live as long as the process, as in a player; each test starts them anew.
		MainMenuController.SkipIntro = false;
		SaveGame.Current = null;
		UISound.NoSound = false;
		IControl.MouseEnabled = IControl.KeyboardEnabled = true;
		Scenes.Register();
	}

	protected string Output => output.ToString();

	protected void Play(string scene, params string[] commands)
	{
		Host.Start(scene, prefs);
		foreach (var command in commands) Host.Run(command);
	}

	public void Dispose()
	{
		Engine.Reset();
		Engine.Output = Console.Out;
		if (Directory.Exists(Path.GetDirectoryName(prefs))) Directory.Delete(Path.GetDirectoryName(prefs), true);
	}
}
