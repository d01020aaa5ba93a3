/*
 * Stationary enemy that turns toward the object named Player, fires pooled EnemyBullet instances
 * when in range and off cooldown, flashes white when hit, and dies from enough hits or from
 * contact. Start caches scene objects by name and registers with Damage through AddToAICount.
 * Update rotates, flashes and fires each frame while the player lives and the turret is active.
 * Death, from OnTriggerEnter or from Kill at level end, spawns explosions, parks the turret at
 * _FarOut, disables its collider, plays a pooled explosion clip and clears _Active so later frames
 * and collisions are ignored.
 */
using UnityEngine;

public class Turret : MonoBehaviour 
{
	Transform		_Transform;
	Transform		_PlayerTransform;
	Player			_Player;
	PowerUpSpawn	_PowerUpSpawn;

	public float	_TurnSpeed;
	
	public Emitter	_ExplosionEmitter;
	
	public float	_HitPoints;
	public float	_FlashTime;
	/// <summary>
	/// Seconds of white flash left; set to _FlashTime on each bullet hit and counted down in
	/// Update.
	/// </summary>
	float			_CurrentFlashTime;
	
	Material		_Material;
	Color32			_BaseColour;
	Color32			_FlashColour;
	
	public EnemyBullet[]	_Bullets;
	
	public float	_TimeToFire;
	public float	_FireDistance;
	/// <summary>
	/// Countdown to the next shot; Start begins it at a random point between 0 and _TimeToFire,
	/// which spreads out the first shots of turrets created together.
	/// </summary>
	float			_CurrentFireTime;
	
	AudioSource		_Audio;
	ExplosionPool	_ExplosionPool;
	/// <summary>
	/// A dead turret is moved here rather than deactivated.
	/// </summary>
	Vector3			_FarOut;
	
	public AudioSource	_Gun;
	
	string			_BulletTag = "BULLET";
	string			_PlayerTag = "PLAYER";
	string			_SeekerTag = "SEEKER";
	string			_AntimatterTag = "ANTIMATTER";
	
	public int				_ScoreValue;

	Collider		_Collider;
	public int		_Type;
	Damage			_Damage;
	

	public Shatter  _Shatter;

	/// <summary>
	/// Cleared on death; Update and OnTriggerEnter return early once it is false, so the death
	/// effects run at most once.
	/// </summary>
	bool			_Active = true;

	// Use this for initialization
	void Start () 
	{
		_Transform = GetComponent<Transform>();
		_PlayerTransform = GameObject.Find( "Player" ).GetComponent<Transform>();
		_Material = GetComponent<Renderer>().material;
		_Player = GameObject.Find( "Player" ).GetComponent<Player>();
		_PowerUpSpawn = GameObject.Find( "PowerUpSpawn" ).GetComponent<PowerUpSpawn>();
		_Audio = GetComponent<AudioSource>();
		_ExplosionPool = GameObject.Find( "ExplosionPool" ).GetComponent<ExplosionPool>();
		// Renderer.material gives this turret its own material instance, so flashing and restoring
		// _BaseColour affect only this turret.
		_BaseColour = _Material.GetColor( "_Color" );
		_FlashColour = new Color32( 255, 255, 255, 255 );
		_FarOut = new Vector3( 999999, 999999, 999999 );
		_CurrentFireTime = Random.Range( 0, _TimeToFire );
		_Collider = GetComponent<Collider>();
		_Damage = GameObject.Find( "Damage" ).GetComponent<Damage>();
		// Each turret adds one to Damage's AI count; AddToAIKilled on a collision death is the
		// matching call.
		_Damage.AddToAICount();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( _Player.IsDead() )
		{
			return;
		}
		
		if( _Active == false )
		{
			return;
		}
		
		// At level end the turret removes itself through Kill, which gives no score or power-up.
		if( _Damage.IsLevelOver() )
		{
			if( _Active == true )
			{
				Kill();
			}
			return;
		}

		Vector3 desiredDir = _PlayerTransform.position - transform.position;
		// RotateTowards takes its step in radians, so _TurnSpeed is radians per second; for
		// example 2 at 60 fps turns at most about 0.033 radians per frame.
		float maxDegreesDelta = _TurnSpeed * Time.deltaTime;
		Vector3 newDir = Vector3.RotateTowards( _Transform.forward, desiredDir, maxDegreesDelta, 0.0f );
		_Transform.rotation = Quaternion.LookRotation( newDir );
		// Flash?
		_CurrentFlashTime -= Time.deltaTime;
		if( _CurrentFlashTime > 0 )
		{
			_Material.SetColor( "_Color", _FlashColour );
		}
		else
		{
			_CurrentFlashTime = 0.0f;
			_Material.SetColor( "_Color", _BaseColour);
		}
		
		_CurrentFireTime -= Time.deltaTime;
		// Clamped at zero so the turret stays ready to fire while the player is out of range.
		if( _CurrentFireTime <= 0.0f )
		{
			_CurrentFireTime = 0.0f;
		}

		float dist = Vector3.Distance( _Transform.position, _PlayerTransform.position );
		// The cooldown restarts on any shot attempt in range, even if every bullet in _Bullets is
		// already active and nothing is fired.
		if( dist <= _FireDistance && _CurrentFireTime <= 0.0f )
		{
			_CurrentFireTime = _TimeToFire;
			// Only the first inactive bullet is fired; break limits each shot to one bullet and
			// one gun sound.
			for( int loop = 0; loop < _Bullets.Length; loop++ )
			{
				if( _Bullets[ loop ].IsActive() == false )
				{
					_Bullets[ loop ].Fire( _Transform.position );
					_Gun.Play();
					break;
				}
			}
		}




		// Keeps the optional shatter object posed like the turret so DoShatter starts from its
		// current position, rotation and scale.
		if( _Shatter != null )
		{
			_Shatter._Transform.position = _Transform.position;
			_Shatter._Transform.localEulerAngles = _Transform.localEulerAngles;
			_Shatter._Transform.localScale = _Transform.localScale;
		}
	}
	
	void OnTriggerEnter( Collider other )
	{
		// hit by a player bullet or other gunfire?
		bool destroyEverything = false;
		
		bool powerup = false;

		if( _Active == false )
		{
			return;
		}

		bool playerbulletHit = false;
		bool antimatterHit = false;
		if( other.tag == _AntimatterTag )
		{
			antimatterHit = true;
			destroyEverything = true;
		}
		
		if( other.tag == _SeekerTag )
		{
			destroyEverything = true;
			powerup = true;
		}
		
		
		// Each BULLET or ANTIMATTER hit removes 0.1 hit points, about ten hits per point of
		// _HitPoints; antimatter has already set destruction regardless.
		if( other.tag == _BulletTag || other.tag == _AntimatterTag )
		{
			_HitPoints -= 0.1f;
			// Flash
			_CurrentFlashTime = _FlashTime;
			playerbulletHit = true;
			if( _HitPoints <= 0.0f )
			{
				destroyEverything = true;
			}
		}
		
		// Player contact destroys the turret but, with no bullet or seeker flag set, gives no
		// score.
		if( other.tag == _PlayerTag )
		{
			destroyEverything = true;
		}
		
		
		if( destroyEverything == true )
		{
			
			_ExplosionEmitter.OneShotOneParticleWithDelay( _Transform.position.x, _Transform.position.y, _Transform.position.z, 0.0f, null );
			_ExplosionEmitter.OneShotOneParticleWithDelay( _Transform.position.x - Random.Range( 1.0f, 5.0f ), _Transform.position.y, _Transform.position.z, 0.5f, null );
			_ExplosionEmitter.OneShotOneParticleWithDelay( _Transform.position.x + Random.Range( 1.0f, 5.0f ), _Transform.position.y, _Transform.position.z, 0.5f, null );
			_ExplosionEmitter.OneShotOneParticleWithDelay( _Transform.position.x, _Transform.position.y, _Transform.position.z - Random.Range( 1.0f, 5.0f ), 0.5f, null );
			_ExplosionEmitter.OneShotOneParticleWithDelay( _Transform.position.x, _Transform.position.y, _Transform.position.z + Random.Range( 1.0f, 5.0f ), 0.5f, null );
			
			// Counted as killed for every destroying collision, including player contact.
			_Damage.AddToAIKilled();
			
			// Score and a power-up come only from BULLET, ANTIMATTER or SEEKER kills.
			if( playerbulletHit == true || powerup == true )
			{
				_Player.AddToScore( _ScoreValue, _Type );

				// Every time a player hits something, a bullet has hit something
				_PowerUpSpawn.SpawnPowerUp(_Transform.position );
			}
			
			// The explosions and power-up above read the position first; only then is the turret
			// moved to _FarOut.
			_Transform.position = _FarOut;
			_Collider.enabled = false;
			_Audio.clip = _ExplosionPool.GetExplosion();
			_Audio.Play();
			_Active = false;

			if( _Shatter != null )
			{
				_Shatter.DoShatter();
			}
		}


	}
	
	/// <summary>
	/// Level-end death: same effects as a collision death but with no score, power-up or
	/// AddToAIKilled.
	/// </summary>
	void Kill()
	{
		_ExplosionEmitter.OneShotOneParticleWithDelay( _Transform.position.x, _Transform.position.y, _Transform.position.z, 0.0f, null );
		_ExplosionEmitter.OneShotOneParticleWithDelay( _Transform.position.x - Random.Range( 1.0f, 5.0f ), _Transform.position.y, _Transform.position.z, 0.5f, null );
		_ExplosionEmitter.OneShotOneParticleWithDelay( _Transform.position.x + Random.Range( 1.0f, 5.0f ), _Transform.position.y, _Transform.position.z, 0.5f, null );
		_ExplosionEmitter.OneShotOneParticleWithDelay( _Transform.position.x, _Transform.position.y, _Transform.position.z - Random.Range( 1.0f, 5.0f ), 0.5f, null );
		_ExplosionEmitter.OneShotOneParticleWithDelay( _Transform.position.x, _Transform.position.y, _Transform.position.z + Random.Range( 1.0f, 5.0f ), 0.5f, null );
		
		if( _Shatter != null )
		{
			_Shatter.DoShatter();
		}
		
		_Transform.position = _FarOut;
		_Collider.enabled = false;
		_Audio.clip = _ExplosionPool.GetExplosion();
		_Audio.Play();
		_Active = false;


	}
}
