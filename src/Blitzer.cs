/*
 * Drives one enemy that waits out a spawn delay parked far away, then appears a set distance
 * beyond the director's z limit and travels toward lower z at a fixed speed while dropping shots
 * through the shared enemy bullet pool at a fixed rate. Bullet and antimatter hits wear down its
 * hit points and flash its material. A kill, by running out of hit points, antimatter, a seeker or
 * the player, plays explosions, reports to the shared damage tracker, may award score and a
 * power-up, shatters it and parks it far out. Start must run first, since Update and
 * OnTriggerEnter use the objects it finds by name.
 */
using UnityEngine;

public class Blitzer : MonoBehaviour {

    private Director _Director;
    private Player _Player;

    private Transform _Transform;
    private Vector3 _Position;

    private Transform _PlayerTransform;

    /// <summary>
    /// Gap along z only, refreshed each active frame, since x and y are zeroed before measuring.
    /// </summary>
    private float _DistanceFromPlayer;
    public float _MinDistanceFromPlayer;

    public float _SpawnDelay;
    private bool _Spawned;
    public float _SpawnDistance;

    public float _Speed;
    private Vector3 _Temp;
    private Vector3 _Temp1;

    private EnemyBullets _EnemyBullets;
    public float _BulletFireRate;
    /// <summary>
    /// Countdown in seconds to the next shot, reset to _BulletFireRate whenever it reaches zero.
    /// </summary>
    private float _BulletTime;

    private bool _Firing;

    public float _HitPoints;
    public int _ScoreValue;

    private string _BulletTag = "BULLET";
    private string _PlayerTag = "PLAYER";
    private string _SeekerTag = "SEEKER";
    private string _AntimatterTag = "ANTIMATTER";

    public float _FlashTime;
    /// <summary>
    /// Seconds left to show _FlashMaterial, set to _FlashTime on each hit and counted down in
    /// Update.
    /// </summary>
    private float _CurrentFlashTime;

    private Renderer _Renderer;
    private Material _BaseMaterial;
    public Material _FlashMaterial;

    private PowerUpSpawn _PowerUpSpawn;
    public int _Type;
    private Damage _Damage;

    /// <summary>
    /// True from spawn until death; OnTriggerEnter ignores contacts while it is false, so nothing
    /// counts before spawning or after a kill.
    /// </summary>
    private bool _Active;

    /// <summary>
    /// Once set, Update returns early, so the parked position written on death is never
    /// overwritten.
    /// </summary>
    private bool _Dead;

    public Emitter _ExplosionEmitter;

    private Vector3 _FarOut;

    public Shatter _Shatter;

    private SeekerHelper _SeekerHelper;

    public Emitter _Emitter;

    public AudioSource _Audio;
    private ExplosionPool _ExplosionPool;

    // Use this for initialization
    void Start () {

        _Director = GameObject.Find("Director").GetComponent<Director>();

        _Transform = GetComponent<Transform>();

        // Starts parked 100000 units beyond its scene z at a fixed height of 3.19; the z is
        // replaced on spawn and the y is kept from then on.
        _Position = new Vector3(_Transform.position.x, 3.19f, _Transform.position.z + 100000); // Far Out
        _Transform.position = _Position;

        _PlayerTransform = GameObject.Find("Player").GetComponent<Transform>();
        _Player = GameObject.Find("Player").GetComponent<Player>();
        _EnemyBullets = GameObject.Find("EnemyBullets").GetComponent<EnemyBullets>();
        _PowerUpSpawn = GameObject.Find("PowerUpSpawn").GetComponent<PowerUpSpawn>();

        _Renderer = GetComponent<Renderer>();
        _BaseMaterial = GetComponent<Renderer>().material;

        _FarOut = new Vector3(999999, 999999, 999999);

        _Damage = GameObject.Find("Damage").GetComponent<Damage>();
        // Registers this enemy with the damage tracker; the matching AddToAIKilled call comes on
        // death.
        _Damage.AddToAICount();

        _SeekerHelper = GetComponent<SeekerHelper>();

        // Uses Unity's implicit bool check, so an unassigned emitter is skipped; the emitter stays
        // off until spawn.
        if (_Emitter)
        {
            _Emitter.Disable();
        }

        _Audio = GetComponent<AudioSource>();
        _ExplosionPool = GameObject.Find("ExplosionPool").GetComponent<ExplosionPool>();
    }
	
	// Update is called once per frame
	void Update () {

        // Check for spawn delay
        _SpawnDelay -= Time.deltaTime;
        // The delay keeps shrinking every frame, so once it reaches zero or below, everything
        // after this check runs on every later frame.
        if (_SpawnDelay > 0)
        {
            return;
        }

        // Spawn logic
        if (!_Spawned)
        {
            // Spawn is relative to the director's current z limit; a limit of 200 with a
            // _SpawnDistance of 50 places the enemy at z 250.
            _Position.z = _Director.GetZLimit() + _SpawnDistance;
            _Spawned = true;
            _Active = true;

            if (_Emitter)
            {
                _Emitter.Enable();
            }
        }

        if (!_Active || _Dead)
        {
            return;
        }

        // Update
        _Position.z -= _Speed * Time.deltaTime;

        // Both positions are copied and their x and y zeroed, so the distance is the z gap alone;
        // an enemy at z 130 and a player at z 100 give 30 whatever their sideways offset.
        _Temp = _Position;
        _Temp1 = _PlayerTransform.position;

        _Temp.x = 0;
        _Temp.y = 0;
        _Temp1.x = 0;
        _Temp1.y = 0;

        _DistanceFromPlayer = Vector3.Distance(_Temp, _Temp1);

        if (_DistanceFromPlayer <= _MinDistanceFromPlayer)
        {
            _Firing = true;
        }

        // The countdown starts at zero, so the first shot leaves on the first active frame.
        _BulletTime -= Time.deltaTime;
        if (_BulletTime <= 0)
        {
            _BulletTime = _BulletFireRate;
            // The shot starts from the position written at the end of the previous frame, at a
            // fixed height of -7.3.
            _Temp = _Transform.position;
            _Temp.y = -7.3f;
            _EnemyBullets.FireBullet(_Temp);
        }

        // The material is chosen each frame from the flash countdown, which OnTriggerEnter
        // restarts on every bullet or antimatter hit.
        _CurrentFlashTime -= Time.deltaTime;
        if (_CurrentFlashTime > 0)
        {
            _Renderer.material = _FlashMaterial;
        }
        else
        {
            _Renderer.material = _BaseMaterial;
        }

        _Transform.position = _Position;

        // Keeps the shatter object aligned with the enemy, so DoShatter breaks it apart where the
        // enemy stood.
        if (_Shatter != null)
        {
            _Shatter._Transform.position = _Transform.position;
            _Shatter._Transform.localEulerAngles = _Transform.localEulerAngles;
            _Shatter._Transform.localScale = _Transform.localScale;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        bool bKill = false;
        bool bPlayer = false;

        if (!_Active)
        {
            return;
        }

        bool bHit = false;
        bool bAntimatter = false;
        // Antimatter kills outright, and the same tag also passes the bullet check below, so it
        // counts as a hit for scoring.
        if (other.tag == _AntimatterTag)
        {
            bAntimatter = true;
            bKill = true;
        }

        // A seeker contact kills and sets bPlayer, so the kill still scores.
        if (other.tag == _SeekerTag)
        {
            bKill = true;
            bPlayer = true;
        }
        if (other.tag == _BulletTag || other.tag == _AntimatterTag)
        {
            // Each bullet or antimatter hit removes 0.1 hit points.
            _HitPoints -= 0.1f;
            _CurrentFlashTime = _FlashTime;
            bHit = true;

            if (_HitPoints <= 0)
            {
                bKill = true;
            }
            else
            {
                // A surviving hit gets a smaller burst of seven particles, one at the centre at
                // once and six offset by 1 to 5 units along x or z after 0.5 seconds, plus a
                // quieter explosion sound.
                _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y, _Transform.position.z, 0);
                _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x - Random.Range(1f, 5f), _Transform.position.y, _Transform.position.z, 0.5f);
                _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x + Random.Range(1f, 5f), _Transform.position.y, _Transform.position.z, 0.5f);
                _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y, _Transform.position.z - Random.Range(1f, 5f), 0.5f);
                _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y, _Transform.position.z + Random.Range(1f, 5f), 0.5f);
                _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x - Random.Range(1f, 5f), _Transform.position.y, _Transform.position.z, 0.5f);
                _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x + Random.Range(1f, 5f), _Transform.position.y, _Transform.position.z, 0.5f);

                _Audio.clip = _ExplosionPool.GetExplosion();
                _Audio.Play();
                _Audio.volume = 0.3f;
            }
        }

        // Touching the player kills without setting bHit or bPlayer, so that kill gives no score
        // or power-up.
        if (other.tag == _PlayerTag)
        {
            bKill = true;
        }

        if (bKill)
        {
            // Both flags drop at once, so later triggers and all later Updates are ignored.
            _Dead = true;
            _Active = false;

            // The full burst is thirteen particles, one at the centre with no delay and twelve
            // offset by 1 to 5 units along x or z after 0.5 seconds.
            _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y, _Transform.position.z, 0);
            _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x - Random.Range(1f, 5f), _Transform.position.y, _Transform.position.z, 0.5f);
            _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x + Random.Range(1f, 5f), _Transform.position.y, _Transform.position.z, 0.5f);
            _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y, _Transform.position.z - Random.Range(1f, 5f), 0.5f);
            _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y, _Transform.position.z + Random.Range(1f, 5f), 0.5f);
            _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x - Random.Range(1f, 5f), _Transform.position.y, _Transform.position.z, 0.5f);
            _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x + Random.Range(1f, 5f), _Transform.position.y, _Transform.position.z, 0.5f);
            _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y, _Transform.position.z - Random.Range(1f, 5f), 0.5f);
            _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y, _Transform.position.z + Random.Range(1f, 5f), 0.5f);
            _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x - Random.Range(1f, 5f), _Transform.position.y, _Transform.position.z, 0.5f);
            _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x + Random.Range(1f, 5f), _Transform.position.y, _Transform.position.z, 0.5f);
            _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y, _Transform.position.z - Random.Range(1f, 5f), 0.5f);
            _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y, _Transform.position.z + Random.Range(1f, 5f), 0.5f);

            if (_Emitter)
            {
                _Emitter.Disable();
            }

            _Damage.AddToAIKilled();

            // Add to player score
            if (bHit || bPlayer)
            {
                // Score and the power-up use the current position, so these calls must come before
                // the enemy is moved to _FarOut.
                _Player.AddToScore(_ScoreValue, _Type);
                _PowerUpSpawn.SpawnPowerUp(_Transform.position);
            }

            if (_Shatter != null)
            {
                _Shatter.DoShatter();
            }

            // Seeker cleanup
            _SeekerHelper._Dead = true;

            // Parks the enemy out of play rather than destroying it.
            _Transform.position = _FarOut;

            // Full volume for the kill, against 0.3 for a surviving hit.
            _Audio.clip = _ExplosionPool.GetExplosion();
            _Audio.Play();
            _Audio.volume = 1.0f;
            _Active = false;
        }
    }
}
