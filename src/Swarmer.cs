/*
 * An enemy that stays hidden at its pod until Swarm, then chases the player under capped physics
 * force with random tumbling. A hit from a bullet, the player, a seeker or antimatter explodes it,
 * and so does the end of the level. In each case it plays a pooled explosion sound and is parked
 * far away with its collider off. Only hits not made by the player add to the score.
 */
using UnityEngine;

public class Swarmer : MonoBehaviour
{
	private Damage _Damage;
	private Rigidbody _RB;
	private Transform _Transform;
	private Transform _PlayerTransform;

	public float _Speed;
    public float _SpeedJitter;
    private float _SpeedAdjust;
	public float _MaxVelocity;

	private float _CurrentTime;
	public float _TorqueDelay;

	private bool _Active = true;
	private bool _HasBeenKilled;
	private string _BulletTag = "BULLET";
	private string _PlayerTag = "PLAYER";
	private string _SeekerTag = "SEEKER";
	private string _AntimatterTag = "ANTIMATTER";

	private Vector3 _FarOut;
	private Vector3 _Position;
	public Emitter _ExplosionEmitter;

	private AudioSource _Audio;
	private ExplosionPool _ExplosionPool;
	public int _ScoreValue;
	private Collider _Collider;
    public int _Type;
    private Player _Player;

	// Use this for initialization
	void Start () {
	    _Damage 			= GameObject.Find("Damage").GetComponent<Damage>();
		_RB 				= GetComponent<Rigidbody>();
		_Transform 			= GetComponent<Transform>();
		_PlayerTransform 	= GameObject.Find("Player").GetComponent<Transform>();
		_Audio				= GetComponent<AudioSource>();
		_ExplosionPool		= GameObject.Find("ExplosionPool").GetComponent<ExplosionPool>();
		_Collider			= GetComponent<Collider>();

        // A random extra of up to _SpeedJitter keeps swarmers from the same pod from moving in
        // step.
        _SpeedAdjust        = Random.Range(0.0f, _SpeedJitter);

		_FarOut				= new Vector3(999999.0f, 9999999.0f, 9999999.0f);
        _Player             = GameObject.Find("Player").GetComponent<Player>();
	}

	// Use this to setup the swarmer.
	public void Setup(Vector3 vPosition)
	{
		// Setup runs from the pod's Start, possibly before this object's own Start. Because Setup
		// then deactivates the object, Start waits until Swarm, so the transform has to be fetched
		// here.
		if (_Transform == null) {
			_Transform = GetComponent<Transform>();
		}

		_Transform.position = vPosition;

		gameObject.SetActive(false);
	}

	// Spawn swarmer.
	public void Swarm()
	{
		gameObject.SetActive(true);
	}

    private void FixedUpdate()
    {
		// Check if level is over.
		if(_Damage.IsLevelOver() == true){
			// Camera is far away now, so this will happen the once.
			if(_Active == true){
                // Spawn an explosion.
				_ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x, 
															  _Transform.position.y, 
															  _Transform.position.z, 
															  0.0f);
				_Transform.position = _FarOut;
				_Collider.enabled 	= false;

				// Audio.
				_Audio.clip			= _ExplosionPool.GetExplosion();
				_Audio.Play();

				_Active = false;
			}
			return;			
		}

        if(_Active == false) {
            return;
        }

        // Gets direction vector to player.
        Vector3 DirectionVector = (_PlayerTransform.position - _Transform.position).normalized;

        // Use direction vector to apply force to this swarmer so that it travels towards the player.
        _RB.AddForce(DirectionVector * (_Speed + _SpeedAdjust));
        _RB.velocity    = Vector3.ClampMagnitude(_RB.velocity, _MaxVelocity);

        // _CurrentTime starts at zero, so the first random torque comes on the first step and then
        // every _TorqueDelay seconds.
        _CurrentTime -= Time.fixedDeltaTime;
        if(_CurrentTime <= 0.0f) {
            _CurrentTime = _TorqueDelay;
            _RB.AddTorque(Random.Range(0.0f, 300.0f), Random.Range(0.0f, 300.0f), Random.Range(0.0f, 300.0f));
        }
    }

	private void OnTriggerEnter(Collider other) 
	{
		if(_Active == false){
			return;
		}
		// Other tags are ignored, and the _Active check above makes any second contact do nothing.
		if(other.tag == _BulletTag || other.tag == _PlayerTag || other.tag == _SeekerTag || other.tag == _AntimatterTag){
			// Set position for explosion.
	    	_ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x, 
															_Transform.position.y, 
															_Transform.position.z, 
															0.0f);
			_Active = false;
			_RB.velocity 		= Vector3.zero;

            // A collision with the player kills the swarmer without scoring.
            if(other.tag == _BulletTag || other.tag == _SeekerTag || other.tag == _AntimatterTag) {
                _Player.AddToScore(_ScoreValue, _Type);
            }

			_Transform.position = _FarOut;
			_Collider.enabled 	= false;

			// Audio.
			_Audio.clip			= _ExplosionPool.GetExplosion();
			_Audio.Play();

			_HasBeenKilled = true;
		}
	}

	public bool IsActive()
	{
		// Once says it's killed always needs to return 'active'.
		if(_HasBeenKilled == true){
			// A swarmer stopped by the level end is not marked killed, so it reports false. One
			// not yet released reports true, because _Active starts true.
			return true;
		}
		return _Active;
	}
}
