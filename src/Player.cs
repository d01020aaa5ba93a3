/*
 * Drives the player ship. It takes fire and activate input pushed in from outside, fires pooled
 * bullets, applies power-ups, detects fatal hits, and runs the death and game-over sequence while
 * keeping the HUD in step. Score, lives, the score multiplier and the pattern data are static, so
 * they persist between Player instances until NewGame or Start resets them. While the ship is
 * alive, Update calls HandleFiring and then HandlePowerUps. The trigger and collision handlers set
 * _Dead, after which Update counts _DeathTimeout down to the explosion and sets _AllOver. From
 * then on Update only runs the fade logic: a game-over fade when lives are below zero, or a level
 * fade-out otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using TMPro;

/// <summary>
/// Must sit on the ship object together with a Renderer, Rigidbody, JoyPad and AudioSource, because
/// Start fetches each of them with GetComponent.
/// </summary>
public class Player : MonoBehaviour
{
    private Transform                   _Transform;
    private Rigidbody                   _RB;
    /// <summary>
    /// Movement input component. Its Kill call on death stops player control, and power-ups change
    /// its speed through SetSpeedBoost.
    /// </summary>
    private JoyPad                      _JoyPad;
    /// <summary>
    /// Cached drone transforms. HandleFiring uses their positions as the spawn points for drone
    /// bullets.
    /// </summary>
    private Transform                   _Drone1Transform;
    private Transform                   _Drone2Transform;
    private Transform                   _Drone3Transform;
    private Transform                   _Drone4Transform;
    /// <summary>
    /// Seconds from a fatal hit to the explosion burst in Update. It is set in the inspector, and a
    /// blockade collision overwrites it with 0.3.
    /// </summary>
    public  float                       _DeathTimeout;
    /// <summary>
    /// Once set, nothing in this class clears it. It stops HandleFiring and further hit handling,
    /// and it switches Update to the death countdown.
    /// </summary>
    private bool                        _Dead = false;
    /// <summary>
    /// Set when the death countdown expires or by KillGame. After that, Update runs only the fade
    /// logic and returns early.
    /// </summary>
    private bool                        _AllOver = false;
    /// <summary>
    /// Delay after the explosion, when lives remain, before Damage.FadeOut(true) is called. Once it
    /// reaches zero, the call repeats on every later frame.
    /// </summary>
    public  float                       _AllOverTimeout;
    private Vector3                     _FarOut;
    /// <summary>
    /// Used for the multi-point burst when the death countdown expires.
    /// </summary>
    public  Emitter                     _ExplosionEmitter;
    /// <summary>
    /// Engine thrust particles, disabled on death.
    /// </summary>
    public  Emitter                     _ThrustEmitter;
    /// <summary>
    /// Emits smoke puffs at the falling ship during the death countdown.
    /// </summary>
    public  Emitter                     _CloudEmitter;
    /// <summary>
    /// Interval in seconds between smoke puffs while the dead ship falls.
    /// </summary>
    public  float                       _CloudEmitterTime;
    /// <summary>
    /// Counts down to the next puff. Adding the interval back, rather than resetting to it, keeps
    /// the average spacing even when a frame overshoots zero.
    /// </summary>
    private float                       _CurrentCloudEmitterTime;
    private Renderer                    _Renderer;
    private Damage                      _Damage;
    /// <summary>
    /// Tags compared against the other collider. Enemy and enemy-bullet tags kill through the
    /// trigger handler; the blockade tag kills through the physical collision handler.
    /// </summary>
    private string                      _EnemyTag = "ENEMY";
    private string                      _EnemyBulletTag = "ENEMY_BULLET";
    private string                      _LifePodTag = "LIFEPOD";
    private string                      _BlockadeTag = "BLOCKADE";
    /// <summary>
    /// Static, so it survives a new Player being created. Only NewGame sets it back to zero.
    /// </summary>
    private static  int                 _Score = 0;
    /// <summary>
    /// Remaining lives, shared statically. Each death takes one, and -1 means game over, which
    /// KillGame also sets directly. Update only draws icons for values 0 to 6.
    /// </summary>
    private static  int                 _Lives = 3;
    /// <summary>
    /// Seconds the game-over overlay stays fully visible before everything fades out.
    /// </summary>
    public  float                       _GameOverTime = 4.0f;
    /// <summary>
    /// Final fade factor, from 1 down to 0, applied to the info bar and the game-over texts once
    /// _GameOverTime has run out.
    /// </summary>
    private float                       _Fade = 1.0f;
    public  TextMeshProUGUI             _ScoreText;
    public  Image                       _Life1;
    public  Image                       _Life2;
    public  Image                       _Life3;
    public  Image                       _Life4;
    public  Image                       _Life5;
    public  Image                       _Life6;
    /// <summary>
    /// Info bar colour with a byte alpha. The original alpha is kept so fades can scale it: an
    /// alpha of 200 at fade 0.5 gives 100.
    /// </summary>
    private Color32                     _Colour;
    /// <summary>
    /// White with a float alpha, shared by the two game-over texts.
    /// </summary>
    private Color                       _Colour1;
    private byte                        _BarAlpha;
    private float                       _BarAlphaFloat;
    public  Image                       _InfoBar;
    public  TextMeshProUGUI             _GameOverText;
    public  TextMeshProUGUI             _GameOverMessage;
    /// <summary>
    /// Fade-in factor for the game-over overlay. It rises from 0 at one unit per second and is
    /// clamped at 1.
    /// </summary>
    private float                       _GameOverFade;
    private AudioSource                 _Audio;
    /// <summary>
    /// Supplies a clip for the death explosion sound, played through this object's AudioSource.
    /// </summary>
    private ExplosionPool               _ExplosionPool;
    public  AudioSource                 _PlayerDeath;
    // Firing
    private bool                        _Fire;
    /// <summary>
    /// Direction value passed to bullets. Reverse fire negates it, and it also shifts the reverse
    /// shot's spawn point along z.
    /// </summary>
    private float                       _FireDirection;
    /// <summary>
    /// Countdown to the next volley. It is zeroed when fire is released, so the next press fires on
    /// its first frame.
    /// </summary>
    private float                       _FireTime;
    public  float                       _FireRepeatTime;
    private Vector3                     _FirePosition;
    /// <summary>
    /// Shared pool for player, drone, reverse and vertical shots. Each shot takes the first
    /// inactive bullet and is skipped when all of them are active.
    /// </summary>
    public  Bullet[]                    _Bullets;
    public Bullet[]                     _AntimatterBullets;
    // Power Ups
    private bool                        _A;
    public Image                        _SpeedBoost;
    public Sprite                       _SpeedBoostL;
    public Sprite                       _SpeedBoostH;
    public Image                        _SpeedBoostCount;
    public Image                        _RapidFire;
    public Sprite                       _RapidFireL;
    public Sprite                       _RapidFireH;
    public Image                        _RapidFireOnImage;
    public Image                        _Drone;
    public Sprite                       _DroneL;
    public Sprite                       _DroneH;
    public Image                        _DroneCount;
    public Image                        _ReverseFire;
    public Sprite                       _ReverseFireL;
    public Sprite                       _ReverseFireH;
    public Image                        _ReverseFireOnImage;
    public Image                        _VerticalFire;
    public Sprite                       _VerticalFireL;
    public Sprite                       _VerticalFireH;
    public Image                        _VerticalFireOnImage;
    public Image                        _Antimatter;
    public Sprite                       _AntimatterL;
    public Sprite                       _AntimatterH;
    public Image                        _AntimatterOnImage;
    public Image                        _Seeker;
    public Sprite                       _SeekerL;
    public Sprite                       _SeekerH;
    public Image                        _Shield;
    public Sprite                       _ShieldL;
    public Sprite                       _ShieldH;
    public Image                        _ShieldOnImage;
    public Sprite                       _EmptySlot;
    public Sprite                       _EmptySlotH;
    /// <summary>
    /// Highlighted power-up: 0 none, 1 speed boost, 2 rapid fire, 3 drone, 4 reverse fire, 5
    /// vertical fire, 6 antimatter, 7 seeker, 8 shield. CollectPowerUp advances it, and a
    /// successful activation sets it back to 0.
    /// </summary>
    private int                         _CurrentPowerUpSlot = 0;
    /// <summary>
    /// Speed boost level, clamped at _MaxSpeedBoosts. Only levels 0 to 3 have a speed factor and
    /// gauge setting in HandlePowerUps.
    /// </summary>
    private int                         _CurrentSpeedBoosts = 0;
    public int                          _MaxSpeedBoosts;
    /// <summary>
    /// Number of active drones. Drones are enabled in order, so a count of N means drones 1 to N
    /// fire with each volley.
    /// </summary>
    private int                         _CurrentDroneCount = 0;
    public int                          _MaxDrones;
    private bool                        _RapidFireOn = false;
    private bool                        _ReverseFireOn = false;
    private bool                        _VerticalFireOn = false;
    private bool                        _AntimatterOn = false;
    private bool                        _SeekerOn = false;
    private bool                        _ShieldOn = false;
    private float                       _ShieldTime = 0.0f;
    public float                        _MaxShieldTime;
    public Seeker                       _TheSeeker;
    public Drone                        _Drone1;
    public Drone                        _Drone2;
    public Drone                        _Drone3;
    public Drone                        _Drone4;
    /// <summary>
    /// Full antimatter duration in seconds. It is also the denominator of the antimatter gauge
    /// fill.
    /// </summary>
    public float                        _AntimatterTime = 100.0f;
    /// <summary>
    /// Antimatter time left. It is reloaded from _AntimatterTime each time the power-up is
    /// activated.
    /// </summary>
    private float                       _CurrentAntimatterTime = 1.0f;
    /// <summary>
    /// Shield time left. It is reloaded from _MaxShieldTime on each activation.
    /// </summary>
    private float                       _CurrentShieldTime = 10.0f;
    public AudioSource                  _GunShot;
    public Renderer                     _Shield1Renderer;
    public Renderer                     _Shield2Renderer;
    /// <summary>
    /// Per-renderer shield materials. HandlePowerUps writes the _Fade value into them every frame.
    /// </summary>
    private Material                    _Shield1;
    private Material                    _Shield2;
    /// <summary>
    /// Shield material fade. It rises to 1 while the shield is on and falls to 0 afterwards, over
    /// about one second each way. The shield sound stops once it reaches 0.
    /// </summary>
    private float                       _ShieldFade;
    private PowerUpVoice                _PowerUpVoice;
    /// <summary>
    /// Antimatter beam effect. Its _LineEnd transform is the beam end point tested against y -7.
    /// </summary>
    public Emitter                      _AntimatterLine;
    /// <summary>
    /// How long the beam stays shown after the last antimatter shot. While it is above zero, enemy
    /// triggers are ignored in OnTriggerEnter.
    /// </summary>
    private float                       _AntimatterLineTime;
    public float                        _AntimatterTimeDelay;
    public GameObject                   _AntiMatterLineObject;
    public AudioSource                  _AntimatterBeamSound;
    public float                        _AntimatterBeamSoundPitchJitter;
    private float                       _AntimatterBeamSoundPitch;
    public AudioSource _ShieldSound;
    public GameObject _Shatter;
    private Transform _ShatterTransform;
    /// <summary>
    /// AI type of the most recent kill. Consecutive kills of the same type grow the multiplier in
    /// AddToScore.
    /// </summary>
    private static int                  _CurrentAIType = 0;
    /// <summary>
    /// Static multiplier applied to each kill's score. NewGame sets it to 1, and the score text
    /// shows it only when it is above 1.
    /// </summary>
    private static int                  _ScoreMultiplier = 0;
    private static int[]                _PrimeNumbers =
    {
            // The first twenty prime numbers
            2, 3, 5, 7, 11, 13, 17, 19, 23, 29, 31, 37, 41, 43, 47, 53, 59, 61, 67, 71
        };
    private static int                  _KillCount = 0;
    private static int                  _Type1Score = 0;
    private static int                  _Type2Score = 0;
    /// <summary>
    /// Three score patterns, rebuilt in Start from the inspector type strings.
    /// </summary>
    private static List<ScorePattern>   _ScorePatterns;
    /// <summary>
    /// Static copies of _Bonus1 to _Bonus3, taken in Start.
    /// </summary>
    private static int                  _TheBonus1;
    private static int                  _TheBonus2;
    private static int                  _TheBonus3;
    [Space(30)]
    public string _Bonus1Type1;
    public string _Bonus1Type2;
    public int _Bonus1;
    [Space(30)]
    public string                       _Bonus2Type1;
    public string                       _Bonus2Type2;
    public int _Bonus2;
    [Space(30)]
    public string _Bonus3Type1;
    public string _Bonus3Type2;
    public int _Bonus3;
    [Space(30)]
    private static PatternBonus         _PatternBonusImage;
    public  TextMeshProUGUI             _Debug;
    public  HiScores                    _HiScores;
    /// <summary>
    /// Replaced in Start by the Achievements component on the object named Server, whatever the
    /// inspector held.
    /// </summary>
    public Achievements _Achievements;
    /// <summary>
    /// End point of the antimatter line. Its y position below -7 decides whether the beam may fire
    /// and be drawn.
    /// </summary>
    private Transform                   _AntimatterTarget;
    /// <summary>
    /// Engine container object, hidden on death.
    /// </summary>
    private GameObject                  _PlayerEngine;
    //===========================================================================
    //  NewGame
    //===========================================================================
    public static void NewGame()
    {
        // Only the static run state is reset here. Instance fields take their initial values when
        // a new Player component is created.
        _Lives = 3;
        _Score = 0;
        _ScoreMultiplier = 1;
        _CurrentAIType = 0;
    }
    //===========================================================================
    //  ResetLevel
    //===========================================================================
    public static void ResetLevel()
    {
    }
    //===========================================================================
    //  Start
    //===========================================================================
	void Start ()
    {
        // Start needs scene objects named Damage, ExplosionPool, PowerUpVoice, PatternBonus,
        // Server and PlayerEngineContainer. GameObject.Find returns null for a missing name, and
        // the chained GetComponent would then throw.
        _Renderer = GetComponent<Renderer>();
        _Transform = GetComponent<Transform>();
        _RB = GetComponent<Rigidbody>();
        _JoyPad = GetComponent<JoyPad>();
        _Damage = GameObject.Find("Damage").GetComponent<Damage>();
        _FarOut = new Vector3(999999.0f, 999999.0f, 999999.0f);
        // Remembers the info bar's alpha, then hides the bar and both game-over texts until the
        // game-over fade brings them back.
        _Colour = _InfoBar.color;
        _BarAlpha = _Colour.a;
        _BarAlphaFloat = _BarAlpha;
        _Colour.a = 0;
        _Colour1 = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        _InfoBar.color = _Colour;
        _GameOverText.faceColor = _Colour1;
        _GameOverMessage.faceColor = _Colour1;
        _Audio = GetComponent<AudioSource>();
        _ExplosionPool = GameObject.Find("ExplosionPool").GetComponent<ExplosionPool>();
        // All power-up gauges start empty.
        _SpeedBoostCount.fillAmount = 0.0f;
        _RapidFireOnImage.fillAmount = 0.0f;
        _DroneCount.fillAmount = 0.0f;
        _ReverseFireOnImage.fillAmount = 0.0f;
        _VerticalFireOnImage.fillAmount = 0.0f;
        _AntimatterOnImage.fillAmount = 0.0f;
        // Drones start disabled. The drone power-up enables them one at a time.
        _Drone1.Disable();
        _Drone2.Disable();
        _Drone3.Disable();
        _Drone4.Disable();
        _Drone1Transform = _Drone1.GetComponent<Transform>();
        _Drone2Transform = _Drone2.GetComponent<Transform>();
        _Drone3Transform = _Drone3.GetComponent<Transform>();
        _Drone4Transform = _Drone4.GetComponent<Transform>();
        // Reading .material gives each shield renderer its own material instance in Unity, so the
        // _Fade values set later affect only these two.
        _Shield1 = _Shield1Renderer.material;
        _Shield2 = _Shield2Renderer.material;
        _PowerUpVoice = GameObject.Find("PowerUpVoice").GetComponent<PowerUpVoice>();
        // The beam starts off. HandleFiring turns it on for each antimatter shot.
        _AntimatterLine.Disable();
        _AntiMatterLineObject.SetActive(false);
        _AntimatterBeamSoundPitch = _AntimatterBeamSound.pitch;
        _AntimatterTarget = _AntimatterLine._LineEnd;
        // The shatter effect is optional. When present, it stays hidden until the death explosion
        // places it over the ship.
        if (_Shatter != null)
        {
            _ShatterTransform = _Shatter.GetComponent<Transform>();
            _Shatter.SetActive(false);
        }
        // The kill count and pattern scores reset each time a Player starts, unlike score and
        // lives, which only NewGame resets.
        _KillCount = 0;
        _ScorePatterns = new List<ScorePattern>();
        // Builds the three bonus patterns from the inspector strings. The six checks below only
        // log when two patterns share a type score; the patterns are added either way.
        ScorePattern TP1 = new ScorePattern(_Bonus1Type1, _Bonus1Type2, ScorePattern.eScorePatternBonus.SCORE_PATTERN_1);
        ScorePattern TP2 = new ScorePattern(_Bonus2Type1, _Bonus2Type2, ScorePattern.eScorePatternBonus.SCORE_PATTERN_2);
        ScorePattern TP3 = new ScorePattern(_Bonus3Type1, _Bonus3Type2, ScorePattern.eScorePatternBonus.SCORE_PATTERN_3);
        if (TP1._Type1Score == TP2._Type1Score)
        {
            Debug.Log("Pattern 1 type 1 collision with Pattern 2 type 1");
        }
        if (TP1._Type1Score == TP3._Type1Score)
        {
            Debug.Log("Pattern 1 type 1 collision with Pattern 3 type 1");
        }
        if (TP2._Type1Score == TP3._Type1Score)
        {
            Debug.Log("Pattern 2 type 1 collision with Pattern 3 type 1");
        }
        if (TP1._Type2Score == TP2._Type2Score)
        {
            Debug.Log("Pattern 1 type 2 collision with Pattern 2 type 2");
        }
        if (TP1._Type2Score == TP3._Type2Score)
        {
            Debug.Log("Pattern 1 type 2 collision with Pattern 3 type 2");
        }
        if (TP2._Type2Score == TP3._Type2Score)
        {
            Debug.Log("Pattern 2 type 2 collision with Pattern 3 type 2");
        }
        _ScorePatterns.Add(TP1);
        _ScorePatterns.Add(TP2);
        _ScorePatterns.Add(TP3);
        // Copies the inspector bonus values into the static fields.
        _TheBonus1 = _Bonus1;
        _TheBonus2 = _Bonus2;
        _TheBonus3 = _Bonus3;
        _Type1Score = 0;
        _Type2Score = 0;
        _PatternBonusImage = GameObject.Find("PatternBonus").GetComponent<PatternBonus>();
        _PrimeNumbers = new int[] { 2, 3, 5, 7, 11, 13, 17, 19, 23, 29, 31, 37, 41, 43, 47, 53, 59, 61, 67, 71 };
        _Achievements = GameObject.Find("Server").GetComponent<Achievements>();
        _PlayerEngine = GameObject.Find("PlayerEngineContainer");
    }
    //===========================================================================
    //  Update
    //===========================================================================
    void Update ()
    {
        
        // After the final explosion, only the fade logic runs. The method returns before the score
        // text is updated.
        if (_AllOver)
        {
            // Lives below zero means game over. The overlay fades in over one second, is held for
            // _GameOverTime, and then everything fades out over one second.
            if (_Lives < 0)
            {
                _GameOverFade += Time.deltaTime;
                if (_GameOverFade >= 1.0f)
                {
                    _GameOverFade = 1.0f;
                    _GameOverTime -= Time.deltaTime;
                    if (_GameOverTime <= 0.0f)
                    {
                        // Called on every frame of the final fade, not just once.
                        _Damage.FadeOut(false);
                        _Fade -= Time.deltaTime;
                        if (_Fade <= 0.0f)
                        {
                            _Fade = 0.0f;
                        }
                        // Example: with a bar alpha of 200 and _Fade at 0.25, the bar alpha
                        // becomes 50. The byte cast truncates any fraction.
                        _Colour.a = (byte)(_BarAlphaFloat * _Fade);
                        _Colour1.a = _Fade;
                        _InfoBar.color = _Colour;
                        _GameOverText.faceColor = _Colour1;
                        _GameOverMessage.faceColor = _Colour1;
                    }
                }
                // During fade-in and hold, the overlay alpha follows _GameOverFade. Once the hold
                // ends, the branch above takes over.
                if (_GameOverTime > 0.0f)
                {
                    _Colour.a = (byte)(_BarAlphaFloat * _GameOverFade);
                    _Colour1.a = _GameOverFade;
                    _InfoBar.color = _Colour;
                    _GameOverText.faceColor = _Colour1;
                    _GameOverMessage.faceColor = _Colour1;
                }
            }
            else
            {
                // Lives remain: wait _AllOverTimeout, then call Damage.FadeOut(true) on every
                // frame from then on.
                _AllOverTimeout -= Time.deltaTime;
                if (_AllOverTimeout <= 0.0f)
                {
                    _Damage.FadeOut(true);
                }
            }
            return;
        }
        else
        {
            // Firing and power-ups run before the death check, so power-up timers and gauges keep
            // updating during the death countdown. HandleFiring itself returns early when dead.
            HandleFiring();
            HandlePowerUps();
            // The beam is only drawn while its end point is below y -7. HandleFiring uses the same
            // limit before firing it.
            if (_AntimatterTarget.position.y > -7.0f)
            {
                _AntimatterLine.DisableDraw();
            }
            else
            {
                _AntimatterLine.EnableDraw();
            }
            if (_Dead)
            {
                // Death countdown. When it expires, the explosions, shatter effect and sound play
                // once, because _AllOver then sends every later frame to the fade logic.
                _DeathTimeout -= Time.deltaTime;
                if (_DeathTimeout <= 0.0f)
                {
                    _AllOver = true;
                    // One explosion 6 units above the ship fires at once. Sixteen more follow
                    // after 0.5 s, each offset 1 to 5 units on x, z or both, at the same height.
                    _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y + 6.0f, _Transform.position.z, 0.0f);
                    _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x - UnityEngine.Random.Range(1.0f, 5.0f), _Transform.position.y + 6.0f, _Transform.position.z, 0.5f);
                    _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x + UnityEngine.Random.Range(1.0f, 5.0f), _Transform.position.y + 6.0f, _Transform.position.z, 0.5f);
                    _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y + 6.0f, _Transform.position.z - UnityEngine.Random.Range(1.0f, 5.0f), 0.5f);
                    _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y + 6.0f, _Transform.position.z + UnityEngine.Random.Range(1.0f, 5.0f), 0.5f);
                    _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x - UnityEngine.Random.Range(1.0f, 5.0f), _Transform.position.y + 6.0f, _Transform.position.z - UnityEngine.Random.Range(1.0f, 5.0f), 0.5f);
                    _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x + UnityEngine.Random.Range(1.0f, 5.0f), _Transform.position.y + 6.0f, _Transform.position.z + UnityEngine.Random.Range(1.0f, 5.0f), 0.5f);
                    _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x - UnityEngine.Random.Range(1.0f, 5.0f), _Transform.position.y + 6.0f, _Transform.position.z - UnityEngine.Random.Range(1.0f, 5.0f), 0.5f);
                    _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x + UnityEngine.Random.Range(1.0f, 5.0f), _Transform.position.y + 6.0f, _Transform.position.z + UnityEngine.Random.Range(1.0f, 5.0f), 0.5f);
                    _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x - UnityEngine.Random.Range(1.0f, 5.0f), _Transform.position.y + 6.0f, _Transform.position.z, 0.5f);
                    _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x + UnityEngine.Random.Range(1.0f, 5.0f), _Transform.position.y + 6.0f, _Transform.position.z, 0.5f);
                    _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y + 6.0f, _Transform.position.z - UnityEngine.Random.Range(1.0f, 5.0f), 0.5f);
                    _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y + 6.0f, _Transform.position.z + UnityEngine.Random.Range(1.0f, 5.0f), 0.5f);
                    _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x - UnityEngine.Random.Range(1.0f, 5.0f), _Transform.position.y + 6.0f, _Transform.position.z - UnityEngine.Random.Range(1.0f, 5.0f), 0.5f);
                    _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x + UnityEngine.Random.Range(1.0f, 5.0f), _Transform.position.y + 6.0f, _Transform.position.z + UnityEngine.Random.Range(1.0f, 5.0f), 0.5f);
                    _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x - UnityEngine.Random.Range(1.0f, 5.0f), _Transform.position.y + 6.0f, _Transform.position.z - UnityEngine.Random.Range(1.0f, 5.0f), 0.5f);
                    _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x + UnityEngine.Random.Range(1.0f, 5.0f), _Transform.position.y + 6.0f, _Transform.position.z + UnityEngine.Random.Range(1.0f, 5.0f), 0.5f);
                    // Records one death in the achievement statistics.
                    _Achievements.DoStats(Achievements.STATS.DEATH_COUNT,1);
                    // The shatter copy takes the ship's position, scale and rotation, and the
                    // ship's own renderer is then hidden, so the ship appears to break apart.
                    if (_Shatter != null)
                    {
                        _ShatterTransform.position = _Transform.position;
                        _ShatterTransform.localScale = _Transform.localScale;
                        _ShatterTransform.localEulerAngles = _Transform.localEulerAngles;
                        _Shatter.SetActive(true);
                    }
                    _Audio.clip = _ExplosionPool.GetExplosion();
                    _Audio.Play();
                    _Renderer.enabled = false;
                }
                else
                {
                    // Until the countdown ends, a smoke puff is emitted at the falling ship every
                    // _CloudEmitterTime seconds.
                    _CurrentCloudEmitterTime -= Time.deltaTime;
                    if (_CurrentCloudEmitterTime <= 0.0f)
                    {
                        _CurrentCloudEmitterTime += _CloudEmitterTime;
                        _CloudEmitter.OneShotOneParticle(_Transform.position.x, _Transform.position.y, _Transform.position.z);
                    }
                }
            }
            else
            {
                // Alive: show one icon per remaining life. Values outside 0 to 6 match no case and
                // leave the icons as they were.
                switch (_Lives)
                {
                    case 0:
                        _Life1.enabled = false;
                        _Life2.enabled = false;
                        _Life3.enabled = false;
                        _Life4.enabled = false;
                        _Life5.enabled = false;
                        _Life6.enabled = false;
                        break;
                    case 1:
                        _Life1.enabled = true;
                        _Life2.enabled = false;
                        _Life3.enabled = false;
                        _Life4.enabled = false;
                        _Life5.enabled = false;
                        _Life6.enabled = false;
                        break;
                    case 2:
                        _Life1.enabled = true;
                        _Life2.enabled = true;
                        _Life3.enabled = false;
                        _Life4.enabled = false;
                        _Life5.enabled = false;
                        _Life6.enabled = false;
                        break;
                    case 3:
                        _Life1.enabled = true;
                        _Life2.enabled = true;
                        _Life3.enabled = true;
                        _Life4.enabled = false;
                        _Life5.enabled = false;
                        _Life6.enabled = false;
                        break;
                    case 4:
                        _Life1.enabled = true;
                        _Life2.enabled = true;
                        _Life3.enabled = true;
                        _Life4.enabled = true;
                        _Life5.enabled = false;
                        _Life6.enabled = false;
                        break;
                    case 5:
                        _Life1.enabled = true;
                        _Life2.enabled = true;
                        _Life3.enabled = true;
                        _Life4.enabled = true;
                        _Life5.enabled = true;
                        _Life6.enabled = false;
                        break;
                    case 6:
                        _Life1.enabled = true;
                        _Life2.enabled = true;
                        _Life3.enabled = true;
                        _Life4.enabled = true;
                        _Life5.enabled = true;
                        _Life6.enabled = true;
                        break;
                }
            }
        }
        // The multiplier is shown only above 1. For example, a score of 1200 with multiplier 3
        // reads "1200  3X".
        if (_ScoreMultiplier > 1)
        {
            _ScoreText.text = string.Empty + _Score.ToString() + "  " + _ScoreMultiplier + "X";
        }
        else
        {
            _ScoreText.text = string.Empty + _Score.ToString();
        }
    }
    //===========================================================================
    //  SetFiringParameters
    //===========================================================================
    public void SetFiringParameters(bool bFire, float fFireDirection, Vector3 vFirePosition)
    {
        // Stores the fire input for HandleFiring to use on the next Update. Nothing fires here.
        _Fire = bFire;
        _FireDirection = fFireDirection;
        _FirePosition = vFirePosition;
    }
    //===========================================================================
    //  HandleFiring
    //===========================================================================
    private void HandleFiring()
    {
        // No shots and no beam timeout once dead.
        if (_Dead)
        {
            return;
        }
        // The beam stays visible until _AntimatterTimeDelay has passed since the last antimatter
        // shot.
        _AntimatterLineTime -= Time.deltaTime;
        if (_AntimatterLineTime < 0.0f)
        {
            _AntimatterLine.Disable();
            _AntiMatterLineObject.SetActive(false);
        }
        if (_Fire)
        {
            // Auto-fire: while fire is held, a volley fires whenever the countdown reaches zero.
            // Rapid fire cuts the interval to 30%, so 0.2 s becomes 0.06 s.
            _FireTime -= Time.deltaTime;
            if (_FireTime <= 0.0f)
            {
                _FireTime = _FireRepeatTime;
                if (_RapidFireOn)
                {
                    _FireTime *= 0.3f;
                }
                // A normal shot takes the first free pooled bullet and plays the gun sound. If
                // none is free, the main shot is skipped this volley.
                if (_AntimatterOn == false)
                {
                    for (int i = 0; i < _Bullets.Length; i++)
                    {
                        if (_Bullets[i].IsActive() == false)
                        {
                            _Bullets[i].Fire(_FirePosition, _FireDirection, false);
                            _GunShot.Play();
                            break;
                        }
                    }
                }
                else
                {
                    // With antimatter on, the beam replaces the normal bullet and fires only while
                    // its end point is below y -7. Drone, reverse and vertical shots still use
                    // pooled bullets.
                    if (_AntimatterTarget.position.y < -7.0f)
                    {
                        _AntimatterLine.Enable();
                        _AntimatterLineTime = _AntimatterTimeDelay;
                        _AntiMatterLineObject.SetActive(true);
                        _AntimatterBeamSound.Play();
                    }
                }
                // ===========================================================================
                // Drones
                bool bDrone1 = false;
                bool bDrone2 = false;
                bool bDrone3 = false;
                bool bDrone4 = false;
                // The drone count maps to drones 1 to N. Counts above 4 match no case, so no drone
                // fires.
                switch (_CurrentDroneCount)
                {
                    case 1:
                        bDrone1 = true;
                        break;
                    case 2:
                        bDrone1 = true;
                        bDrone2 = true;
                        break;
                    case 3:
                        bDrone1 = true;
                        bDrone2 = true;
                        bDrone3 = true;
                        break;
                    case 4:
                        bDrone1 = true;
                        bDrone2 = true;
                        bDrone3 = true;
                        bDrone4 = true;
                        break;
                }
                // Each drone fires one bullet from its own position in the player's direction,
                // taking the next free bullet from the shared pool.
                if (bDrone1)
                {
                    for (int i = 0; i < _Bullets.Length; i++)
                    {
                        if (_Bullets[i].IsActive() == false)
                        {
                            _Bullets[i].Fire(_Drone1Transform.position, _FireDirection, false);
                            break;
                        }
                    }
                }
                if (bDrone2)
                {
                    for (int i = 0; i < _Bullets.Length; i++)
                    {
                        if (_Bullets[i].IsActive() == false)
                        {
                            _Bullets[i].Fire(_Drone2Transform.position, _FireDirection, false);
                            break;
                        }
                    }
                }
                if (bDrone3)
                {
                    for (int i = 0; i < _Bullets.Length; i++)
                    {
                        if (_Bullets[i].IsActive() == false)
                        {
                            _Bullets[i].Fire(_Drone3Transform.position, _FireDirection, false);
                            break;
                        }
                    }
                }
                if (bDrone4)
                {
                    for (int i = 0; i < _Bullets.Length; i++)
                    {
                        if (_Bullets[i].IsActive() == false)
                        {
                            _Bullets[i].Fire(_Drone4Transform.position, _FireDirection, false);
                            break;
                        }
                    }
                }
                // ===========================================================================
                // Reverse Fire
                if (_ReverseFireOn)
                {
                    // The reverse shot starts one unit along z in the fire direction and travels
                    // the opposite way.
                    Vector3 Temp;
                    Temp = _FirePosition;
                    Temp.z += 1.0f * _FireDirection;
                    for (int i = 0; i < _Bullets.Length; i++)
                    {
                        if (_Bullets[i].IsActive() == false)
                        {
                            _Bullets[i].Fire(Temp, -_FireDirection, false);
                            break;
                        }
                    }
                }
                // ===========================================================================
                // Vertical Fire
                if (_VerticalFireOn)
                {
                    // Vertical fire adds an upward and a downward bullet, with directions 1 and -1
                    // and the vertical flag set. Each takes the next free bullet.
                    for (int i = 0; i < _Bullets.Length; i++)
                    {
                        if (_Bullets[i].IsActive() == false)
                        {
                            _Bullets[i].Fire(_FirePosition, 1.0f, true);
                            break;
                        }
                    }
                    for (int i = 0; i < _Bullets.Length; i++)
                    {
                        if (_Bullets[i].IsActive() == false)
                        {
                            _Bullets[i].Fire(_FirePosition, -1.0f, true);
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            // Releasing fire resets the countdown, so the next press fires immediately.
            _FireTime = 0.0f;
        }
    }
    //===========================================================================
    //  OnTriggerEnter
    //===========================================================================
    private void OnTriggerEnter(Collider other)
    {
        // Hits are ignored after the level ends, once dead, and while the shield is on.
        if (_Damage.IsLevelOver())
        {
            return;
        }
        if (_Dead)
        {
            return;
        }
        if (_ShieldOn)
        {
            return;
        }
        // While the antimatter beam is showing, touching an enemy is harmless, but enemy bullets
        // still kill.
        if (other.tag == _EnemyTag && _AntimatterLineTime > 0.0f)
        {
            return;
        }
        // Touching an object named ExtraLife adds a life only while fewer than three remain, so
        // this path never raises lives above 3.
        if (other.name == "ExtraLife" && _Lives < 3)
        {
            _Lives += 1;
        }
        if (other.tag == _EnemyTag || other.tag == _EnemyBulletTag)
        {
            // Fatal hit: stop input and free the rigidbody so it tumbles under gravity, with a
            // spin taken from its current velocity. Thrust, drones and engine are turned off, and
            // the explosion follows in Update after _DeathTimeout.
            _JoyPad.Kill();
            _RB.constraints = RigidbodyConstraints.None;
            _RB.useGravity = true;
            _RB.drag = 0.0f;
            _RB.AddTorque(_RB.velocity * 10.0f);
            _Dead = true;
            _ThrustEmitter.Disable();
            _Drone1.Disable();
            _Drone2.Disable();
            _Drone3.Disable();
            _Drone4.Disable();
            _PlayerDeath.Play();
            _PowerUpVoice.Death();
            _PlayerEngine.SetActive(false);
            Debug.Log("Score = " + _Score);
            // The running score is posted on every fatal trigger hit, before the life is taken.
            PostHiScore();
            _AntimatterLine.Disable();
            _Lives -= 1;
        }
    }
    //===========================================================================
    //  isDead
    //===========================================================================
    public bool IsDead()
    {
        // Becomes true on the first fatal hit and stays true for this Player.
        return _Dead;
    }
    //===========================================================================
    //  OnCollisionEnter
    //===========================================================================
    private void OnCollisionEnter(Collision collision)
    {
        if (_Damage.IsLevelOver())
        {
            return;
        }
        if (_Dead)
        {
            return;
        }
        if (_ShieldOn)
        {
            return;
        }
        // Blockade impacts arrive as physical collisions rather than triggers. The same shutdown
        // runs, but _DeathTimeout is forced to 0.3 s, so the explosion follows almost at once.
        if (collision.gameObject.tag == _BlockadeTag)
        {
            _JoyPad.Kill();
            _RB.constraints = RigidbodyConstraints.None;
            _RB.useGravity = true;
            _RB.drag = 0.0f;
            _RB.AddTorque(_RB.velocity * 10.0f);
            _Dead = true;
            _ThrustEmitter.Disable();
            _Drone1.Disable();
            _Drone2.Disable();
            _Drone3.Disable();
            _Drone4.Disable();
            _PlayerEngine.SetActive(false);
            _PlayerDeath.Play();
            _PowerUpVoice.Death();
            _DeathTimeout = 0.3f;
            _Lives -= 1;
        }
    }
    //===========================================================================
    //  SetA
    //===========================================================================
    public void SetA(bool bA)
    {
        // Stores the activate input. HandlePowerUps reads it on the next Update.
        _A = bA;
    }
    //===========================================================================
    //  HandlePowerUps
    //===========================================================================
    private void HandlePowerUps()
    {
        // While activate is held, the highlighted slot is applied each frame. Successful
        // activations set the slot back to 0, so a held button does not apply the same power-up
        // again on the next frame.
        if (_A)
        {
            switch (_CurrentPowerUpSlot)
            {
                case 1: // Speed Boost
                    // Each boost raises the level by one up to _MaxSpeedBoosts. At the cap, the
                    // level is clamped and the slot stays highlighted. Level 1 sets a speed factor
                    // of 1.25 and gauge 0.33; level 3 sets 1.75 and a full gauge.
                    _CurrentSpeedBoosts += 1;
                    if (_CurrentSpeedBoosts > _MaxSpeedBoosts)
                    {
                        _CurrentSpeedBoosts = _MaxSpeedBoosts;
                    }
                    else
                    {
                        switch (_CurrentSpeedBoosts)
                        {
                            case 0:
                                _JoyPad.SetSpeedBoost(0.0f);
                                _SpeedBoostCount.fillAmount = 0.0f;
                                _CurrentPowerUpSlot = 0;
                                _PowerUpVoice.SpeedBoost();
                                break;
                            case 1:
                                _JoyPad.SetSpeedBoost(1.25f);
                                _SpeedBoostCount.fillAmount = 0.33f;
                                _CurrentPowerUpSlot = 0;
                                _PowerUpVoice.SpeedBoost();
                                break;
                            case 2:
                                _JoyPad.SetSpeedBoost(1.5f);
                                _SpeedBoostCount.fillAmount = 0.66f;
                                _CurrentPowerUpSlot = 0;
                                _PowerUpVoice.SpeedBoost();
                                break;
                            case 3:
                                _JoyPad.SetSpeedBoost(1.75f);
                                _SpeedBoostCount.fillAmount = 1.0f;
                                _CurrentPowerUpSlot = 0;
                                _PowerUpVoice.SpeedBoost();
                                break;
                        }
                    }
                    break;
                case 2: // Rapid Fire power up
                    // Rapid fire is a one-time switch. If it is already on, nothing happens and
                    // the slot stays highlighted.
                    if (_RapidFireOn == false)
                    {
                        _RapidFireOn = true;
                        _RapidFireOnImage.fillAmount = 1.0f;
                        _PowerUpVoice.RapidFire();
                        _CurrentPowerUpSlot = 0;
                    }
                    break;
                case 3:
                    // Each pick adds a drone, up to _MaxDrones. Reaching count N enables drone N
                    // and sets the gauge to N/4, so 3 drones fill 0.75. At the cap, the slot stays
                    // highlighted.
                    _CurrentDroneCount += 1;
                    if (_CurrentDroneCount > _MaxDrones)
                    {
                        _CurrentDroneCount = _MaxDrones;
                    }
                    else
                    {
                        switch (_CurrentDroneCount)
                        {
                            case 0:
                                _DroneCount.fillAmount = 0.0f;
                                _PowerUpVoice.Drone();
                                _CurrentPowerUpSlot = 0;
                                break;
                            case 1:
                                _DroneCount.fillAmount = 0.25f;
                                _Drone1.Enable();
                                _PowerUpVoice.Drone();
                                _CurrentPowerUpSlot = 0;
                                break;
                            case 2:
                                _DroneCount.fillAmount = 0.5f;
                                _Drone2.Enable();
                                _PowerUpVoice.Drone();
                                _CurrentPowerUpSlot = 0;
                                break;
                            case 3:
                                _DroneCount.fillAmount = 0.75f;
                                _Drone3.Enable();
                                _PowerUpVoice.Drone();
                                _CurrentPowerUpSlot = 0;
                                break;
                            case 4:
                                _DroneCount.fillAmount = 1.0f;
                                _Drone4.Enable();
                                _PowerUpVoice.Drone();
                                _CurrentPowerUpSlot = 0;
                                break;
                        }
                    }
                    break;
                case 4: // Reverse Fire power up
                    // Reverse fire is a one-time switch, like rapid fire.
                    if (_ReverseFireOn == false)
                    {
                        _ReverseFireOn = true;
                        _ReverseFireOnImage.fillAmount = 1.0f;
                        _PowerUpVoice.ReverseFire();
                        _CurrentPowerUpSlot = 0;
                    }
                    break;
                case 5: // Vertical Fire power up
                    // Vertical fire is a one-time switch, like rapid fire.
                    if (_VerticalFireOn == false)
                    {
                        _VerticalFireOnImage.fillAmount = 1.0f;
                        _VerticalFireOn = true;
                        _PowerUpVoice.VerticalFire();
                        _CurrentPowerUpSlot = 0;
                    }
                    break;
                case 6: // Antimatter power up
                    // Antimatter can be re-armed while active, which refills its timer to the full
                    // _AntimatterTime.
                    _AntimatterOn = true;
                    _CurrentAntimatterTime = _AntimatterTime;
                    _CurrentPowerUpSlot = 0;
                    _PowerUpVoice.Antimatter();
                    break;
                case 7: // Seeker power up
                    _PowerUpVoice.Seeker();
                    // The seeker spawns at the ship's current position and always clears the slot.
                    _TheSeeker.Spawn(_Transform.position);
                    _CurrentPowerUpSlot = 0;
                    break;
                case 8: // Shield
                    // Activation refills the timer to _MaxShieldTime even if the shield is already
                    // on. Both hit handlers ignore all hits while it lasts.
                    _ShieldOn = true;
                    _ShieldOnImage.enabled = true;
                    _CurrentShieldTime = _MaxShieldTime;
                    _CurrentPowerUpSlot = 0;
                    _PowerUpVoice.Shield();
                    _ShieldSound.Play();
                    break;
            }
        }
        // Each power-up icon shows its highlighted sprite only while its slot is selected, and its
        // normal sprite otherwise.
        if (_CurrentPowerUpSlot == 1)
        {
            if (_CurrentSpeedBoosts == _MaxSpeedBoosts)
            {
                _SpeedBoost.sprite = _SpeedBoostH;
            }
            else
            {
                _SpeedBoost.sprite = _SpeedBoostH;
            }
        }
        else
        {
            _SpeedBoost.sprite = _SpeedBoostL;
        }
        if (_CurrentPowerUpSlot == 2)
        {
            if (_RapidFireOn)
            {
                _RapidFire.sprite = _RapidFireH;
            }
            else
            {
                _RapidFire.sprite = _RapidFireH;
            }
        }
        else
        {
            _RapidFire.sprite = _RapidFireL;
        }
        if (_CurrentPowerUpSlot == 3)
        {
            if (_CurrentDroneCount == _MaxDrones)
            {
                _Drone.sprite = _DroneH;
            }
            else
            {
                _Drone.sprite = _DroneH;
            }
        }
        else
        {
            _Drone.sprite = _DroneL;
        }
        if (_CurrentPowerUpSlot == 4)
        {
            if (_ReverseFireOn)
            {
                _ReverseFire.sprite = _ReverseFireH;
            }
            else
            {
                _ReverseFire.sprite = _ReverseFireH;
            }
        }
        else
        {
            _ReverseFire.sprite = _ReverseFireL;
        }
        if (_CurrentPowerUpSlot == 5)
        {
            if (_VerticalFireOn)
            {
                _VerticalFire.sprite = _VerticalFireH;
            }
            else
            {
                _VerticalFire.sprite = _VerticalFireH;
            }
        }
        else
        {
            _VerticalFire.sprite = _VerticalFireL;
        }
        if (_CurrentPowerUpSlot == 6)
        {
            if (_AntimatterOn)
            {
                _Antimatter.sprite = _AntimatterH;
            }
            else
            {
                _Antimatter.sprite = _AntimatterH;
            }
        }
        else
        {
            _Antimatter.sprite = _AntimatterL;
        }
        if (_CurrentPowerUpSlot == 7)
        {
            if (_SeekerOn)
            {
                _Seeker.sprite = _SeekerH;
            }
            else
            {
                _Seeker.sprite = _SeekerH;
            }
        }
        else
        {
            _Seeker.sprite = _SeekerL;
        }
        if (_CurrentPowerUpSlot == 8)
        {
            if (_ShieldOn)
            {
                _Shield.sprite = _ShieldH;
            }
            else
            {
                _Shield.sprite = _ShieldH;
            }
        }
        else
        {
            _Shield.sprite = _ShieldL;
        }
        // The antimatter gauge shows the remaining fraction: 25 s left of 100 fills 0.25. When the
        // timer runs out, the power-up switches off and the gauge is hidden from the next frame.
        if (_AntimatterOn)
        {
            _CurrentAntimatterTime -= Time.deltaTime;
            if (_CurrentAntimatterTime <= 0.0f)
            {
                _AntimatterOn = false;
            }
            _AntimatterOnImage.enabled = true;
            float Percent = _CurrentAntimatterTime / _AntimatterTime;
            _AntimatterOnImage.fillAmount = Percent;
        }
        else
        {
            _AntimatterOnImage.enabled = false;
        }
        if (_ShieldOn)
        {
            // The shield fades in while it is on. When the timer runs out, _ShieldOn drops, and
            // the following frames fade it out and finally stop the shield sound.
            _ShieldFade += Time.deltaTime;
            if(_ShieldFade>=1.0f)
            {
                _ShieldFade = 1.0f;
            }
            _CurrentShieldTime -= Time.deltaTime;
            if (_CurrentShieldTime <= 0.0f)
            {
                _ShieldOn = false;
            }
            // Example: 3 s left of a 10 s shield fills the gauge to 0.3.
            float Percent = _CurrentShieldTime / _MaxShieldTime;
            _ShieldOnImage.fillAmount = Percent;
        }
        else
        {
            _ShieldFade -= Time.deltaTime;
            if (_ShieldFade <= 0.0f)
            {
                _ShieldFade = 0.0f;
                _ShieldSound.Stop();
            }
            _ShieldOnImage.enabled = false;
        }
        // Both shield materials receive the same _Fade value every frame, whether the ship is
        // alive or dead.
        _Shield1.SetFloat("_Fade", _ShieldFade);
        _Shield2.SetFloat("_Fade", _ShieldFade);
    }
    //===========================================================================
    //  CollectPowerUp
    //===========================================================================
    public void CollectPowerUp()
    {
        // Each pickup advances the highlight one slot, wrapping from 8 back to 1. Slot 0 goes to
        // 1, and slot 8 goes to 1.
        _CurrentPowerUpSlot += 1;
        if (_CurrentPowerUpSlot > 8)
        {
            _CurrentPowerUpSlot = 1;
        }
    }
    //===========================================================================
    //  KillGame
    //===========================================================================
    public void KillGame()
    {
        // Forces game over. Setting lives to -1 makes Update take the game-over fade branch on its
        // next frame.
        _AllOver = true;
        _Lives = -1;
    }
    //===========================================================================
    //  PostHiScore
    //===========================================================================
    public void PostHiScore()
    {
        // Sends the current score to the high score table and stores it under the SCORE key in
        // PlayerPrefs, replacing any earlier value.
        _HiScores.UpdateScore(_Score);
        PlayerPrefs.SetInt("SCORE", _Score);
    }
    //===========================================================================
    //  AddToScore
    //===========================================================================
    public void AddToScore(int iScore,int iAIType)
    {
        // Consecutive kills of the same AI type raise the multiplier by one, a different type
        // resets it to 1, and type 0 always scores at 1x. Example: after a type 1 kill, three type
        // 2 kills worth 100 score 100, 200 and 300.
        _KillCount += 1;
        if (_CurrentAIType == iAIType)
        {
            _ScoreMultiplier += 1;
        }
        else
        {
            _CurrentAIType = iAIType;
            _ScoreMultiplier = 1;
        }
        if (iAIType == 0)
        {
            _ScoreMultiplier = 1;
        }
        _Score += iScore * _ScoreMultiplier;
        _Achievements.DoStats(Achievements.STATS.KILL_COUNT, 1);
    }
    public int GetNumberOfLivesLeft()
    {
        // Can return -1 after KillGame or after the last life is lost.
        return _Lives;
    }
}
