/*
 * Drives a physics drone that flies for a set time after Spawn, then explodes and is parked far
 * away. FixedUpdate pushes it with capped force toward the target that AddTarget picked, or around
 * the player when it has no target. SeekerHelper objects call AddTarget every frame. Update counts
 * the time down, fills the timer image and sets off the explosion, after which both loops skip
 * until Spawn rearms the drone.
 */
using UnityEngine;
using UnityEngine.UI;

public class Seeker : MonoBehaviour
{
    private Transform _Transform;
    private Rigidbody _RB;
    private Transform _PlayerTransform;
    private float _TargetDistance;
    public float _MinTargetDistance;
    private SeekerHelper _Target    = null;
    public float _Speed;
    public float _MaxVelocity;
    private bool _Active            =  true;
    public Emitter _ActiveEffect;
    public Emitter _ExplosionEmitter;
    public Image _Timer;
    private float _Time;
    public float _TimeReset;
    private Vector3 _FarOut;

    /// <summary>
    /// _Active starts true and _Time starts at zero, so the first Update already runs out the
    /// timer: the drone explodes and sits at _FarOut until Spawn is called.
    /// </summary>
    private void Awake()
    {
        _Transform       = GetComponent<Transform>();
        _RB              = GetComponent<Rigidbody>();
        _PlayerTransform = GameObject.Find("Player").GetComponent<Transform>();
        // Large start value; AddTarget keeps the current target's distance here to compare against.
        _TargetDistance  = 999999.0f;
        _FarOut          = new Vector3(9999999.0f, 9999999.0f, 9999999.0f);
        _Time            = 0.0f;
    }

    private void Update()
    {
        if (_Active == false) {
            return;
        }
        _Time -= Time.deltaTime;
        if (_Time <= 0.0f) {
            _Timer.enabled  = false;
            _Active         = false;
            _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y, _Transform.position.z, 0.0f);
            // Four more bursts land 1 to 5 units to either side along x and z, each passed a delay
            // of 0.5 after the central one.
            _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x - Random.Range(1.0f, 5.0f), _Transform.position.y, _Transform.position.z, 0.5f);
            _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x + Random.Range(1.0f, 5.0f), _Transform.position.y, _Transform.position.z, 0.5f);
            _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x                           , _Transform.position.y, _Transform.position.z - Random.Range(1.0f, 5.0f), 0.5f);
            _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x                           , _Transform.position.y, _Transform.position.z + Random.Range(1.0f, 5.0f), 0.5f);
            _ActiveEffect.Disable();
            _Transform.position = _FarOut;
        }

        // Timer.
        float TimeToFade    = (_Time / _TimeReset);
        // The fill is the remaining share of the run, so 6 of 10 seconds left gives 0.6.
        _Timer.fillAmount   = TimeToFade;
    }

    private void FixedUpdate()
    {
        if (_Active == false) {
            return;
        }
        Vector3 DirectionVector;
        if (_Target != null) {
            // A dead target is dropped here, and AddTarget can pick a new one on a later frame.
            if(_Target._Dead == false) {
                DirectionVector = (_Target._Transform.position - _Transform.position).normalized;
                _RB.AddForce(DirectionVector * _Speed);
                _RB.velocity    = Vector3.ClampMagnitude(_RB.velocity, _MaxVelocity);
            }
            else {
                _Target = null;
            }
        }
        else {
            // Gets distance from player + Gets direction vector to player.
            float PlayerDistance    = Vector3.Distance(_PlayerTransform.position, _Transform.position);
            // Within 10 units the force pushes away from the player and beyond that it pulls
            // toward them, so the drone hovers around that radius.
            if(PlayerDistance < 10.0f) {
                DirectionVector     = (_Transform.position - _PlayerTransform.position).normalized;
            }
            else {
                DirectionVector     = (_PlayerTransform.position - _Transform.position).normalized;
            }
            _RB.AddForce(DirectionVector * _Speed);
            _RB.velocity = Vector3.ClampMagnitude(_RB.velocity, _MaxVelocity);
        }
    }

    /// <summary>
    /// Called every frame by each SeekerHelper; a caller in range becomes the target when there is
    /// none or it is nearer than the current target.
    /// </summary>
    public void AddTarget(float fDistance, SeekerHelper vTarget)
    {
        // Distances are measured from the player, not from the drone. A distance exactly equal to
        // the limit passes this check but fails the strict test below.
        if (fDistance > _MinTargetDistance) {
            return;
        }
        // Checks if the newly transferred target distance is within the minimum target distance.
        if (fDistance < _MinTargetDistance && (_Target == null || _Target == vTarget || fDistance < _TargetDistance)) {
            _TargetDistance = fDistance;
            _Target         = vTarget;
        }
    }

    public void Spawn(Vector3 vPlayerPosition)
    {
        // Rearms the drone 40 units along +x from the given position, with a full timer.
        vPlayerPosition.x   += 40.0f;
        _Transform.position = vPlayerPosition;
        _ActiveEffect.Enable();
        _Active             = true;

        _Time               = _TimeReset;
        _Timer.enabled      = true;
    }
}
