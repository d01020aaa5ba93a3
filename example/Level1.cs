// The Level1 scene: the player with its HUD, guns, drones and pause menu, the named objects the
// scripts look up, one of each enemy and level part, and two signal generators as the shields.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static TitleJoypad;

public static partial class Scenes
{
	/// <summary>
	/// The height of the play plane. The ship's Y is frozen here, and most gameplay objects are
	/// placed on it.
	/// </summary>
	const float Plane = -7.3f;

	/// <summary>
	/// Order matters here. Common must make the Director before it is found, and Player must be
	/// built and filled before Damage copies its HUD images.
	/// </summary>
	static void Level1()
	{
		// Makes the text table and the Director camera, with _IsTitle false for a play level.
		Common(false);
		// The camera keeps its start offset from the ship. PlayerFollower.Start finds "Player" by
		// name, and that object is built below, before any frame runs.
		GameObject.Find("Director").AddComponent<PlayerFollower>();

		// Two particle pools, one of 1024 quads for explosions and one of 512 for effects; each
		// emitter below draws from one of them.
		Particles explosions = ParticlesObject("Explosions", 1024);
		Particles effects = ParticlesObject("Effects", 512);
		// This one explosion emitter is shared by the player, seeker, enemies, breakables,
		// generators and level.
		Emitter explosion = EmitterObject("ExplosionEmitter", explosions, new EmitterData { _TTL = 1.0f, _TTLJitter = 0.2f, _Speed = 2.0f, _VXJitter = 1.0f, _VZJitter = 1.0f, _Scale = 3.0f, _ScaleSpeed = 2.0f, _SpawnCount = 1, _SpawnTime = 0.1f, _OneShotTime = 0.3f, _AngleJitter = 360.0f, _FlipBook = true, _FlipBookXSize = 4, _FlipBookYSize = 4 });
		Emitter small = EmitterObject("SmallExplosionEmitter", explosions, new EmitterData { _TTL = 0.4f, _Scale = 1.0f, _ScaleSpeed = 1.0f, _SpawnCount = 1, _SpawnTime = 0.1f });
		Emitter cloud = EmitterObject("CloudEmitter", effects, new EmitterData { _TTL = 1.5f, _Scale = 2.0f, _ScaleSpeed = 1.0f, _VY = 1.0f, _Speed = 1.0f });

		// Objects that ride along with the ship follow it from their start offset.
		Transform lineStart = Follower("AntimatterLineStart", 0.0f, Plane - 0.5f, 4.0f).transform;
		// The start and end sit 4 and 40 units ahead of the ship at z 0, so the antimatter line
		// spans 36 units in front of it.
		Transform lineEnd = Follower("AntimatterLineEnd", 0.0f, Plane - 0.5f, 40.0f).transform;
		// An ANTIMATTER trigger sphere of radius 16 with a Rigidbody; gravity is turned off below
		// so it does not fall off the plane.
		GameObject beam = Body(Follower("AntimatterBeam", 0.0f, Plane, 20.0f), "ANTIMATTER", 16.0f, true, true);
		beam.GetComponent<Rigidbody>().useGravity = false;
		Follower("PlayerEngineContainer", 0.0f, Plane, -2.0f);

		// The only non-trigger body with a Rigidbody among the ship parts, so it collides solidly.
		GameObject ship = Body(Make("Player", 0.0f, Plane, 0.0f), "PLAYER", 1.0f, false, true);
		Rigidbody rb = ship.GetComponent<Rigidbody>();
		// Drag slows the ship when input stops, the Y freeze keeps it on Plane, and the rotation
		// freeze stops collisions from spinning it.
		rb.drag = 3.0f;
		rb.useGravity = false;
		rb.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
		JoyPad joypad = ship.AddComponent<JoyPad>();
		joypad._XSpeed = 30.0f;
		joypad._ZSpeed = 60.0f;
		joypad._MinSpeed = 2.0f;
		joypad._AngleSpeed = 720.0f;
		Player player = ship.AddComponent<Player>();
		// A TitleJoypad on the ship set to PAUSE_MENU runs the in-level pause menu.
		TitleJoypad pause = ship.AddComponent<TitleJoypad>();
		pause._CurrentScreen = eScreen.PAUSE_MENU;
		pause._JoystickDeadzone = 0.5f;
		pause._JoystickRepeatSpeed = 0.25f;
		// One id list builds the button images and their H and L sprites, so index i in each array
		// belongs to the same button.
		string[] buttons = { "MUSICVOLUME", "SFXVOLUME", "CONTINUE", "QUIT" };
		pause._Buttons = buttons.Select(id => Make<Image>("Pause" + id)).ToArray();
		pause._ButtonImageH = buttons.Select(id => new Sprite { name = id + "H" }).ToArray();
		pause._ButtonImageL = buttons.Select(id => new Sprite { name = id + "L" }).ToArray();
		pause._PauseText = Text("PAUSED");
		pause._ContinueText = Text("CONTINUE");
		pause._QuitText = Text("QUIT");
		pause._MusicVolumeText = Text("MUSICVOLUME");
		pause._SFXVolumeText = Text("SFXVOLUME");
		pause._PauseHelpText = Text("LEFTANDRIGHT");
		// Fill only sets fields that are still null, so the values assigned above are kept.
		Fill(joypad);
		Fill(pause);

		player._DeathTimeout = 2.0f;
		player._AllOverTimeout = 2.0f;
		player._ExplosionEmitter = explosion;
		player._CloudEmitter = cloud;
		player._CloudEmitterTime = 0.1f;
		player._ThrustEmitter = EmitterObject("ThrustEmitter", effects, new EmitterData { _Loop = true, _PreWarm = true, _LocalSpace = true, _SpawnTime = 0.05f, _SpawnCount = 2, _TTL = 0.5f, _VZ = -1.0f, _ZJitter = 0.2f, _Speed = 6.0f, _Scale = 1.0f }, ship.transform);
		player._FireRepeatTime = 0.2f;
		// A pool of 20 plain bullets tagged BULLET; a null trail makes BulletObject mark them as
		// not antimatter.
		player._Bullets = Enumerable.Range(1, 20).Select(i => BulletObject("Bullet" + i, "BULLET", small, null)).ToArray();
		// Two antimatter bullets, each with its own looping trail emitter; the non-null trail
		// marks them as antimatter.
		player._AntimatterBullets = Enumerable.Range(1, 2).Select(i => BulletObject("AntimatterBullet" + i, "ANTIMATTER", small, EmitterObject("AntimatterTrail" + i, effects, new EmitterData { _Loop = true, _SpawnTime = 0.05f, _SpawnCount = 1, _TTL = 0.3f, _Scale = 0.5f }))).ToArray();
		player._MaxSpeedBoosts = 3;
		player._MaxDrones = 4;
		player._MaxShieldTime = 10.0f;
		player._AntimatterTime = 20.0f;
		player._AntimatterTimeDelay = 0.5f;
		player._AntiMatterLineObject = beam;
		// The line emitter has no velocity of its own; _IsLine with the two follower ends below
		// places its particles along the beam's span.
		Emitter line = EmitterObject("AntimatterLine", effects, new EmitterData { _TTL = 0.2f, _Scale = 0.5f, _NoVelocity = true });
		line._IsLine = true;
		line._LineStart = lineStart;
		line._LineEnd = lineEnd;
		line._ParticlesPerSegment = 0.5f;
		line._LineSpawnTime = 0.1f;
		player._AntimatterLine = line;
		// Drones 1 and 2 sit 3 units behind and to either side of the ship, and drones 3 and 4 sit
		// 6 behind and 5 out.
		player._Drone1 = DroneObject("Drone1", -3.0f, -3.0f);
		player._Drone2 = DroneObject("Drone2", 3.0f, -3.0f);
		player._Drone3 = DroneObject("Drone3", -5.0f, -6.0f);
		player._Drone4 = DroneObject("Drone4", 5.0f, -6.0f);
		player._Shatter = ShatterObject("PlayerShatter", 3).gameObject;
		(player._Bonus1Type1, player._Bonus1Type2, player._Bonus1) = ("1", "2", 1000);
		(player._Bonus2Type1, player._Bonus2Type2, player._Bonus2) = ("3", "4", 2000);
		(player._Bonus3Type1, player._Bonus3Type2, player._Bonus3) = ("5", "6", 3000);
		// With no rows, HiScores shows nothing on screen, but it still keeps and saves its ten
		// scores.
		player._HiScores = Make<HiScores>("HiScores");
		player._HiScores._Rows = new TextMeshProUGUI[0];
		player._ScoreText = Make<TextMeshProUGUI>("ScoreText");
		player._GameOverText = Text("GAMEOVER");

		// A SEEKER trigger body placed far outside the level bounds set on Damage below (x -20 to
		// 20, z 0 to 160).
		Seeker seeker = Body(Make("Seeker", 9999999.0f, Plane, 9999999.0f), "SEEKER", 1.0f, true, true).AddComponent<Seeker>();
		seeker.GetComponent<Rigidbody>().useGravity = false;
		seeker.GetComponent<Rigidbody>().drag = 1.0f;
		seeker._MinTargetDistance = 30.0f;
		seeker._Speed = 40.0f;
		seeker._MaxVelocity = 30.0f;
		seeker._TimeReset = 10.0f;
		seeker._ActiveEffect = EmitterObject("SeekerEffect", effects, new EmitterData { _Loop = true, _LocalSpace = true, _SpawnTime = 0.1f, _SpawnCount = 1, _TTL = 0.5f, _Scale = 1.0f }, seeker.transform);
		seeker._ExplosionEmitter = explosion;
		seeker._Timer = Make<Image>("SeekerTimer");
		// The seeker is assigned before Fill, so Fill keeps it.
		player._TheSeeker = seeker;
		// Fill also creates the player's still-null HUD images, which Damage copies below.
		Fill(player);

		// The named objects the scripts look up.
		Make<Achievements>("Server");
		// Three clips that ExplosionPool hands out in turn: 1, 2, 3, then 1 again.
		ExplosionPool pool = Make<ExplosionPool>("ExplosionPool");
		pool._Explosions = Enumerable.Range(1, 3).Select(i => new AudioClip { name = "Explosion" + i }).ToArray();
		PowerUpSpawn spawn = Make<PowerUpSpawn>("PowerUpSpawn");
		// Four POWERUP trigger spheres of radius 1.5 with no Rigidbody, all made at the origin.
		spawn._PowerUps = Enumerable.Range(1, 4).Select(i => Body(Make("PowerUp" + i), "POWERUP", 1.5f, true, false).AddComponent<PowerUp>()).ToArray();
		// The object is found again by name; its AudioSource is added before PowerUpVoice, and
		// Fill gives PowerUpVoice's null fields objects of their own.
		Make("PowerUpVoice").AddComponent<AudioSource>();
		Fill(GameObject.Find("PowerUpVoice").AddComponent<PowerUpVoice>());
		Make("PatternBonus", 40.0f, 0.0f, 0.0f).AddComponent<AudioSource>();
		GameObject.Find("PatternBonus").AddComponent<PatternBonus>()._Speed = 40.0f;
		// _HackingText is set before Fill so Fill keeps it.
		UIFader fader = Make<UIFader>("UIFader");
		fader._HackingText = Text("HACKING");
		// Fill must run before Generator reads fader._HackingBar, so both generators share the
		// same bar.
		Fill(fader);
		fader._FadeSpeed = 2.0f;
		Make("ComputerSound").AddComponent<AudioSource>();
		GameObject.Find("ComputerSound").AddComponent<ComputerSound>();
		// A shared pool of 10 enemy bullets; the turret has its own three as well.
		Make<EnemyBullets>("EnemyBullets")._Bullets = Enumerable.Range(1, 10).Select(i => EnemyBulletObject("EnemyBullet" + i, explosion)).ToArray();

		Enemies(explosion);
		// The out parameter hands back the pillar so Damage can list it in _ShatterObjects.
		Breakables(explosion, out CanShatter pillar);
		SmallParts();

		Damage damage = Make("Damage").AddComponent<Damage>();
		damage.gameObject.AddComponent<AudioSource>();
		// This loop copies HUD images from the player. Each public Image field of Damage that has
		// a Player field of the same name and type gets the player's object, so both scripts drive
		// one image. It must run after Fill(player), or it copies nulls.
		foreach (var field in typeof(Damage).GetFields())
		{
			var same = typeof(Player).GetField(field.Name);
			if (same != null && same.FieldType == field.FieldType && field.FieldType == typeof(Image))
			{
				field.SetValue(damage, same.GetValue(player));
			}
		}
		(damage._RapidFireOn, damage._ReverseFireOn, damage._VerticalFireOn, damage._AntimatterOn, damage._ShieldsOn) = (player._RapidFireOnImage, player._ReverseFireOnImage, player._VerticalFireOnImage, player._AntimatterOnImage, player._ShieldOnImage);
		// The seeker timer and score bar are the same objects the seeker and player use.
		damage._SeekerTimer = seeker._Timer;
		damage._ScoreBar = player._InfoBar;
		damage._Text = new[] { player._ScoreText };
		// Placeholder level geometry. The ambient emitter below is parented to it instead of to
		// itself.
		damage._LevelGeometry = Make("Level").transform;
		damage._MainMesh = Make("LevelMesh");
		damage._ShatterMesh = Make("LevelShatter");
		damage._DamageScale = 1.0f;
		damage._DamageSpeed = 0.5f;
		damage._DamageEmitter = EmitterObject("DamageEmitter", effects, new EmitterData { _Loop = true, _SpawnTime = 0.2f, _SpawnCount = 1, _TTL = 1.0f, _Scale = 1.0f });
		(damage._LowerX, damage._HigherX, damage._LowerY, damage._HigherY, damage._LowerZ, damage._HigherZ) = (-20.0f, 20.0f, -8.0f, -6.0f, 0.0f, 160.0f);
		// The scene loaded after the level.
		damage._NextLevel = "Title2";
		// Twenty environmental particles, scattered up to 30 units across x and 80 along z.
		damage._Emitters = new[] { EmitterObject("Ambient", effects, new EmitterData { _IsEnvironmentalEffect = true, _NumEnvironmentalParticles = 20, _TTL = 3.0f, _TTLJitter = 1.0f, _XJitter = 30.0f, _ZJitter = 80.0f, _Scale = 0.5f, _Speed = 1.0f }) };
		damage._Emitters[0]._Parent = damage._LevelGeometry;
		damage._LevelExplosions = explosion;
		damage._OCDText1 = Text("OBSESSIVE");
		damage._OCDText2 = Text("TOTAL");
		damage._OCDAmountCountInTimeDelay = 0.01f;
		damage._FinalFadeOutTime = 1.0f;
		damage._OCDBonusPoints = 10;
		damage._ShatterObjects = new[] { pillar };
		damage._Decals = new[] { Make("Decal") };
		damage._LevelCompleteAchievement = "LEVEL1_COMPLETE";
		damage._LevelCompleteAchievement100 = "LEVEL1_100";
		// The banner starts at _StartX, x -40, so it begins off to the left of its end point at 0.
		LevelCompleted banner = Text("LEVELCOMPLETE").gameObject.AddComponent<LevelCompleted>();
		(banner._StartX, banner._EndX, banner._Speed) = (-40.0f, 0.0f, 1.0f);
		banner.transform.position = new Vector3(banner._StartX, 0.0f, 0.0f);
		damage._LevelCompleted = banner;
		// The two signal generators at z 100 and 130 serve as the level's shields.
		damage._Shields = new[] { Generator("SignalGenerator1", 100.0f, explosion, fader), Generator("SignalGenerator2", 130.0f, explosion, fader) };
		// Filled last, so all the fields set above are kept.
		Fill(damage);
	}

	/// <summary>
	/// Each enemy goes on Plane, and all of them share the one explosion emitter.
	/// </summary>
	static void Enemies(Emitter explosion)
	{
		Blitzer blitzer = Enemy<Blitzer>("Blitzer", 0.0f, 0.0f);
		(blitzer._MinDistanceFromPlayer, blitzer._SpawnDelay, blitzer._SpawnDistance, blitzer._Speed) = (20.0f, 2.0f, 10.0f, 8.0f);
		(blitzer._BulletFireRate, blitzer._HitPoints, blitzer._ScoreValue, blitzer._Type, blitzer._FlashTime) = (1.5f, 0.3f, 500, 1, 0.1f);
		(blitzer._ExplosionEmitter, blitzer._Shatter, blitzer._FlashMaterial) = (explosion, ShatterObject("BlitzerShatter", 3), new Material("Flash"));
		// The AudioSource that Body added when Enemy made this object.
		blitzer._Audio = blitzer.GetComponent<AudioSource>();
		blitzer.gameObject.AddComponent<SeekerHelper>();

		Turret turret = Enemy<Turret>("Turret", 12.0f, 30.0f);
		(turret._TurnSpeed, turret._HitPoints, turret._FlashTime, turret._TimeToFire, turret._FireDistance) = (3.0f, 0.2f, 0.1f, 3.0f, 25.0f);
		(turret._ScoreValue, turret._Type, turret._ExplosionEmitter, turret._Shatter) = (300, 2, explosion, ShatterObject("TurretShatter", 3));
		// The turret's own three bullets.
		turret._Bullets = Enumerable.Range(1, 3).Select(i => EnemyBulletObject("TurretBullet" + i, explosion)).ToArray();
		Fill(turret);

		// The wander range, x 5 to 15 and z 40 to 55, contains its start point at (10, 45).
		Wanderer wanderer = Enemy<Wanderer>("Wanderer", 10.0f, 45.0f);
		(wanderer._TurnSpeed, wanderer._MinReactionDistance, wanderer._Speed, wanderer._ScoreValue, wanderer._Type) = (2.0f, 2.0f, 5.0f, 200, 3);
		(wanderer._MinX, wanderer._MaxX, wanderer._MinZ, wanderer._MaxZ, wanderer._MinTime, wanderer._TimerJitter) = (5.0f, 15.0f, 40.0f, 55.0f, 2.0f, 1.0f);
		(wanderer._CanFireAtPlayer, wanderer._PercentageChanceOfFiring, wanderer._TimeBetweenFiringChecks) = (true, 30.0f, 3.0f);
		(wanderer._ExplosionEmitter, wanderer._Shatter) = (explosion, ShatterObject("WandererShatter", 3));
		wanderer.gameObject.AddComponent<SeekerHelper>();

		// Made directly rather than through Enemy, so the pod has no collider, tag or renderer.
		SwarmPod pod = Make("SwarmPod", -10.0f, Plane, 70.0f).AddComponent<SwarmPod>();
		(pod._ScaleRange, pod._ExplodeSpeed, pod._MinDistance, pod._Shatter) = (0.3f, 2.0f, 12.0f, ShatterObject("SwarmPodShatter", 3));
		pod._Swarmers = Enumerable.Range(1, 3).Select(i =>
		{
			// pushed is true, so each swarmer gets a Rigidbody without gravity; all three start at
			// the pod's position.
			Swarmer swarmer = Enemy<Swarmer>("Swarmer" + i, -10.0f, 70.0f, true);
			(swarmer._Speed, swarmer._SpeedJitter, swarmer._MaxVelocity, swarmer._TorqueDelay) = (30.0f, 5.0f, 6.0f, 1.0f);
			(swarmer._ExplosionEmitter, swarmer._ScoreValue, swarmer._Type) = (explosion, 100, 4);
			return swarmer;
		}).ToArray();

		ZoomerSetup zoomers = Make<ZoomerSetup>("ZoomerSetup");
		(zoomers._StartZ, zoomers._ZStep) = (60.0f, 10.0f);
		zoomers._Zoomers = Enumerable.Range(1, 2).Select(i =>
		{
			// i = 1 gives x -18 and i = 2 gives x -21, both at z 0.
			ZZoomer zoomer = Enemy<ZZoomer>("ZZoomer" + i, -15.0f - 3 * i, 0.0f);
			(zoomer._Speed, zoomer._ZExplodePoint, zoomer._ExplosionEmitter) = (10.0f, 120.0f, explosion);
			// Each zoomer gets its own Shatter, named by its index.
			zoomer._Shatter = ShatterObject("ZZoomerShatter" + i, 3).gameObject;
			return zoomer;
		}).ToArray();

		LifePod lifePod = Body(Make("LifePod", 5.0f, Plane, 140.0f), "LIFEPOD", 1.5f, true, true).AddComponent<LifePod>();
		lifePod.GetComponent<Rigidbody>().useGravity = false;
		(lifePod._Emitter, lifePod._SpawnEmitter, lifePod._ScoreValue, lifePod._Type) = (explosion, explosion, 1000, 5);
		// ExtraLife is an untagged trigger, while Blockade is a solid, non-trigger BLOCKADE sphere
		// of radius 2.
		Body(Make("ExtraLife", -8.0f, Plane, 10.0f), "Untagged", 1.0f, true, false);
		Body(Make("Blockade", -15.0f, Plane, 10.0f), "BLOCKADE", 2.0f, false, false);
	}

	static void Breakables(Emitter explosion, out CanShatter pillar)
	{
		Block block = Body(Make("Block", 8.0f, Plane, 20.0f), "COLLISION", 1.5f, true, false).AddComponent<Block>();
		(block._ExplosionEmitter, block._Shatter) = (explosion, ShatterObject("BlockShatter", 3));
		pillar = Body(Make("Pillar", -8.0f, Plane, 25.0f), "COLLISION", 1.5f, true, false).AddComponent<CanShatter>();
		(pillar._Explosion, pillar._Shatter) = (explosion, ShatterObject("PillarShatter", 3).gameObject);
		// Make<T> takes no position, so the part is found by name and moved to (10, Plane, 40).
		Make<Part>("Part")._Shatter = Make("PartShatter");
		GameObject.Find("Part").transform.position = new Vector3(10.0f, Plane, 40.0f);
	}

	static void SmallParts()
	{
		Spinner spinner = Make("Spinner", -12.0f, Plane, 50.0f).AddComponent<Spinner>();
		(spinner._SpinY, spinner._Speed, spinner._Direction, spinner._Active) = (true, 90.0f, 1.0f, true);
		// Three sequencer steps; only the first two components are set.
		Make<Sequencer>("Sequencer")._SequencerData = new[] { new Vector4(1.0f, 1.0f, 0.0f, 0.0f), new Vector4(2.0f, 2.0f, 0.0f, 0.0f), new Vector4(1.0f, 0.0f, 0.0f, 0.0f) };
		// AI1.Awake deactivates the sleeper until AI1.Trigger turns it back on. The TriggerZone
		// holds it in _AI1.
		AI1 sleeper = Make("Sleeper", -3.0f, Plane, 28.0f).AddComponent<AI1>();
		Body(Make("TriggerZone", 0.0f, Plane, 20.0f), "Untagged", 3.0f, true, false).AddComponent<Trigger>()._AI1 = new[] { sleeper };
		WaveModifier wave = Body(Make("WaveZone", 0.0f, Plane, 35.0f), "WAVEMOD", 3.0f, true, false).AddComponent<WaveModifier>();
		(wave._AIEmitter, wave._Count, wave._Time) = (Make<AIEmitter>("AIEmitter"), 5, 0.5f);
		// The skybox follows the Director made by Common.
		Make<MainCameraFollower>("Skybox")._MainCamera = GameObject.Find("Director").transform;

		LevelDesign design = Make("LevelDesign").AddComponent<LevelDesign>();
		design.gameObject.AddComponent<MeshFilter>();
		design.gameObject.AddComponent<Renderer>().sharedMaterial = new Material("LevelMaterial");
		// Comes from the --export-obj flag through Host.ExportObj.
		design._ExportOBJ = Host.ExportObj;
		// Two level pieces, a floor at z 0 and a wall at z 10.
		design._DummyLevel = new[] { Piece("Floor", 0.0f, 0.0f), Piece("Wall", 0.0f, 10.0f) };
	}

	/// <summary>A level piece: one square of two triangles at x, z.</summary>
	static MeshFilter Piece(string name, float x, float z)
	{
		// Placed 10 units below the origin.
		MeshFilter filter = Make(name, x, -10.0f, z).AddComponent<MeshFilter>();
		// A unit square with corners (0,0,0), (0,0,1), (1,0,1) and (1,0,0), split by the 0 to 2
		// diagonal into triangles 0-1-2 and 2-3-0.
		filter.mesh.vertices = new[] { new Vector3(0, 0, 0), new Vector3(0, 0, 1), new Vector3(1, 0, 1), new Vector3(1, 0, 0) };
		filter.mesh.uv = new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
		filter.mesh.triangles = new[] { 0, 1, 2, 2, 3, 0 };
		// Normals are computed only after the vertices and triangles are set.
		filter.mesh.RecalculateNormals();
		return filter;
	}

	static SignalGenerator Generator(string name, float z, Emitter explosion, UIFader fader)
	{
		// An untagged trigger sphere of radius 6 at x 0 and the given z.
		SignalGenerator generator = Body(Make(name, 0.0f, Plane, z), "Untagged", 6.0f, true, false).AddComponent<SignalGenerator>();
		(generator._HackingBar, generator._HackingSpeed, generator._MineSpawnDelay) = (fader._HackingBar, 0.5f, 0.5f);
		(generator._MineSpawnDistance, generator._MineSpawnMinX, generator._MineSpawnMaxX) = (15.0f, -10.0f, 10.0f);
		// Three pushed mines per generator, named from the generator, for example
		// "SignalGenerator1Mine2".
		generator._Mines = Enumerable.Range(1, 3).Select(i =>
		{
			Mine mine = Enemy<Mine>(name + "Mine" + i, 0.0f, 0.0f, true);
			(mine._Speed, mine._MaxVelocity, mine._TorqueDelay, mine._ScoreValue, mine._Type) = (20.0f, 3.0f, 1.0f, 50, 6);
			mine._ExplosionEmitter = explosion;
			Fill(mine);
			return mine;
		}).ToArray();
		// A shatterable core at the generator's own position.
		CanShatter shatter = Make(name + "Core", 0.0f, Plane, z).AddComponent<CanShatter>();
		shatter.gameObject.AddComponent<AudioSource>();
		(shatter._Explosion, shatter._Shatter) = (explosion, ShatterObject(name + "Shatter", 3).gameObject);
		generator._Shatter = shatter;
		return Fill(generator);
	}

	/// <summary>An enemy: tagged ENEMY with a trigger collider, sound and a renderer; a Rigidbody when it is pushed by forces.</summary>
	static T Enemy<T>(string name, float x, float z, bool pushed = false) where T : MonoBehaviour, new()
	{
		// Every enemy is a trigger of radius 1 tagged ENEMY.
		GameObject go = Body(Make(name, x, Plane, z), "ENEMY", 1.0f, true, pushed);
		// The Rigidbody exists only when pushed; gravity is turned off so it stays on the plane.
		if (pushed)
		{
			go.GetComponent<Rigidbody>().useGravity = false;
		}
		return go.AddComponent<T>();
	}

	/// <summary>Gives the object a tag, a sphere collider, sound, a renderer and, if asked, a Rigidbody.</summary>
	static GameObject Body(GameObject go, string tag, float radius, bool trigger, bool rigidbody)
	{
		go.tag = tag;
		SphereCollider collider = go.AddComponent<SphereCollider>();
		(collider.radius, collider.isTrigger) = (radius, trigger);
		if (rigidbody)
		{
			go.AddComponent<Rigidbody>();
		}
		// Every body gets an AudioSource and a renderer whose material is named after the object,
		// such as "PlayerMaterial".
		go.AddComponent<AudioSource>();
		go.AddComponent<Renderer>().sharedMaterial = new Material(go.name + "Material");
		return go;
	}

	static GameObject Follower(string name, float x, float y, float z)
	{
		GameObject go = Make(name, x, y, z);
		go.AddComponent<PlayerFollower>();
		return go;
	}

	static Bullet BulletObject(string name, string tag, Emitter small, Emitter trail)
	{
		// Made at the origin as a trigger of radius 0.5 with a Rigidbody.
		Bullet bullet = Body(Make(name), tag, 0.5f, true, true).AddComponent<Bullet>();
		bullet.GetComponent<Rigidbody>().useGravity = false;
		(bullet._Speed, bullet._MaxVelocity, bullet._TTL, bullet._SmallExplosionEmitter) = (60.0f, 60.0f, 1.5f, small);
		(bullet._IsAntimatter, bullet._Antimatter) = (trail != null, trail);
		return bullet;
	}

	static EnemyBullet EnemyBulletObject(string name, Emitter explosion)
	{
		EnemyBullet bullet = Body(Make(name), "ENEMY_BULLET", 0.5f, true, true).AddComponent<EnemyBullet>();
		bullet.GetComponent<Rigidbody>().useGravity = false;
		(bullet._Speed, bullet._MaxVelocity, bullet._TTL, bullet._SpinSpeed, bullet._PitchRange) = (20.0f, 10.0f, 4.0f, 90.0f, 0.1f);
		(bullet._ExplosionEmitter, bullet._SpawnSFX) = (explosion, new AudioClip { name = "EnemyShot" });
		return bullet;
	}

	static Drone DroneObject(string name, float x, float z)
	{
		// No collider, only a renderer.
		Drone drone = Make(name, x, Plane, z).AddComponent<Drone>();
		drone.gameObject.AddComponent<Renderer>();
		drone._TrailSize = 10;
		return drone;
	}

	/// <summary>A Shatter with its debris pieces as children a little apart, so they come on where the owner poses it.</summary>
	static Shatter ShatterObject(string name, int pieces)
	{
		Shatter shatter = Make<Shatter>(name);
		shatter._DebrisRadius = 0.5f;
		shatter._Debris = Enumerable.Range(1, pieces).Select(i =>
		{
			GameObject go = Make(name + "Debris" + i);
			go.transform.parent = shatter.transform;
			// Spreads pieces one unit apart, centred on the Shatter; with 3 pieces, i = 1, 2, 3
			// gives x -1, 0 and 1.
			go.transform.localPosition = new Vector3(i - 0.5f * (pieces + 1), 0.0f, 0.0f);
			go.AddComponent<SphereCollider>();
			go.AddComponent<Rigidbody>();
			return go.AddComponent<Debris>();
		}).ToArray();
		return shatter;
	}

	static Particles ParticlesObject(string name, int quads)
	{
		GameObject go = Make(name);
		go.AddComponent<MeshFilter>();
		Particles particles = go.AddComponent<Particles>();
		(particles._QuadCount, particles._HeightScale) = (quads, 1.0f);
		return particles;
	}

	static Emitter EmitterObject(string name, Particles particles, EmitterData data, Transform parent = null)
	{
		// With no parent given, the emitter uses its own transform.
		Emitter emitter = Make<Emitter>(name);
		(emitter._Particles, emitter._EmitterData, emitter._Parent) = (particles, data, parent ?? emitter.transform);
		// The data is named after its emitter, for example "CloudEmitterData".
		data.name = name + "Data";
		return emitter;
	}
}
