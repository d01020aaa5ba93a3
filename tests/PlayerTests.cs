/*
 * Drives the player ship through scripted play and checks the results. Most tests start Level1
 * through Run.Scene, which points PlayerPrefs at a new temp file, detaches every input device and
 * calls Player.NewGame. They then pass key-script lines through Run.Lines and inspect transforms,
 * shader globals, UI components and printed text. Run.Lines fails any step whose console output
 * contains "Exception in". One test instead launches the example program as its own dotnet process
 * and reads its standard output. Scene, Time.timeScale, PlayerPrefs and Steam stats are shared
 * static state, so the assembly-wide setting that disables parallel runs keeps tests from
 * interleaving.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests
{
	[Fact]
	public void KeysAndPadTurnAndMoveTheShipAndLightTheEngine()
	{
		Run.Scene("Level1", "english", "30 D");
		Transform ship = GameObject.Find("Player").transform;
		// Holding D carries the ship forward along +z and raises the engine glow above its resting
		// 0.2.
		Assert.True(ship.position.z > 2.0f);
		Assert.True(Shader.GetGlobalFloat("_PlayerEngineOpacity") > 0.2f);
		float z = ship.position.z;
		// A null first action runs the lines in the scene already loaded, without restarting it.
		Run.Lines(null, "40 A");
		// Holding A leaves the ship turned to face the other way, with a pose of x -180 and z 180,
		// so its further motion lowers z.
		Assert.Equal(new Vector3(-180.0f, 0.0f, 180.0f), ship.localEulerAngles);
		Assert.True(ship.position.z < z);
		// Holding up and down together moves down.
		Run.Lines(null, "30 W S", "60");
		Assert.True(ship.position.x > 1.0f);
		// With no input for 60 lines, the opacity settles at exactly 0.2.
		Assert.Equal(0.2f, Shader.GetGlobalFloat("_PlayerEngineOpacity"));

		// The "pad" line attaches a pad, and the stick and D-pad then do what A and W do on keys.
		Run.Scene("Level1", "english", "pad", "30 pad:LeftStickX=-1 pad:DPadUp");
		// The scene was reloaded, so the Transform found earlier belongs to the old scene.
		ship = GameObject.Find("Player").transform;
		Assert.Equal(-180.0f, ship.localEulerAngles.x);
		Assert.True(ship.position.x < -1.0f);
		Assert.Equal(1.5f, Shader.GetGlobalFloat("_PlayerEngineScale"));
	}

	[Fact]
	public void FiringSendsBulletsFromTheMuzzleAtTheRepeatRateAndTheyReturnAfterTheirTime()
	{
		Run.Scene("Level1", "english", "1 Space");
		// The shots are a pool of twenty objects named Bullet1 to Bullet20, looked up once so
		// every later check watches the same pool.
		Bullet[] bullets = Enumerable.Range(1, 20).Select(i => Run.Find<Bullet>("Bullet" + i)).ToArray();
		Transform ship = GameObject.Find("Player").transform;
		Assert.Single(bullets, b => b.IsActive());
		// A new shot appears at the fixed muzzle height -7.3 and 4 to 6 units ahead of the ship.
		Assert.Equal(-7.3f, bullets[0].transform.position.y);
		Assert.InRange(bullets[0].transform.position.z - ship.position.z, 4.0f, 6.0f);
		Run.Lines(null, "14 Space");
		// Fourteen more lines of held Space add exactly one shot, not one per line.
		Assert.Equal(2, bullets.Count(b => b.IsActive()));
		// Leaving the view returns a shot to the pool before its time is up.
		Run.Lines(null, "30");
		Assert.False(bullets[0].IsActive());
		// Pooled shots are parked far off at x 999999.
		Assert.Equal(999999.0f, bullets[0].transform.position.x);
		Run.Lines(null, "70");
		Assert.DoesNotContain(bullets, b => b.IsActive());

		// Facing left, the muzzle and the shots turn round.
		Run.Lines(null, "20 A", "1 A Space");
		// A shot fired while facing left starts more than 3 units behind the ship in z.
		Assert.True(bullets[0].transform.position.z < ship.position.z - 3.0f);
	}

	[Fact]
	public void PickupsAdvanceTheSlotAndEGivesThatPowerUp()
	{
		Run.Scene("Level1", "english", "2");
		// E with no slot chosen does nothing.
		Run.Lines(null, "1 E", "2");
		// A fill of 0 shows that no speed boost was given.
		Assert.Equal(0.0f, Run.Find<Image>("_SpeedBoostCount").fillAmount);

		Run.Collect(1);
		// The "H" sprite suffix marks the chosen slot; after E it changes to "L" and the slot's
		// count fills.
		Assert.Equal("_SpeedBoostH", Run.Sprite("_SpeedBoost"));
		Run.Lines(null, "1 E", "2");
		Assert.Equal(0.33f, Run.Find<Image>("_SpeedBoostCount").fillAmount);
		Assert.Equal("_SpeedBoost", Run.Find<AudioSource>("PowerUpVoice").clip.name);
		Assert.Equal("_SpeedBoostL", Run.Sprite("_SpeedBoost"));

		// Each pickup count is applied to the state left by the previous E.
		Run.Collect(3);
		Assert.Equal("_DroneH", Run.Sprite("_Drone"));
		Run.Lines(null, "1 E", "30");
		Assert.True(Run.Find<Renderer>("Drone1").enabled);
		Assert.False(Run.Find<Renderer>("Drone2").enabled);
		Assert.Equal(0.25f, Run.Find<Image>("_DroneCount").fillAmount);

		Run.Collect(7);
		Run.Lines(null, "1 E", "30");
		Assert.Equal("_Seeker", Run.Find<AudioSource>("PowerUpVoice").clip.name);
		Assert.True(Run.Find<Image>("SeekerTimer").enabled);

		Run.Collect(8);
		Run.Lines(null, "1 E", "60");
		Assert.True(Run.Find<Image>("_ShieldOnImage").enabled);
		Assert.Equal(1.0f, Run.Find<Renderer>("_Shield1Renderer").material.GetFloat("_Fade"));
	}

	[Fact]
	public void OneLifeOfPlayCollectsEightPickupsAndTakesTheShield()
	{
		// The program itself, started fresh as a person starts it, with the route's key script.
		ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
		// A new temp working directory keeps files from earlier runs out of this run.
		start.WorkingDirectory = Directory.CreateTempSubdirectory().FullName;
		foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "Example.dll"), "Level1", "--seed", "1" })
		{
			start.ArgumentList.Add(arg);
		}
		using Process run = Process.Start(start);
		run.StandardInput.Write(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Level1.keys")));
		// Closing stdin gives the program the end of its input. Otherwise it could keep waiting
		// and ReadToEnd would never return.
		run.StandardInput.Close();
		// Reading all output before WaitForExit stops a full output pipe from stalling the child
		// process.
		string output = run.StandardOutput.ReadToEnd();
		run.WaitForExit();
		// A single scene line means the route never died and reloaded.
		Assert.Single(Regex.Matches(output, "scene: Level1"));
		Assert.Contains("_Life3 (0.00, 0.00, 0.00) sprite=none fill=1.00\n", output);
		Assert.Matches(@"_ShieldOnImage \S+ \S+ \S+ sprite=none fill=[0-9.]+\n", output);
		Assert.DoesNotContain("Exception in", output);
	}

	[Fact]
	public void KillsOfOneTypeInARowMultiplyTheScore()
	{
		Run.Scene("Level1", "english", "1");
		// TryGetValue leaves kills at 0 when the stat is not yet present.
		Steamworks.SteamUserStats.Stats.TryGetValue("KILL_COUNT", out int kills);
		Run.Place("Player", -10.0f, 60.0f);
		Run.Lines(null, "120 Space");
		// Three kills of one type in a row show 600 with a 3X multiplier.
		Assert.Equal("600  3X", Run.Find<TextMeshProUGUI>("ScoreText").text);
		Assert.Equal(kills + 3, Steamworks.SteamUserStats.Stats["KILL_COUNT"]);

		// A kill of another type starts the multiplier again.
		Run.Place("Player", 12.0f, 22.0f);
		Run.Lines(null, "40 Space");
		// A kill of another type brings the score to 900 and drops the multiplier text.
		Assert.Equal("900", Run.Find<TextMeshProUGUI>("ScoreText").text);
	}

	[Fact]
	public void DeathsCostLivesAndReloadTheLevelUntilTheGameIsLost()
	{
		Run.Scene("Level1", "english", "2");
		Player player = Run.Find<Player>("Player");
		// At three lives the extra life gives nothing.
		Run.Place("Player", -8.0f, 10.0f);
		Run.Lines(null, "2");
		Assert.Equal(3, player.GetNumberOfLivesLeft());

		// Flying into the blockade costs a life.
		Run.Place("Player", -15.0f, 5.0f);
		Run.Lines(null, "40 D");
		Assert.True(player.IsDead());
		Assert.Equal(2, player.GetNumberOfLivesLeft());
		// The death reloads Level1 within 330 lines, so the Player component has to be looked up
		// again.
		Assert.Contains("scene: Level1", Run.Lines(null, "330"));
		player = Run.Find<Player>("Player");
		Run.Place("Player", -8.0f, 10.0f);
		Run.Lines(null, "2");
		// At two lives the same pickup restores the third.
		Assert.Equal(3, player.GetNumberOfLivesLeft());

		string output = "";
		// Four deaths in a row use up the remaining lives.
		for (int death = 0; death < 4; death++)
		{
			Run.Place("Player", 12.0f, 30.0f);
			output += Run.Lines(null, "2", "500");
		}
		Assert.Contains("scene: GameLost", output);

		// A fade-out asked for while the level still fades in goes through to the reload.
		Run.Scene("Level1", "english", "10");
		Run.Find<Damage>("Damage").FadeOut(true);
		Assert.Contains("scene: Level1", Run.Lines(null, "30"));
	}

	[Fact]
	public void ThePadPausesTheGameAndThePauseMenuChangesVolumeContinuesAndQuits()
	{
		// The scene before took its pad handlers with it: the two scripts of this one log the pad once each.
		Run.Scene("Level1", "english", "1");
		// Run.Scene returns the printed text, so the count shows how many pad handlers are live in
		// this scene.
		Assert.Equal(2, Regex.Matches(Run.Scene("Level1", "english", "1", "pad"), "Attached: Pad").Count);

		Run.Scene("Level1", "english", "pad", "10", "1 pad:Command", "2");
		// Command pauses the game by setting timeScale to 0.
		Assert.Equal(0.0f, Time.timeScale);
		Assert.True(Run.Find<TextMeshProUGUI>("PAUSED").enabled);
		float z = GameObject.Find("Player").transform.position.z;
		Run.Lines(null, "30 pad:DPadLeft", "1 pad:DPadDown", "20");
		// While paused, D-pad input moves through the menu and not the ship.
		Assert.Equal(z, GameObject.Find("Player").transform.position.z);
		// DPadLeft on the highlighted item lowers the saved music volume.
		Assert.True(PlayerPrefs.GetFloat("MusicVolume-1") < 1.0f);
		Assert.Equal("SFXVOLUMEH", Run.Sprite("PauseSFXVOLUME"));

		// A further DPadDown and Action1 continue the game, restoring timeScale to 1.
		Run.Lines(null, "1 pad:DPadDown", "20", "1 pad:Action1", "2");
		Assert.Equal(1.0f, Time.timeScale);
		Assert.False(Run.Find<TextMeshProUGUI>("PAUSED").enabled);

		// Action1 without a pause picks no menu item.
		Assert.DoesNotContain("scene:", Run.Lines(null, "1 pad:Action1", "90"));
		// DPadUp from the opening highlight reaches the quit item, and choosing it loads GameLost.
		Assert.Contains("scene: GameLost", Run.Lines(null, "1 pad:Command", "2", "1 pad:DPadUp", "20", "1 pad:Action1", "90"));
	}
}
