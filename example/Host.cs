// The host side of the stand-in engine: starts a scene, runs key-script lines (frames with held
// keys and pad controls) and dumps the scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using InControl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start must run before RunScript, Run or Dump: it sets the shared switches and loads the first
/// scene. Run then drives frames through Engine, and Dump reads the resulting scene back.
/// </summary>
public static class Host
{
	/// <summary>
	/// Set by Start before the first scene is built, so the Level1 builder sees it when it copies
	/// it into LevelDesign._ExportOBJ.
	/// </summary>
	public static bool ExportObj;
	/// <summary>
	/// Stays null until a "pad" line attaches a device; later "pad:" words are ignored until then.
	/// </summary>
	static InputDevice _Pad;

	public static void Start(string scene, string language = "english", int seed = -1, bool exportObj = false)
	{
		// Fixes number formatting and parsing to the invariant culture for the whole run, whatever
		// the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Steamworks.SteamApps.Language = language;
		// The default -1, or any negative seed, leaves the random generator unseeded.
		if (seed >= 0)
		{
			UnityEngine.Random.InitState(seed);
		}
		ExportObj = exportObj;
		// Cleared so a quit request or paused time scale left by an earlier Start does not stop
		// the new run at once.
		Engine.QuitRequested = false;
		Time.timeScale = 1.0f;
		// Every scene load, including ones the game requests later, prints its name and is built
		// by Scenes.Build.
		Engine.SceneBuilder = name =>
		{
			Console.WriteLine("scene: " + name);
			Scenes.Build(name);
		};
		Engine.LoadScene(scene);
	}

	public static void RunScript(TextReader input)
	{
		string line;
		// Stops at end of input or as soon as the game asks to quit; any remaining lines are not
		// read.
		while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
		{
			Run(line);
		}
	}

	/// <summary>One key-script line: "FRAMES [KEY|pad:CONTROL[=VALUE] ...]", "pad", "print"; "#" starts a comment.</summary>
	public static void Run(string line)
	{
		// Text from '#' on is dropped, so a blank or comment-only line splits into no words and
		// does nothing.
		int hash = line.IndexOf('#');
		string[] words = (hash >= 0 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}
		if (words[0] == "print")
		{
			Console.Write(Dump());
			return;
		}
		if (words[0] == "pad")
		{
			// A repeated "pad" line keeps the existing device; a new one is made only if none
			// exists or it was detached.
			if (_Pad == null || !InputManager.Devices.Contains(_Pad))
			{
				_Pad = new InputDevice("Pad");
				InputManager.AttachDevice(_Pad);
			}
			return;
		}
		// A first word that is not "print", "pad" or an integer is reported, and no frames run.
		if (!int.TryParse(words[0], out int frames))
		{
			Console.WriteLine("unknown line: " + line);
			return;
		}
		List<KeyCode> keys = new List<KeyCode>();
		Dictionary<InputControl, float> held = new Dictionary<InputControl, float>();
		foreach (string word in words.Skip(1))
		{
			// Without an attached pad, or with an unknown control name, the word falls through to
			// the "unknown key" report.
			if (word.StartsWith("pad:") && _Pad != null)
			{
				string[] parts = word.Substring(4).Split('=');
				InputControl control = _Pad.Control(parts[0]);
				if (control != null)
				{
					// For example, "pad:X=0.5" holds X at half, and "pad:X" holds it at 1.
					held[control] = parts.Length > 1 ? float.Parse(parts[1], CultureInfo.InvariantCulture) : 1.0f;
					continue;
				}
			}
			else if (Enum.TryParse(word, true, out KeyCode key))
			{
				keys.Add(key);
				continue;
			}
			Console.WriteLine("unknown key: " + word);
		}
		// Replaces the held set, so any key not named on this line is released.
		Input.SetHeldKeys(keys);
		if (_Pad != null)
		{
			// Every pad control not named on this line is set back to 0, so pad input does not
			// carry over between lines.
			foreach (InputControl control in _Pad.Controls())
			{
				control.Value = held.TryGetValue(control, out float value) ? value : 0.0f;
			}
		}
		// Each frame advances a fixed 1/60 s; "60 Space" holds Space for one second of game time,
		// unless a quit ends the loop early.
		for (int i = 0; i < frames && !Engine.QuitRequested; i++)
		{
			Engine.RunFrame(1.0f / 60.0f);
		}
	}

	/// <summary>Every active object: name, position, and the state of its text and image.</summary>
	public static string Dump()
	{
		StringBuilder sb = new StringBuilder();
		// Only an object's own active flag is checked.
		foreach (GameObject go in Engine.Objects.Where(o => o.activeSelf))
		{
			sb.Append(go.name).Append(' ').Append(go.transform.position);
			TextMeshProUGUI text = go.GetComponent<TextMeshProUGUI>();
			if (text != null)
			{
				sb.Append(" text=\"").Append(text.text).Append('"').Append(text.enabled ? "" : " off");
				// Reported only when the text is cut short, for example while a teletype is still
				// typing it out.
				if (text.maxVisibleCharacters < text.textInfo.characterCount)
				{
					sb.Append(" visible=").Append(text.maxVisibleCharacters);
				}
			}
			Image image = go.GetComponent<Image>();
			if (image != null)
			{
				sb.Append(" sprite=").Append(image.sprite?.name ?? "none").Append(" fill=").Append(image.fillAmount.ToString("F2", CultureInfo.InvariantCulture)).Append(image.enabled ? "" : " off");
			}
			sb.Append('\n');
		}
		return sb.ToString();
	}
}
