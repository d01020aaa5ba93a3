/*
 * Enemy that drifts between random target points inside the _MinX to _MaxX by _MinZ to _MaxZ
 * rectangle, turning toward each and optionally firing through EnemyBullets on a random roll.
 * Start caches scene objects by name, registers with Damage, and picks the first target and timer.
 * Update moves it and picks a new target when the timer runs out or the target is reached.
 * OnTriggerEnter decides whether a collision kills it, and Kill plays explosions and sound, parks
 * it at _FarOut, disables the collider, clears _Active and marks its SeekerHelper dead.
 */
using UnityEngine;

public class Wanderer : MonoBehaviour 
{
	Player			_Player;
	Transform		_Transform;
	Transform		_PlayerTransform;
	
	public float	_TurnSpeed;

	public float	_MinReactionDistance;
	public float	_Speed;
	/// <summary>
	/// Working position moved in Update and written to the transform each frame; its y stays at the
	/// start height.
	/// </summary>
	Vector3			_Position;
	Vector3			_Angles;
	
	public Emitter	_ExplosionEmitter;
	
	Vector3			_FarOut;
	
	AudioSource		_Audio;
	ExplosionPool	_ExplosionPool;
	
	Collider		_Collider;
	
	PowerUpSpawn	_PowerUpSpawn;
	
	string			_BulletTag = "BULLET";
	string			_PlayerTag = "PLAYER";
	string			_SeekerTag = "SEEKER";
	string			_AntimatterTag = "ANTIMATTER";
	
	public int		_ScoreValue;

	public Shatter  _Shatter;
	bool			_Active = true;
	
	Damage			_Damage;
	
	public int		_Type;

	SeekerHelper	_SeekerHelper;

	public float	_MinZ, _MaxZ, _MinX, _MaxX;

	Vector3			_Target;
	/// <summary>
	/// Seconds until a new target; set to _MinTime plus up to _TimerJitter, so 2 and 1 give between
	/// 2 and 3 seconds.
	/// </summary>
	float			_Timer;
	public float	_MinTime;
	public float	_TimerJitter;

	public bool		_CanFireAtPlayer;
	public float	_PercentageChanceOfFiring;
	public float	_DistanceBeforeFiring;
	public float	_TimeBetweenFiringChecks;

	/// <summary>
	/// Time gathered toward the next firing roll, kept apart from _Timer.
	/// </summary>
	float			_Time;

	EnemyBullets	_EnemyBullets;

	Vector3			_Temp;
	// Use this for initialization
	void Start () 
	{
		_Player = GameObject.Find( "Player" ).GetComponent<Player>();
		_Transform = GetComponent<Transform>();
		_PlayerTransform = GameObject.Find( "Player" ).GetComponent<Transform>();
		_Position = _Transform.position;
		_Audio = GetComponent<AudioSource>();
		_ExplosionPool = GameObject.Find( "ExplosionPool" ).GetComponent<ExplosionPool>();
		_FarOut = new Vector3( 999999, 999999, 999999 );
		_Collider = GetComponent<Collider>();
		_PowerUpSpawn = GameObject.Find( "PowerUpSpawn" ).GetComponent<PowerUpSpawn>();
		_Damage = GameObject.Find( "Damage" ).GetComponent<Damage>();
		_Damage.AddToAICount();
		_SeekerHelper = GetComponent<SeekerHelper>();

		_Timer = _MinTime + Random.Range( 0.0f, _TimerJitter );
		_Target.x = Random.Range( _MinX, _MaxX );
		// Movement restores the start height after each step, so the target's y of -1.5 affects
		// only facing and the distance test.
		_Target.y = -1.5f;
		_Target.z = Random.Range( _MinZ, _MaxZ );

		_EnemyBullets = GameObject.Find( "EnemyBullets" ).GetComponent<EnemyBullets>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		float dt = Time.deltaTime;
		
		// Runs before the player-dead and active checks, so level end removes a wanderer even
		// after the player has died.
		if( _Damage.IsLevelOver() == true )
		{
			if( _Active == true )
			{
				Kill();
			}
		}

		if( _Player.IsDead() == true )
		{
			return;
		}
		
		if( _Active == false )
		{
			return;
		}

		_Timer -= Time.deltaTime;
		if( _Timer < 0.0f )
		{
			_Target.x = Random.Range( _MinX, _MaxX );
			_Target.y = -1.5f;
			_Target.z = Random.Range( _MinZ, _MaxZ );
			_Timer = _MinTime + Random.Range( 0.0f, _TimerJitter );
		}

		Vector3 desiredDir = _Target - _Position;
		float maxDegreesDelta = _TurnSpeed * Time.deltaTime;
		Vector3 newDir = Vector3.RotateTowards( _Transform.forward, desiredDir, maxDegreesDelta, 0.0f );
		_Transform.rotation = Quaternion.LookRotation( newDir );
		_Angles = _Transform.localEulerAngles;
		_Transform.localEulerAngles = _Angles;
		
		float dist = Vector3.Distance( _Position, _Target );
		desiredDir = ( _Target - _Position ).normalized;
		
		float y = _Position.y;

		// Zeroing the timer makes the next frame's subtraction take it below zero and pick a new
		// target; until then the wanderer stays still.
		if( dist <= _MinReactionDistance )
		{
			// Close enough, get new target
			_Timer = 0.0f;
		}
		else
		{
			// Steps along the normalized direction at _Speed units per second, then puts y back.
			_Position += desiredDir * _Speed * Time.deltaTime;
			_Position.y = y;
		}
		
		_Transform.position = _Position;

		// Should I fire?
		if( _CanFireAtPlayer == true )
		{
			// A roll happens every _TimeBetweenFiringChecks seconds; with
			// _PercentageChanceOfFiring at 25, about one roll in four fires.
			_Time += dt;
			if( _Time >= _TimeBetweenFiringChecks )
			{
				_Time = 0.0f;

				// Roll the dice!
				float chance = Random.Range( 0.0f, 100.0f );
				if( chance <= _PercentageChanceOfFiring )
				{
					_Temp = _Transform.position;
					// The bullet starts at the wanderer's x and z but at a fixed y of -7.3.
					_Temp.y = -7.3f;
					_EnemyBullets.FireBullet( _Temp );
				}
			}
		}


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
		
		
		// There are no hit points here: a single BULLET or ANTIMATTER hit kills.
		if( other.tag == _BulletTag || other.tag == _AntimatterTag )
		{
			playerbulletHit = true;
			destroyEverything = true;
		}
		
		// Player contact is matched by object name, not by tag.
		if( other.name == "Player" )
		{
			destroyEverything = true;
		}
		
		
		if( destroyEverything == true )
		{
			// Only BULLET, ANTIMATTER or SEEKER kills give score, a power-up and AddToAIKilled;
			// player contact gives none.
			if( playerbulletHit == true || powerup == true )
			{
				_Player.AddToScore( _ScoreValue, _Type );
				// Every time a player hits something, a bullet has hit something
				_PowerUpSpawn.SpawnPowerUp(_Transform.position );

				_Damage.AddToAIKilled();
			}
			// Kill comes last because it moves the wanderer to _FarOut, and the power-up above
			// needs the current position.
			Kill();
		}
	}
	
	/// <summary>
	/// Both callers check _Active first, so this runs once; it writes _SeekerHelper._Dead, so the
	/// object needs a SeekerHelper component.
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
		_SeekerHelper._Dead = true;
	}
}
