/*
 * Drives a level and its parts end to end. Each test loads a scene with Run.Scene, puts the player
 * at an x-z spot with Run.Place, and runs frames with lines of input through Run.Lines. It then
 * reads back positions, texts, mesh quads, saved prefs and Steam stats. Later steps in a test
 * build on the state that earlier steps left, so their order matters. PlayerPrefs and
 * SteamUserStats are static classes that the tests read and set directly.
 */
using System.IO;
using System.Linq;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Depends on GameObject.Find returning null for inactive objects, as Unity's does, so false
	/// means the object is either absent or switched off.
	/// </summary>
	static bool Active(string name) => GameObject.Find(name) != null;

	/// <summary>
	/// Counts live quads in a particle mesh, four vertices each; a quad whose corners 0 and 2 are
	/// both at zero counts as unused. For example, 12 vertices give 3 quads, and if only the second
	/// has a non-zero corner the result is 1. Vector3 != has a tolerance of 1e-5, so a corner that
	/// is almost at zero also counts as unused.
	/// </summary>
	static int Quads(string particles)
	{
		Vector3[] v = Run.Find<MeshFilter>(particles).mesh.vertices;
		return Enumerable.Range(0, v.Length / 4).Count(q => v[q * 4] != Vector3.zero || v[q * 4 + 2] != Vector3.zero);
	}

	[Fact]
	public void APostedScoreStandsInTheTableAcrossRunsAndTheRowsScroll()
	{
		Run.Scene("Level1", "english", "1");
		Run.Place("Player", -10.0f, 60.0f);
		Run.Lines(null, "120 Space");
		Run.Place("Player", 12.0f, 30.0f);
		Run.Lines(null, "2");
		// Setting the path to itself drops the cached values, so the table below is read back from
		// the file and the score must have been saved.
		PlayerPrefs.Path = PlayerPrefs.Path;
		Run.Lines(() => Engine.LoadScene("HiScores"), "10");
		Assert.Equal("1. 600", Run.Find<TextMeshProUGUI>("Row1").text);
		Assert.Equal("2. 0", Run.Find<TextMeshProUGUI>("Row2").text);
		// One step down makes the second entry the top row.
		Run.Lines(null, "1 S", "20");
		Assert.Equal("2. 0", Run.Find<TextMeshProUGUI>("Row1").text);
		// Scrolling up past the top stays at the top.
		Run.Lines(null, "1 W", "20", "1 W", "20");
		Assert.Equal("1. 600", Run.Find<TextMeshProUGUI>("Row1").text);
		// The string is looked for in the output these lines return, which is how the tests check
		// a scene change.
		Assert.Contains("scene: Title2", Run.Lines(null, "1 Return", "70"));
	}

	[Fact]
	public void EnemiesMoveFireTakeHitsScoreDropPickupsAndExplode()
	{
		Run.Scene("Level1", "english", "130");
		// Checks the enemies after the opening frames: the Blitzer has advanced into this z band,
		// it has a live bullet out, and the Wanderer has left its start.
		Assert.InRange(GameObject.Find("Blitzer").transform.position.z, 40.0f, 48.0f);
		Assert.Contains(Run.Find<EnemyBullets>("EnemyBullets")._Bullets, b => b.IsActive());
		Assert.NotEqual(new Vector3(10.0f, -7.3f, 45.0f), GameObject.Find("Wanderer").transform.position);
		Assert.InRange(GameObject.Find("ZZoomer1").transform.position.z, 80.0f, 82.0f);

		Run.Lines(null, "150 Space");
		Assert.Equal("500", Run.Find<TextMeshProUGUI>("ScoreText").text);
		// An x of 999999 is where these tests expect a killed object to be parked, instead of
		// being destroyed or switched off.
		Assert.Equal(999999.0f, GameObject.Find("Blitzer").transform.position.x);
		Assert.True(Run.Find<PowerUp>("PowerUp1").IsActive());
		Assert.True(Quads("Explosions") > 0);

		// The turret turns to the ship and fires when it comes within range.
		Transform turret = GameObject.Find("Turret").transform;
		Run.Place("Player", 12.0f, 6.0f);
		Run.Lines(null, "6");
		Assert.Contains(Run.Find<Turret>("Turret")._Bullets, b => b.IsActive());
		Run.Lines(null, "40 Space");
		// A dot product below 0.95 means the turret now faces more than about 18 degrees away from
		// +z, because acos 0.95 is about 18.2 degrees.
		Assert.True(Vector3.Dot(turret.forward, Vector3.forward) < 0.95f);
		// The score rises from 500 to 800, so the turret kill is worth 300.
		Assert.Equal("800", Run.Find<TextMeshProUGUI>("ScoreText").text);

		// The seeker hunts the wanderer, the enemy near the ship that reports itself.
		Run.Place("Player", 7.0f, 33.0f);
		Run.Collect(7);
		Run.Lines(null, "1 E", "150");
		Assert.Equal(999999.0f, GameObject.Find("Wanderer").transform.position.x);
		// The score rises from 800 to 1000, so the Wanderer kill is worth 200.
		Assert.Equal("1000", Run.Find<TextMeshProUGUI>("ScoreText").text);

		Run.Place("Player", -10.0f, 58.0f);
		// With the player near the swarm, the pod opens into swarmers and the ZZoomer's model
		// hides behind its shatter pieces.
		Run.Lines(null, "60");
		Assert.False(Active("SwarmPod"));
		Assert.True(Active("Swarmer1"));
		Assert.False(Run.Find<Renderer>("ZZoomer1").enabled);
		Assert.True(Active("ZZoomerShatter1"));
	}

	[Fact]
	public void BreakablesSwapInTheirPiecesAtTheirPoseAndDebrisAgesOut()
	{
		Run.Scene("Level1", "english", "2");
		Run.Collect(6);
		Run.Lines(null, "1 E", "10 Space");
		// The beam was fired, and the block it hit has been parked.
		Assert.True(Active("AntimatterBeam"));
		Assert.Equal(999999.0f, GameObject.Find("Block").transform.position.x);
		// The pieces come on where the block stood, and the parked block is not killed again.
		Run.Lines(null, "10");
		Assert.Equal(new Vector3(8.0f, -7.3f, 20.0f), GameObject.Find("BlockShatter").transform.position);
		Vector3 piece = GameObject.Find("BlockShatterDebris1").transform.position;
		// The tuple compares the floats exactly, so the piece must sit 1 unit to the left of the
		// block on x and at the same z.
		Assert.Equal((7.0f, 20.0f), (piece.x, piece.z));
		Assert.True(Active("TurretShatterDebris1"));

		Run.Find<CanShatter>("Pillar").DoShatter();
		Assert.Equal(999999.0f, GameObject.Find("Pillar").transform.position.x);
		Assert.Equal(new Vector3(-8.0f, -7.3f, 25.0f), GameObject.Find("PillarShatter").transform.position);

		Run.Find<Part>("Part").Shatter();
		// Part is switched off when it shatters, unlike Pillar above, which is parked at x 999999.
		Assert.False(Active("Part"));
		Assert.Equal(new Vector3(10.0f, -7.3f, 40.0f), GameObject.Find("PartShatter").transform.position);

		// Debris ages while at least _MaxDebris pieces live, and a piece that died comes back at its full size.
		Run.Place("Player", 0.0f, -30.0f);
		// The player is moved far back so that nothing new is hit while 720 frames let the debris
		// age.
		Run.Lines(null, "720");
		// First throws if no debris piece has died, and that fails the test.
		Debris dead = Engine.Objects.Select(o => o.GetComponent<Debris>()).First(d => d != null && d._Dead);
		dead.Activate();
		Assert.Equal(Vector3.one, dead.transform.localScale);
	}

	[Fact]
	public void HackingFillsTheBarSpawnsMinesAndTurnsTheGeneratorOff()
	{
		Run.Scene("Level1", "english", "2");
		Run.Place("Player", 0.0f, 100.0f);
		Run.Lines(null, "60");
		Image bar = Run.Find<Image>("_HackingBar");
		// After 60 frames in the zone the bar is about half full.
		Assert.InRange(bar.fillAmount, 0.4f, 0.6f);
		// The alpha is a byte, so a value above 200 means the label is almost fully opaque.
		Assert.True(Run.Find<TextMeshProUGUI>("HACKING").faceColor.a > 200);
		Assert.Contains(Run.Find<SignalGenerator>("SignalGenerator1")._Mines, m => m.IsActive());
		Run.Lines(null, "10");
		Assert.Equal(1.0f, Run.Find<AudioSource>("ComputerSound").volume);

		// Leaving the zone keeps the progress.
		Run.Place("Player", 0.0f, 85.0f);
		Run.Lines(null, "30");
		// The bar's value after 30 frames outside the zone; it must then grow from here, not start
		// again at zero.
		float kept = bar.fillAmount;
		Run.Place("Player", 0.0f, 100.0f);
		Run.Lines(null, "10");
		Assert.True(bar.fillAmount > kept);

		Run.Lines(null, "60");
		Assert.True(Active("SignalGenerator1Shatter"));
		Run.Lines(null, "70");
		SignalGenerator generator = Run.Find<SignalGenerator>("SignalGenerator1");
		Assert.True(generator.IsOff());
		// A fade of 0 means the generator's shield is no longer shown.
		Assert.Equal(0.0f, generator._Shield.material.GetFloat("_Fade"));
		Run.Lines(null, "60");
		// Alpha 0 means the HACKING label has faded out fully.
		Assert.Equal(0, Run.Find<TextMeshProUGUI>("HACKING").faceColor.a);
	}

	[Fact]
	public void TurningEveryGeneratorOffCompletesTheLevel()
	{
		Run.Scene("Level1", "english", "2");
		Run.Place("Player", 0.0f, 100.0f);
		// 190 frames at z 100 switch off only the first generator, so the level is not over yet
		// and the banner still waits at x -40.
		Run.Lines(null, "190");
		Assert.False(Run.Find<Damage>("Damage").IsLevelOver());
		Assert.Equal(-40.0f, GameObject.Find("LEVELCOMPLETE").transform.position.x);
		Run.Place("Player", 0.0f, 130.0f);
		// The second generator sits near z 130; switching it off ends the level.
		Run.Lines(null, "190");
		Assert.True(Run.Find<Damage>("Damage").IsLevelOver());
		Assert.Equal("_LevelComplete", Run.Find<AudioSource>("PowerUpVoice").clip.name);
		Run.Lines(null, "70");
		// The banner has moved from x -40 to 0, so it now sits on screen.
		Assert.Equal(0.0f, GameObject.Find("LEVELCOMPLETE").transform.position.x);
		Assert.False(Active("LevelMesh"));
		Assert.True(Active("LevelShatter"));
		Assert.NotEqual(Vector3.zero, GameObject.Find("Level").transform.position);
		Assert.Contains("LEVEL1_COMPLETE", SteamUserStats.Achievements);
		Assert.Equal(new Vector3(5.0f, -7.3f, 140.0f), GameObject.Find("LifePod").transform.position);

		Run.Lines(null, "60");
		Assert.Equal("0%", Run.Find<TextMeshProUGUI>("_OCDAmount").text);
		// A score of 10 is also stored as the top high score under HISCORE0.
		Assert.Equal("10", Run.Find<TextMeshProUGUI>("ScoreText").text);
		Assert.Equal(10, PlayerPrefs.GetInt("HISCORE0"));
		Assert.Contains("scene: Title2", Run.Lines(null, "150"));

		// A level without a shatter mesh keeps its main mesh.
		Run.Scene("Level1", "english", "2");
		// Clearing the shatter mesh before the level ends checks the path where nothing replaces
		// LevelMesh.
		Run.Find<Damage>("Damage")._ShatterMesh = null;
		Run.Place("Player", 0.0f, 100.0f);
		Run.Lines(null, "190");
		Run.Place("Player", 0.0f, 130.0f);
		Run.Lines(null, "190", "70");
		Assert.True(Active("LevelMesh"));
	}

	[Fact]
	public void ParticlesWriteAQuadPerLiveParticleAndExpire()
	{
		Run.Scene("Level1", "english", "1");
		// The thrust emitter prewarms ten batches of two; the environment places twenty.
		Assert.True(Quads("Effects") >= 40);

		// A flipbook quad takes its frame's cell; a plain quad after it in the same frame the whole texture.
		int explosions = Quads("Explosions");
		Run.Find<Emitter>("ExplosionEmitter").OneShotOneParticleWithDelay(5.0f, -7.3f, 50.0f, 0.0f);
		Run.Find<Emitter>("SmallExplosionEmitter").OneShotOneParticleWithDelay(-5.0f, -7.3f, 50.0f, 0.0f);
		Run.Lines(null, "1");
		// Each one-shot adds exactly one quad in the frame after it is fired.
		Assert.Equal(explosions + 2, Quads("Explosions"));
		Mesh mesh = Run.Find<MeshFilter>("Explosions").mesh;
		// Finds the first quad whose corners 0 and 2, being opposite corners, have a midpoint
		// within 1 unit of the point. First throws when there is none, so a call with nothing to
		// match fails the test.
		int Near(Vector3 point) => Enumerable.Range(0, mesh.vertices.Length / 4).First(i => Vector3.Distance((mesh.vertices[i * 4] + mesh.vertices[i * 4 + 2]) / 2.0f, point) < 1.0f);
		int q = Near(new Vector3(5.0f, -7.3f, 50.0f));
		// A u span of 0.25 means the flipbook quad shows one cell a quarter of the texture wide;
		// the check is to 3 decimals.
		Assert.Equal(0.25f, mesh.uv[q * 4 + 2].x - mesh.uv[q * 4].x, 3);
		q = Near(new Vector3(-5.0f, -7.3f, 50.0f));
		Assert.Equal(1.0f, mesh.uv[q * 4 + 2].x - mesh.uv[q * 4].x, 3);
		Run.Lines(null, "120");
		// After 120 more frames every explosion quad has expired.
		Assert.Equal(0, Quads("Explosions"));

		// A random one-shot emitter fires around its parent.
		Emitter random = Run.Find<Emitter>("ExplosionEmitter");
		(random._RandomOneShot, random._RandomTimeRange, random._Parent) = (true, 10.0f, GameObject.Find("Player").transform);
		Run.Lines(null, "1");
		// There is no Assert here: Near throws if no quad lies within 1 unit of the player.
		Near(GameObject.Find("Player").transform.position);
		random._RandomOneShot = false;

		// The antimatter beam draws its line of particles.
		Run.Collect(6);
		int before = Quads("Effects");
		Run.Lines(null, "1 E", "3 Space");
		// Three frames of firing must add at least ten quads for the beam's line.
		Assert.True(Quads("Effects") >= before + 10);
	}

	[Fact]
	public void SteamStatsAreLoadedAddedToAndStoredAndAchievementsSet()
	{
		SteamUserStats.Stats["KILL_COUNT"] = 40;
		SteamUserStats.Stats["DEATH_COUNT"] = 7;
		// The stats loaded at scene start appear in the returned output.
		Assert.Contains("KILL_COUNT = 40 DEATH_COUNT = 7", Run.Scene("Level1", "english", "2"));
		string output = Run.Lines(null, "250 Space");
		// One kill raises the loaded 40 to 41 and stores it.
		Assert.Equal(41, SteamUserStats.Stats["KILL_COUNT"]);
		Assert.Contains("StoreStats - success", output);
		// Stats loaded again after the kill was stored count it once.
		GameObject server = GameObject.Find("Server");
		server.SetActive(false);
		// Switching the Server off and on loads the stats again after the store.
		server.SetActive(true);
		Run.Place("Player", 12.0f, 6.0f);
		Run.Lines(null, "46 Space");
		// The second kill gives 42, not 43, so the reloaded 41 was not added twice.
		Assert.Equal(42, SteamUserStats.Stats["KILL_COUNT"]);
		Run.Place("Player", -15.0f, 5.0f);
		Run.Lines(null, "40 D", "2");
		// Running into danger at this spot costs one death, raising 7 to 8.
		Assert.Equal(8, SteamUserStats.Stats["DEATH_COUNT"]);
		Run.Find<Achievements>("Server").TriggerAchievement("LEVEL1_100");
		Assert.Contains("Achievement 'LEVEL1_100' unlocked!", Run.Lines(null, "1"));
	}

	[Fact]
	public void ExportWritesTheMergedMirroredLevel()
	{
		string old = Directory.GetCurrentDirectory();
		// Works in a new temp folder so Level.obj is written there and the test can check that it
		// is absent before the export.
		Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
		try
		{
			Run.Scene("Level1", "english", "1");
			Assert.False(File.Exists("Level.obj"));
			// The final true argument to Host.Start is what makes this run write Level.obj.
			Run.Lines(() => Host.Start("Level1", "english", 1, true), "1");
			string[] obj = File.ReadAllLines("Level.obj");
			Assert.Equal(8, obj.Count(l => l.StartsWith("v ")));
			Assert.Contains("v -1 -10 11", obj);
			Assert.Contains("f 3/3/3 2/2/2 1/1/1", obj);
			// The pieces face up, and so do their normals.
			Assert.All(obj.Where(l => l.StartsWith("vn ")), l => Assert.Equal("1", l.Split(' ')[2]));
			Assert.Contains("usemtl LevelMaterial", obj);
			Assert.False(Active("Floor"));
		}
		finally
		{
			// Restores the working folder even when an assertion fails, so later tests are not
			// affected.
			Directory.SetCurrentDirectory(old);
		}
	}

	[Fact]
	public void SmallLevelPartsDoWhatTheirCodeSays()
	{
		Run.Scene("Level1", "english", "61");
		// After 61 frames the spinner has turned to about 90 degrees on y.
		Assert.InRange(GameObject.Find("Spinner").transform.localEulerAngles.y, 89.0f, 93.0f);
		Sequencer sequencer = Run.Find<Sequencer>("Sequencer");
		Assert.Equal((1, 2), (sequencer._CurrentWaveIndex, sequencer._NextWave));
		Vector3 ship = GameObject.Find("Player").transform.position;
		// The Director sits 37.3 units straight above the ship on y, with the same x and z.
		Assert.Equal(ship + new Vector3(0.0f, 37.3f, 0.0f), GameObject.Find("Director").transform.position);
		Assert.Equal(GameObject.Find("Director").transform.position, GameObject.Find("Skybox").transform.position);

		Assert.False(Active("Sleeper"));
		Run.Place("Player", 0.0f, 20.0f);
		Run.Lines(null, "2");
		// The Sleeper wakes once the player reaches z 20.
		Assert.True(Active("Sleeper"));
		Run.Place("Player", 0.0f, 35.0f);
		Run.Lines(null, "2");
		AIEmitter emitter = Run.Find<AIEmitter>("AIEmitter");
		Assert.Equal((5, 0.5f), (emitter._ChannelCount, emitter._ChannelInterval));

		Run.Find<PatternBonus>("PatternBonus").Play();
		Run.Lines(null, "30");
		Assert.True(Run.Find<AudioSource>("PatternBonus").isPlaying);
		// Precision 0 rounds both values to whole numbers, so any x from 19.5 to 20.5 passes while
		// the bonus is moving.
		Assert.Equal(20.0f, GameObject.Find("PatternBonus").transform.position.x, 0);
		Run.Lines(null, "200");
		Assert.False(sequencer._Active);
		// After 200 more frames the sequencer has stopped and the bonus rests at x 40.
		Assert.Equal(40.0f, GameObject.Find("PatternBonus").transform.position.x);
	}
}
