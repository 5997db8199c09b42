using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with a new data folder, a store that holds nothing, an empty server folder
/// behind http_proxy, and the printout of the Player caught.
/// </summary>
public abstract class Game
{
	static readonly string served = Directory.CreateTempSubdirectory().FullName;
	readonly StringWriter output = new StringWriter();

	static Game()
	{
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Server.Start(served, 0));
	}

	protected Game()
	{
		Console.SetOut(output);
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		UnityPurchasing.owned.Clear();
		LevelScript.checkLevelOnlineTime = 0;
		GameScript.isGameOver = false;
		GameScript.hasRotateCount = false;
		GameScript.rotateCount = 0;
		GameScript.rotated = 0;
		foreach (string file in Directory.GetFiles(served))
		{
			File.Delete(file);
		}
	}

	protected static void Serve(string target, string text)
	{
		File.WriteAllText(Path.Combine(served, Server.FileName(target)), text);
	}

	/// <summary>
	/// Opens the scene as the Player does and returns what it printed.
	/// </summary>
	protected string Load(string scene)
	{
		return Printed(() => Player.Load(scene));
	}

	/// <summary>
	/// Gives each line to the Player as if typed, and returns what it printed.
	/// </summary>
	protected string Run(params string[] commands)
	{
		return Printed(() => Array.ForEach(commands, Player.Do));
	}

	protected string Printed(Action action)
	{
		output.GetStringBuilder().Clear();
		action();
		return output.ToString();
	}

	protected static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}
}
