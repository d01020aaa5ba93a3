/*
 * Runs one pooled projectile that sits parked far out until Fire places it at a fixed height, sets
 * its direction and lifetime, and marks it active. While it is active, FixedUpdate keeps pushing
 * it along that direction with its speed capped. It returns to the parked state when its lifetime
 * runs out, when it hits an enemy, collision or blockade, or when it leaves every camera's view.
 * Antimatter rounds carry a trail emitter and are not stopped by this script's trigger handler.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    private Rigidbody _RB;
    private Transform _Transform;
    public float _Speed;
    private Vector3 _Velocity;
    private Vector3 _Position;
    private Vector3 _FarOut;
    private bool _Active;

    /// <summary>
    /// Seconds left to live, set from _TTL on each Fire.
    /// </summary>
    private float _Time;
    public float _TTL;

    public float _MaxVelocity;

    /// <summary>
    /// Reused rotation: zero for shots along z, 90 degrees about y for shots along x.
    /// </summary>
    private Vector3 _Angles;

    public Emitter _SmallExplosionEmitter;

    private AudioSource _Audio;
    private ExplosionPool _ExplosionPool;


    public bool _IsAntimatter;

    public Emitter _Antimatter; // Trail behind bullet

    private string _EnemyTag = "ENEMY";
    private string _PlayerTag = "PLAYER";
    private string _ShieldTag = "SHIELD";
    private string _BulletTag = "BULLET";
    private string _CollisionTag = "COLLISION";
    private string _SeekerTag = "SEEKER";
    private string _EnemyBulletTag = "ENEMY_BULLET";
    private string _PowerUpTag = "POWERUP";
    private string _WaveModTag = "WAVEMOD";
    private string _Blockade = "BLOCKADE";

    // Use this for initialization
    void Start () {
        _RB = GetComponent<Rigidbody>();
        _Transform = GetComponent<Transform>();
        _Active = false;
        _FarOut = new Vector3(999999, 999999, 999999); // Far Out
        // Starts inactive and out of play until Fire is called.
        _Transform.position = _FarOut;


        _Velocity = new Vector3(0, 0, 0);
        _RB.velocity = Vector3.zero;
        _RB.velocity = _Velocity * _Speed;
        _RB.velocity = Vector3.ClampMagnitude(_RB.velocity, _MaxVelocity);

        _Angles = new Vector3(0, 0, 0);

        _Audio = GetComponent<AudioSource>();
        _ExplosionPool = GameObject.Find("ExplosionPool").GetComponent<ExplosionPool>();

        _Transform.localEulerAngles = _Angles;

        _Velocity.x = 0;
        _Velocity.y = 0;
        _Velocity.z = 0;

        if (_IsAntimatter)
        {
            _Antimatter.Disable();
        }
    }
	
	// Update is called once per frame
	void Update () {

        if (!_Active)
        {
            return;
        }

        // On expiry the bullet is parked and its velocity cleared, so a later Fire starts from
        // rest.
        _Time -= Time.deltaTime;
        if (_Time <= 0)
        {
            _Active = false;
            _Transform.position = _FarOut;
            _RB.velocity = Vector3.zero;
            return;
        }
    }


    private void FixedUpdate()
    {
        if (!_Active)
        {
            return;
        }

        // A force along the fire direction is added every physics step and the speed is then
        // capped; a _MaxVelocity of 40 holds it at 40 units per second however long it flies.
        _RB.AddForce(_Velocity * _Speed);
        _RB.velocity = Vector3.ClampMagnitude(_RB.velocity, _MaxVelocity);
    }

    // Fire bullet from angle along to target
    public void Fire(Vector3 pPosition, float fZDirection, bool bVertical = false)
    {
        // Every shot travels at height -7.3 whatever y the caller passes.
        pPosition.y = -7.3f;
        _Position = pPosition;
        _Transform.position = pPosition;
        _Time = _TTL;
        _Active = true;

        // Normal shots move along z, with fZDirection giving sign and scale; vertical shots turn
        // 90 degrees and move along x at 0.3 of that, so fZDirection 1 with _Speed 50 gives
        // (0,0,50) or (15,0,0) before the cap.
        if (!bVertical)
        {
            _Angles.x = 0;
            _Angles.y = 0;
            _Angles.z = 0;

            _Velocity.z = fZDirection;
            _Velocity.x = 0;
        }
        else
        {
            _Angles.x = 0;
            _Angles.y = 90;
            _Angles.z = 0;

            _Velocity.x = fZDirection  * 0.3f;
            _Velocity.z = 0;
        }

        _RB.velocity = _Velocity * _Speed;
        _RB.velocity = Vector3.ClampMagnitude(_RB.velocity, _MaxVelocity);

        _Transform.localEulerAngles = _Angles;

        if (_IsAntimatter)
        {
            _Antimatter.Enable();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Antimatter rounds never stop on contact here; only their lifetime or leaving view ends
        // them.
        if (_IsAntimatter)
        {
            return;
        }

        if (!_Active)
        {
            return;
        }

        if (other.tag == _EnemyTag || other.tag == _CollisionTag || other.tag == _Blockade)
        {
            _Active = false;
            _SmallExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y, _Transform.position.z, 0);
            _Transform.position = _FarOut;

            _Audio.clip = _ExplosionPool.GetExplosion();
            _Audio.Play();
        }
    }

    /// <summary>
    /// True while in flight, false before the first Fire and after expiry, a hit or leaving view.
    /// </summary>
    public bool IsActive()
    {
        return _Active;
    }

    /// <summary>
    /// Unity calls this once no camera renders the bullet, so off-screen shots are recycled before
    /// their lifetime ends.
    /// </summary>
    private void OnBecameInvisible()
    {
        _Active = false;
        _Transform.position = _FarOut;

        if (_IsAntimatter)
        {
            _Antimatter.Disable();
        }
    }
}
