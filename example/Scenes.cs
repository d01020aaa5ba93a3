// The host's scene builders: each scene that the scripts load, made in code with the objects the
// scripts look up by name and the inspector values a designer would set. Art and sound are blank
// placeholders named after their fields.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static TitleJoypad;

public static partial class Scenes
{
	/// <summary>The project's one mixer asset, shared by every scene.</summary>
	public static readonly AudioMixer Mixer = new AudioMixer { name = "Mixer" };

	public static void Build(string name)
	{
		switch (name)
		{
			case "Title2": Menu(eScreen.TITLE_SCREEN, eScreen.TITLE_SCREEN, "PLAY", "SETTINGS", "CREDITS", "HIGHSCORES", "QUIT"); break;
			case "Settings": Settings(); break;
			case "Credits": Menu(eScreen.CREDITS_SCREEN, eScreen.TITLE_SCREEN, "FOLLOW", "BACK"); break;
			case "HiScores": HiScoresScene(); break;
			case "Intro": Story("KEPLER1", eScreen.PLAY_GAME); break;
			case "GameLost": Story("FAILURE", eScreen.TITLE_SCREEN); break;
			case "Level1": Level1(); break;
			default: Debug.Log("Scene '" + name + "' couldn't be loaded"); break;
		}
	}

	static GameObject Make(string name, float x = 0.0f, float y = 0.0f, float z = 0.0f)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	static T Make<T>(string name) where T : Component, new() => Make(name).AddComponent<T>();

	/// <summary>Fills the script's unset public UI, audio, sprite and material fields with fresh
	/// objects named after the field, and its unset arrays with empty ones.</summary>
	static T Fill<T>(T script) where T : Component
	{
		foreach (var field in script.GetType().GetFields().Where(f => f.GetValue(script) == null))
		{
			Type type = field.FieldType;
			object value =
				type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) :
				type == typeof(AudioMixer) ? Mixer :
				type == typeof(Material) ? new Material(field.Name) :
				type == typeof(Image) || type == typeof(TextMeshProUGUI) || type == typeof(AudioSource) || type == typeof(Renderer) ?
					typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(Make(field.Name), null) :
				type == typeof(AudioClip) || type == typeof(Sprite) || type == typeof(TMP_FontAsset) ?
					Activator.CreateInstance(type) : null;
			if (value is UnityEngine.Object o && !(value is Component))
			{
				o.name = field.Name;
			}
			if (value is Renderer renderer)
			{
				renderer.sharedMaterial = new Material(field.Name);
			}
			field.SetValue(script, value);
		}
		return script;
	}

	/// <summary>The objects every scene has: the text table, then the Director with the camera.</summary>
	static void Common(bool isTitle)
	{
		Make<LocalisedText>("LocalisedText");
		GameObject director = Make("Director", 0.0f, 30.0f, 0.0f);
		director.tag = "MainCamera";
		director.transform.localEulerAngles = new Vector3(90.0f, -90.0f, 0.0f);
		director.AddComponent<Camera>();
		director.AddComponent<AudioSource>().clip = new AudioClip { name = "Music" };
		Director d = director.AddComponent<Director>();
		d._IsTitle = isTitle;
		d._Mixer = Mixer;
		d._MaxDebris = 4;
	}

	/// <summary>A text whose string comes from the text table under id.</summary>
	static TextMeshProUGUI Text(string id)
	{
		TextMeshProUGUI text = Make<TextMeshProUGUI>(id);
		Fill(text.gameObject.AddComponent<Localise>())._TextID = id;
		return text;
	}

	/// <summary>A menu: a button image and a text for each id, and the TitleJoypad that drives them.</summary>
	static TitleJoypad Menu(eScreen screen, eScreen next, params string[] buttons)
	{
		Common(screen == eScreen.TITLE_SCREEN);
		TitleJoypad menu = Make<TitleJoypad>("TitleJoypad");
		menu._CurrentScreen = screen;
		menu._NextScreen = next;
		menu._Mixer = Mixer;
		menu._JoystickDeadzone = 0.5f;
		menu._JoystickRepeatSpeed = 0.25f;
		menu._Buttons = buttons.Select(id => Make<Image>("Button" + id)).ToArray();
		menu._ButtonImageH = buttons.Select(id => new Sprite { name = id + "H" }).ToArray();
		menu._ButtonImageL = buttons.Select(id => new Sprite { name = id + "L" }).ToArray();
		menu._Text = buttons.Select(Text).ToArray();
		menu._Images = new Image[0];
		return menu;
	}

	static void Settings()
	{
		TitleJoypad menu = Menu(eScreen.SETTINGS_SCREEN, eScreen.TITLE_SCREEN, "MUSICVOLUME", "SFXVOLUME", "RESOLUTION", "BACK");
		menu._MusicVolumeImage = Make<Image>("MusicVolumeBar");
		menu._SFXVolumeImage = Make<Image>("SFXVolumeBar");
		menu._ResText = Make<TextMeshProUGUI>("ResText");
	}

	static void HiScoresScene()
	{
		TitleJoypad menu = Menu(eScreen.HIGHSCORE_SCREEN, eScreen.TITLE_SCREEN, "BACK");
		menu._HiScores = Make<HiScores>("HiScores");
		menu._HiScores._Rows = Enumerable.Range(1, 5).Select(i => Make<TextMeshProUGUI>("Row" + i)).ToArray();
	}

	/// <summary>A story screen: the text types out, then a timed or confirmed fade to the next screen.</summary>
	static void Story(string id, eScreen next)
	{
		TitleJoypad menu = Menu(eScreen.INTRO, next);
		menu._TimedFadeOut = true;
		menu._TimeOut = 5.0f;
		TextMeshProUGUI text = Text(id);
		Teletype teletype = text.gameObject.AddComponent<Teletype>();
		teletype._Text = text;
		teletype._Teletype = text.gameObject.AddComponent<AudioSource>();
		teletype._Delay = 0.05f;
		menu._Text = new[] { text };
	}
}
