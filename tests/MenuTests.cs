/*
 * Tests the menus and story scenes. Each test loads a scene with Run.Scene, giving it a language
 * and input lines, and then checks sprite names, texts, fill amounts, screen settings and the
 * scene-change messages in the returned output.
 */
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	[Fact]
	public void TitleMenuWrapsTheHighlightAndPlayStartsTheIntro()
	{
		// W from the first entry wraps the highlight round to QUIT.
		Run.Scene("Title2", "english", "10", "1 W", "20");
		Assert.Equal("QUITH", Run.Find<Image>("ButtonQUIT").sprite.name);
		// S from QUIT wraps back round to PLAY.
		Run.Lines(null, "1 S", "20");
		Assert.Equal("PLAYH", Run.Find<Image>("ButtonPLAY").sprite.name);
		Assert.Contains("scene: Intro", Run.Lines(null, "1 Return", "70"));

		Run.Scene("Title2", "english", "10", "1 W", "20", "1 Return");
		// Choosing QUIT asks the engine to quit instead of loading a scene.
		Assert.True(Engine.QuitRequested);
		Assert.Contains("scene: Settings", Run.Scene("Title2", "english", "10", "1 S", "20", "1 Return", "70"));
	}

	[Fact]
	public void SettingsChangeAndSaveVolumeAndTheResolutionThatTheNextDirectorApplies()
	{
		// Holding A for 30 frames lowers the music volume, and the later steps move to the
		// resolution row and try to go left past its first entry.
		Run.Scene("Settings", "english", "60", "30 A", "20", "1 S", "20", "1 S", "20", "1 A", "20", "1 A", "20");
		Assert.InRange(Run.Find<Image>("MusicVolumeBar").fillAmount, 0.5f, 0.99f);
		Scenes.Mixer.GetFloat("MusicVolume", out float db);
		Assert.InRange(db, -40.0f, -1.0f);
		// The bar's fill is saved as a float under the key MusicVolume-1.
		Assert.Equal(Run.Find<Image>("MusicVolumeBar").fillAmount, PlayerPrefs.GetFloat("MusicVolume-1"));
		// Left past the first entry stays on it.
		Assert.Equal("1280x720 fullscreen", Run.Find<TextMeshProUGUI>("ResText").text);

		Run.Lines(null, "1 D", "20", "1 D", "20", "1 D", "20", "1 Return");
		Assert.Equal("1280x720 windowed", Run.Find<TextMeshProUGUI>("ResText").text);
		Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));
		Assert.Equal((1280, 720, 0), (PlayerPrefs.GetInt("WIDTH"), PlayerPrefs.GetInt("HEIGHT"), PlayerPrefs.GetInt("FULLSCREEN")));

		Screen.SetResolution(1920, 1080, true);
		Run.Lines(() => Engine.LoadScene("Title2"));
		// The 1920x1080 set just before is overridden, because the saved 1280x720 windowed choice
		// is applied when Title2 loads.
		Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));
	}

	[Fact]
	public void CreditsFollowPrintsTheAddressAndBackFadesToTheTitle()
	{
		// Held, the link opens once.
		string output = Run.Scene("Credits", "english", "10", "10 Return", "5", "1 S", "20", "1 Return", "80");
		// Return is held for 10 frames, but Assert.Single requires exactly one OpenURL line.
		Assert.Single(Regex.Matches(output, "OpenURL: http://twitter.com/renbenor"));
		Assert.Contains("scene: Title2", output);
	}

	[Fact]
	public void IntroTypesOneCharacterAtATimeAndConfirmFadesToTheLevel()
	{
		Run.Scene("Intro", "english", "10");
		TextMeshProUGUI text = Run.Find<TextMeshProUGUI>("KEPLER1");
		int early = text.maxVisibleCharacters;
		Run.Lines(null, "3");
		// Three frames reveal at most one more character.
		Assert.InRange(text.maxVisibleCharacters, early, early + 1);
		Run.Lines(null, "200");
		Assert.Equal(text.text.Length, text.maxVisibleCharacters);
		Assert.Contains("scene: Level1", Run.Lines(null, "1 Return", "70"));

		// GameLost waits out its time and fades back to the title on its own.
		Assert.Contains("scene: Title2", Run.Scene("GameLost", "english", "400"));
	}

	[Fact]
	public void LanguagesChangeTheTextsAndFontsAndArabicSkipsTheTeletype()
	{
		Run.Scene("Title2", "german", "2");
		Assert.Equal("Spielen", Run.Find<TextMeshProUGUI>("PLAY").text);

		Run.Scene("Title2", "schinese", "2");
		Assert.Equal("_ChineseFont", Run.Find<TextMeshProUGUI>("PLAY").font.name);

		Run.Scene("Intro", "arabic", "30");
		TextMeshProUGUI text = Run.Find<TextMeshProUGUI>("KEPLER1");
		Assert.Equal("_ArabicFont", text.font.name);
		Assert.False(Run.Find<Teletype>("KEPLER1").enabled);
		// With the teletype switched off, the whole Arabic text is visible at once.
		Assert.True(text.maxVisibleCharacters >= text.text.Length);
	}
}
