/*
 * Drives a pooled enemy that waits parked far off the playfield until Spawn places it, then homes
 * on the player under physics while tumbling. Start must run before Spawn, because Spawn uses the
 * collider, transform and drone set up there. A trigger hit from a bullet, seeker, antimatter or
 * the player, or the level ending, runs the same explosion sequence: particle bursts, shatter,
 * parking, collider off, a pooled explosion clip and the drone silenced. Only hits from the three
 * weapon tags award score and a power-up.
 */
using UnityEngine;

public class Mine : MonoBehaviour {

	string _BulletTag = "BULLET";
	string _PlayerTag = "PLAYER";
	string _SeekerTag = "SEEKER";
	string _AntimatterTag = "ANTIMATTER";
	Damage _Damage;
	Rigidbody _RB;
	Transform _Transform;
	Transform _PlayerTransform;
	PowerUpSpawn _PowerUpSpawn;
	public float _Speed;
	public float _MaxVelocity;
	/// <summary>
	/// Counts down in fixed steps to the next random spin and is reloaded from _TorqueDelay each
	/// time it reaches zero.
	/// </summary>
	float _CurrentTime;
	public float _TorqueDelay;
	bool _Active;
	/// <summary>
	/// Set by a trigger kill and not cleared by Spawn.
	/// </summary>
	bool _HasBeenKilled;
	Vector3 _FarOut;
	Vector3 _Position;
	public Emitter _ExplosionEmitter;
	AudioSource _Audio;
	ExplosionPool _ExplosionPool;
	public int _ScoreValue;
	public AudioSource _Drone;
	Collider _Collider;
	public Shatter _Shatter;
	public int _Type;
	Player _Player;

	// Use this for initialization
	void Start () {

		_Damage = GameObject.Find("Damage").GetComponent<Damage>();

		_RB = GetComponent<Rigidbody> ();
		_Transform = GetComponent<Transform> ();
		_PlayerTransform = GameObject.Find ("Player").GetComponent<Transform> ();
		_PowerUpSpawn = GameObject.Find ("PowerUpSpawn").GetComponent<PowerUpSpawn> ();
		_RB.AddTorque (Random.Range (0.0f, 300.0f), Random.Range (0.0f, 300.0f), Random.Range (0.0f, 300.0f));
		_CurrentTime = _TorqueDelay;
		// Parking spot far outside the play area, used while the mine is idle or destroyed.
		_FarOut = new Vector3 (999999.0f, 999999.0f, 999999.0f);
		_Transform.position = _FarOut;
		_Position = new Vector3 (0.0f, 0.0f, 0.0f);
		_Audio = GetComponent<AudioSource> ();
		_ExplosionPool = GameObject.Find ("ExplosionPool").GetComponent<ExplosionPool> ();
		_Collider = GetComponent<Collider> ();
		_Drone.Stop ();
		_Player = GameObject.Find ("Player").GetComponent<Player> ();
	}

	void Update () {

		// Keeps the shatter object's position, rotation and scale matching the live mine.
		if (_Shatter != null && _Active) {
			_Shatter._Transform.position = _Transform.position;
			_Shatter._Transform.localEulerAngles = _Transform.localEulerAngles;
			_Shatter._Transform.localScale = _Transform.localScale;
		}
	}
	
	void FixedUpdate () {

		// The level-over check comes first, so a live mine explodes once without scoring; clearing
		// _Active makes every later step return here at once.
		if (_Damage.IsLevelOver ()) {
			if (_Active) {
				// One burst at the centre with 0 and four more offset by a random 1 to 5 units
				// along -x, +x, -z and +z, each given 0.5.
				_ExplosionEmitter.OneShotOneParticleWithDelay (_Transform.position.x, _Transform.position.y, _Transform.position.z, 0.0f, null);
				_ExplosionEmitter.OneShotOneParticleWithDelay (_Transform.position.x - Random.Range (1.0f, 5.0f), _Transform.position.y, _Transform.position.z, 0.5f, null);
				_ExplosionEmitter.OneShotOneParticleWithDelay (_Transform.position.x + Random.Range (1.0f, 5.0f), _Transform.position.y, _Transform.position.z, 0.5f, null);
				_ExplosionEmitter.OneShotOneParticleWithDelay (_Transform.position.x, _Transform.position.y, _Transform.position.z - Random.Range (1.0f, 5.0f), 0.5f, null);
				_ExplosionEmitter.OneShotOneParticleWithDelay (_Transform.position.x, _Transform.position.y, _Transform.position.z + Random.Range (1.0f, 5.0f), 0.5f, null);
				if (_Shatter != null) {
					_Shatter.DoShatter ();
				}
				_Transform.position = _FarOut;
				_Collider.enabled = false;
				_Audio.clip = _ExplosionPool.GetExplosion ();
				_Audio.Play ();
				_Drone.Stop ();
				_Active = false;
			}
			return;
		}
		if (!_Active) {
			return;
		}
		// Pushes toward the player by _Speed each step, then caps the speed: with _MaxVelocity 10,
		// a velocity of (12, 0, 16), length 20, becomes (6, 0, 8).
		Vector3 direction = (_PlayerTransform.position - _Transform.position).normalized;
		_RB.AddForce (direction * _Speed);
		_RB.velocity = Vector3.ClampMagnitude (_RB.velocity, _MaxVelocity);
		_CurrentTime -= Time.fixedDeltaTime;
		// With _TorqueDelay 2 and a 0.02 fixed step, a new random spin of up to 300 per axis is
		// added every 100 steps.
		if (_CurrentTime <= 0.0f) {
			_CurrentTime = _TorqueDelay;
			_RB.AddTorque (Random.Range (0.0f, 300.0f), Random.Range (0.0f, 300.0f), Random.Range (0.0f, 300.0f));
		}
	}

	void OnTriggerEnter(Collider other) {
		
		if (!_Active) {
			return;
		}
		if (other.tag == _BulletTag || other.tag == _PlayerTag || other.tag == _SeekerTag || other.tag == _AntimatterTag) {
			_ExplosionEmitter.OneShotOneParticleWithDelay (_Transform.position.x, _Transform.position.y, _Transform.position.z, 0.0f, null);
			_ExplosionEmitter.OneShotOneParticleWithDelay (_Transform.position.x - Random.Range (1.0f, 5.0f), _Transform.position.y, _Transform.position.z, 0.5f, null);
			_ExplosionEmitter.OneShotOneParticleWithDelay (_Transform.position.x + Random.Range (1.0f, 5.0f), _Transform.position.y, _Transform.position.z, 0.5f, null);
			_ExplosionEmitter.OneShotOneParticleWithDelay (_Transform.position.x, _Transform.position.y, _Transform.position.z - Random.Range (1.0f, 5.0f), 0.5f, null);
			_ExplosionEmitter.OneShotOneParticleWithDelay (_Transform.position.x, _Transform.position.y, _Transform.position.z + Random.Range (1.0f, 5.0f), 0.5f, null);
			// Clearing _Active here makes any further trigger call return at once, so the sequence
			// runs only once per kill.
			_Active = false;
			_RB.velocity = Vector3.zero;
			// The player tag destroys the mine but earns nothing.
			if (other.tag == _BulletTag || other.tag == _SeekerTag || other.tag == _AntimatterTag) {
				_Player.AddToScore (_ScoreValue, _Type);
				_PowerUpSpawn.SpawnPowerUp (_Transform.position);
			}
			if (_Shatter != null) {
				_Shatter.DoShatter ();
			}
			_Transform.position = _FarOut;
			_Collider.enabled = false;
			_Audio.clip = _ExplosionPool.GetExplosion ();
			_Audio.Play ();
			_Drone.Stop ();
			_HasBeenKilled = true;
		}
	}

	/// <summary>
	/// True for a live mine, and true from then on once it has been killed by a hit; a mine removed
	/// at level end reports false.
	/// </summary>
	public bool IsActive() {
		
		if (_HasBeenKilled) {
			return true;
		}
		return _Active;
	}

	/// <summary>
	/// fY is not used; the height is always -2.24.
	/// </summary>
	public void Spawn(float fX, float fY, float fZ) {

		_Position.x = fX;
		_Position.y = -2.24f;
		_Position.z = fZ;
		_Transform.position = _Position;
		_Collider.enabled = true;
		_Active = true;
		_Drone.Play ();
	}
}
