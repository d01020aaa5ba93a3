/*
 * Hides an object far away at start, then brings it back and grows it in once Damage reports the
 * level is over. When a player or bullet touches it, it bursts particles, plays an explosion clip
 * and is hidden for good. Only bullet hits add _ScoreValue and _Type to Player's score. Start
 * needs GameObjects named ExplosionPool, Damage and Player.
 */
using UnityEngine;

public class LifePod : MonoBehaviour 
{
	// Components
	private Transform _Transform;
	private Rigidbody _RB;
	public Emitter _Emitter;

	private AudioSource _Audio;
	
	private ExplosionPool _ExplosionPool;
	
	/// <summary>
	/// Parking position used to hide the object while it waits and after it is killed.
	/// </summary>
	private Vector3 _FarOut;
	
	private Damage _Damage;
	
	/// <summary>
	/// Both false while waiting for the level to end; _Active while shown; _Killed after a hit.
	/// _Killed is never cleared, so a pod can be hit only once.
	/// </summary>
	private bool _Active;
	private bool _Killed;

	private Vector3 _Scale;

	/// <summary>
	/// Growth factor from 0 to 1 that multiplies the saved scale.
	/// </summary>
	private float _ScaleIn;
	private Vector3 _Position;

	public Emitter _SpawnEmitter;

	public int _ScoreValue;
	public int _Type;

	private Vector3 _SpinAmount;

	private Player _Player;

	private string _PlayerTag = "PLAYER";
	private string _BulletTag = "BULLET";

	void Start () 
	{
		_Transform = GetComponent<Transform>();
		_RB = GetComponent<Rigidbody>();
		_RB.AddTorque(new Vector3(Random.Range(0.0f, 1000.0f), Random.Range(0.0f, 1000.0f), Random.Range(0.0f, 1000.0f)));
		
		_Audio = GetComponent<AudioSource>();
		
		_ExplosionPool = GameObject.Find("ExplosionPool").GetComponent<ExplosionPool>();
		
		_FarOut = new Vector3(999999.0f, 999999.0f, 999999.0f);

		_Scale = _Transform.localScale;
		_ScaleIn = 0.0f;
		// The placed position is saved before the object is parked, so it can be restored when it
		// appears.
		_Position = _Transform.position;
		_Transform.position = _FarOut;

		_Damage = GameObject.Find("Damage").GetComponent<Damage>();

		_Player = GameObject.Find("Player").GetComponent<Player>();

		// A second random spin, on all three axes in [-1000, 1000], applied when the pod appears.
		_SpinAmount = new Vector3(Random.Range(-1000.0f, 1000.0f), Random.Range(-1000.0f, 1000.0f), Random.Range(-1000.0f, 1000.0f));
	}
	
	
	void Update () 
	{
		if (_Killed == true)
		{
			return;
		}
		
		if (_Active == false)
		{
			// Check if level is over?
			if (_Damage.IsLevelOver() == true)
			{
				_Active = true;
				_Transform.position = _Position;
				// Scale starts at zero so the grow-in below begins from nothing.
				_Transform.localScale = _Scale * 0.0f;
				_RB.AddTorque(_SpinAmount);
				// One spawn particle appears at once at the centre, and four follow after 0.5 s at
				// random offsets of 1 to 5 units on each side in x and z.
				_SpawnEmitter.OneShotOneParticleWithDelay(_Transform.position.x,							_Transform.position.y,	_Transform.position.z,							0.0f,	null);
				_SpawnEmitter.OneShotOneParticleWithDelay(_Transform.position.x - Random.Range(1.0f, 5.0f),	_Transform.position.y,	_Transform.position.z,							0.5f,	null);
				_SpawnEmitter.OneShotOneParticleWithDelay(_Transform.position.x + Random.Range(1.0f, 5.0f),	_Transform.position.y,	_Transform.position.z,							0.5f,	null);
				_SpawnEmitter.OneShotOneParticleWithDelay(_Transform.position.x,							_Transform.position.y,	_Transform.position.z - Random.Range(1.0f, 5.0f),	0.5f,	null);
				_SpawnEmitter.OneShotOneParticleWithDelay(_Transform.position.x,							_Transform.position.y,	_Transform.position.z + Random.Range(1.0f, 5.0f),	0.5f,	null);
			}
			return;
		}

		// Grow in.
		{
			// Growth is linear over one second; after 0.25 s the pod is at a quarter of its scale.
			_ScaleIn += Time.deltaTime;

			if (_ScaleIn > 1.0f)
			{
				_ScaleIn = 1.0f;
			}

			_Transform.localScale = _Scale * _ScaleIn;
		}

	}
	
	private void OnTriggerEnter(Collider other)
	{
		if (_Killed == true)
		{
			return;
		}
		
		// Hits are ignored while the pod is parked and waiting.
		if (_Active == false)
		{
			return;
		}

		if (other.tag == _BulletTag)
		{
			_Player.AddToScore(_ScoreValue, _Type);
		}
		
		if (other.tag == _PlayerTag || other.tag == _BulletTag)
		{
			// Thirteen particles: one at once at the centre, then twelve after 0.5 s at random
			// offsets, three on each side in x and z.
			_Emitter.OneShotOneParticleWithDelay(_Transform.position.x,							_Transform.position.y,	_Transform.position.z,							0.0f,	null);
			_Emitter.OneShotOneParticleWithDelay(_Transform.position.x - Random.Range(1.0f, 5.0f),	_Transform.position.y,	_Transform.position.z,							0.5f,	null);
			_Emitter.OneShotOneParticleWithDelay(_Transform.position.x + Random.Range(1.0f, 5.0f),	_Transform.position.y,	_Transform.position.z,							0.5f,	null);
			_Emitter.OneShotOneParticleWithDelay(_Transform.position.x,							_Transform.position.y,	_Transform.position.z - Random.Range(1.0f, 5.0f),	0.5f,	null);
			_Emitter.OneShotOneParticleWithDelay(_Transform.position.x,							_Transform.position.y,	_Transform.position.z + Random.Range(1.0f, 5.0f),	0.5f,	null);
			
			_Emitter.OneShotOneParticleWithDelay(_Transform.position.x - Random.Range(1.0f, 5.0f),	_Transform.position.y,	_Transform.position.z,							0.5f,	null);
			_Emitter.OneShotOneParticleWithDelay(_Transform.position.x + Random.Range(1.0f, 5.0f),	_Transform.position.y,	_Transform.position.z,							0.5f,	null);
			_Emitter.OneShotOneParticleWithDelay(_Transform.position.x,							_Transform.position.y,	_Transform.position.z - Random.Range(1.0f, 5.0f),	0.5f,	null);
			_Emitter.OneShotOneParticleWithDelay(_Transform.position.x,							_Transform.position.y,	_Transform.position.z + Random.Range(1.0f, 5.0f),	0.5f,	null);
			
			_Emitter.OneShotOneParticleWithDelay(_Transform.position.x - Random.Range(1.0f, 5.0f),	_Transform.position.y,	_Transform.position.z,							0.5f,	null);
			_Emitter.OneShotOneParticleWithDelay(_Transform.position.x + Random.Range(1.0f, 5.0f),	_Transform.position.y,	_Transform.position.z,							0.5f,	null);
			_Emitter.OneShotOneParticleWithDelay(_Transform.position.x,							_Transform.position.y,	_Transform.position.z - Random.Range(1.0f, 5.0f),	0.5f,	null);
			_Emitter.OneShotOneParticleWithDelay(_Transform.position.x,							_Transform.position.y,	_Transform.position.z + Random.Range(1.0f, 5.0f),	0.5f,	null);
			
			_Transform.position = _FarOut;
			
			// A clip from the pool is played on this object's AudioSource.
			_Audio.clip = _ExplosionPool.GetExplosion();
			_Audio.Play();
			
			_Active = false;
			
			_Transform.position = _FarOut;
			
			_Killed = true;
		}
	}
}
