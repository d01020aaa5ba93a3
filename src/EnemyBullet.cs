/*
 * Pooled enemy projectile that waits far away with _Active false until Fire moves it, aims it at
 * the player's current position and plays its spawn sound. While active, FixedUpdate pushes it
 * along that fixed direction at capped speed, and Update spins it and counts its lifetime. It ends
 * when it touches a player-tagged trigger, when the level is over, or when _TTL runs out; each
 * ending spawns one explosion particle and plays a clip from the explosion pool. Start must run
 * before Fire, which uses the components and scene objects that Start looks up by name.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour {
    private Rigidbody _RB = null;
    private Transform _Transform = null;
    private Transform _PlayerTransform = null;
    private string _PlayerTag = "PLAYER";
    private string _BulletTag = "BULLET";

    public float _Speed = 0.0f;
    public float _MaxVelocity = 0.0f;
    public float _TTL = 0.0f;
    private float _Time = 0.0f;
    private bool _Active = false;
    private Vector3 _Velocity = new Vector3(0.0f, 0.0f, 0.0f);
    private Vector3 _FarOut = new Vector3(0.0f, 0.0f, 0.0f);
    public Emitter _ExplosionEmitter = null;

    private AudioSource _Audio = null;
    private ExplosionPool _ExplosionPool = null;
    public AudioClip _SpawnSFX = null;

    private Vector3 _Scale = new Vector3(0.0f, 0.0f, 0.0f);
    private Collider _Collider = null;
    private Damage _Damage = null;

    public float _PitchRange = 0.0f;
    private float _Pitch = 0.0f;
	// Use this for initialization
	void Start () {
        _RB = GetComponent<Rigidbody>();
        _Transform = GetComponent<Transform>();
        _PlayerTransform = GameObject.Find("Player").GetComponent<Transform>();
        _Active = false;
        // Inactive bullets are parked at this far-off point rather than being destroyed.
        _FarOut = new Vector3(999999.0f, 999999.0f, 999999.0f);
        _RB.velocity = Vector3.zero;
        _Transform.position = _FarOut;
        _Audio = GetComponent<AudioSource>();
        _ExplosionPool = GameObject.Find("ExplosionPool").GetComponent<ExplosionPool>();
        _Scale = new Vector3(1.5f, 1.5f, 1.5f);
        _Collider = GetComponent<Collider>();
        _Damage = GameObject.Find("Damage").GetComponent<Damage>();
        // The base pitch is captured once, so each Fire varies the pitch around the original value
        // without drifting.
        _Pitch = _Audio.pitch;

        _Angles = new Vector3(0.0f, 0.0f, 0.0f);
	}

    private Vector3 _Angles = new Vector3(0.0f, 0.0f, 0.0f);
    public float _SpinSpeed = 0.0f;
    // Update is called once per frame
    void Update() {
        if (_Active == false)
        {
            return;
        }
        if(_Damage.IsLevelOver())
        {
            Kill();
        }

        _Time += Time.deltaTime;
        _Angles.y += (_SpinSpeed * Time.deltaTime);
        if(_Angles.y > 360f)
        {
            _Angles.y -= 360f;
        }
        _Transform.localScale = _Scale;
        _Transform.localEulerAngles = _Angles;

        // Running out of time explodes the bullet at its current position and parks it until the
        // next Fire.
        if (_Time >= _TTL)
        {
            _Active = false;
            _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y, _Transform.position.z, 0.0f);
            _Transform.position = _FarOut;
            _Audio.clip = _ExplosionPool.GetExplosion();
            _Audio.Play();
        }
    }

    

    private void FixedUpdate()
    {
        if (_Active == false)
        {
            return;
        }
        // The direction is fixed at fire time, so the bullet does not home; the clamp stops the
        // force from pushing speed past _MaxVelocity.
        _RB.AddForce(_Velocity * _Speed);
        _RB.velocity = Vector3.ClampMagnitude(_RB.velocity, _MaxVelocity);
    }


    public void Fire(Vector3 vPosition)
    {
        _Transform.position = vPosition;

        // Reads the transform after the move above, so the aim is taken from the firing position.
        _Velocity = (_PlayerTransform.position - this.transform.position).normalized;
        _Active = true;
        _Collider.enabled = true;

        _RB.velocity = _Velocity * _MaxVelocity;

        _Time = 0.0f;

        _Audio.clip = _SpawnSFX;
        _Audio.Play();
        _Audio.pitch = _Pitch + Random.Range(-_PitchRange, _PitchRange);
    }



    public bool IsActive()
    {
        return _Active;
    }



    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == _PlayerTag)
        {
            Kill();
        }
    }

    private void Kill()
    {
        _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y, _Transform.position.z, 0.0f);
        _Active = false;
        _Transform.position = _FarOut;
        _Collider.enabled = false;
        _RB.velocity = Vector3.zero;
        _Audio.clip = _ExplosionPool.GetExplosion();
        _Audio.Play();
    }
}
