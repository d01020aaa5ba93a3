using System;
using System.IO;
using System.Linq;
using InControl;
using UnityEngine;

/// <summary>Starts a scene the way the example program does, with fresh settings, and runs key-script lines.</summary>
static class Run
{
	public static string Scene(string scene, string language, params string[] lines)
	{
		PlayerPrefs.Path = Path.GetTempFileName();
		Screen.SetResolution(1920, 1080, true);
		foreach (InputDevice device in InputManager.Devices.ToList())
		{
			InputManager.DetachDevice(device);
		}
		Player.NewGame();
		return Lines(() => Host.Start(scene, language, 1), lines);
	}

	public static Transform Place(string name, float x, float z)
	{
		Transform transform = GameObject.Find(name).transform;
		transform.position = new Vector3(x, transform.position.y, z);
		return transform;
	}

	/// <summary>Drops n pickups on the ship, one after another, as killed enemies do.</summary>
	public static void Collect(int n)
	{
		for (int i = 0; i < n; i++)
		{
			Find<PowerUpSpawn>("PowerUpSpawn").SpawnPowerUp(GameObject.Find("Player").transform.position);
			Lines(null, "4");
		}
	}

	public static string Sprite(string image) => Find<UnityEngine.UI.Image>(image).sprite.name;

	/// <summary>Runs the lines in the current scene; returns what was printed.</summary>
	public static string Lines(Action first, params string[] lines)
	{
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try
		{
			first?.Invoke();
			foreach (string line in lines)
			{
				Host.Run(line);
			}
		}
		finally
		{
			Console.SetOut(console);
		}
		Xunit.Assert.DoesNotContain("Exception in", output.ToString());
		return output.ToString();
	}

	public static T Find<T>(string name) where T : class => GameObject.Find(name).GetComponent<T>();
}
