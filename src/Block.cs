/*
 * Runs a static block that is destroyed either by antimatter or when the damage tracker reports
 * the level over, whichever comes first. Destruction plays an explosion burst and a pooled
 * explosion sound, breaks the block into its shatter object if one is set, and parks it far out,
 * with _Active making sure this happens once.
 */
using UnityEngine;

public class Block : MonoBehaviour
{

    string _AntimatterTag = "ANTIMATTER";

    private Transform _Transform;

    private Player _Player;

    /// <summary>
    /// Cleared by Kill; both callers check it, so a block is destroyed at most once.
    /// </summary>
    bool _Active = true;

    private Damage _Damage;

    public Emitter _ExplosionEmitter;

    private AudioSource _Audio;
    private ExplosionPool _ExplosionPool;
    private Vector3 _FarOut;

    public Shatter _Shatter;

    // Use this for initialization
    void Start()
    {
        _Transform = GetComponent<Transform>();

        _Player = GameObject.Find("Player").GetComponent<Player>();
        _Audio = GetComponent<AudioSource>();
        _ExplosionPool = GameObject.Find("ExplosionPool").GetComponent<ExplosionPool>();
        _FarOut = new Vector3(999999, 999999, 999999); // Far Out

        _Damage = GameObject.Find("Damage").GetComponent<Damage>();
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame, so at level end every remaining block breaks, and _Active stops Kill
        // from repeating on later frames.
        if (_Damage.IsLevelOver() && _Active)
        {
            Kill();
        }
    }

    /// <summary>
    /// Any tag other than antimatter, bullets included, leaves the block untouched.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        // Checks _Active, so the parked block is not killed again by antimatter parked at the same point.
        if (other.tag == _AntimatterTag && _Active)
        {
            Kill();
        }
    }

    private void Kill()
    {
        // Nine particles, one at the centre at once and eight offset by 1 to 5 units along x or z
        // after 0.5 seconds.
        _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y, _Transform.position.z, 0);
        _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x - Random.Range(1f, 5f), _Transform.position.y, _Transform.position.z, 0.5f);
        _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x + Random.Range(1f, 5f), _Transform.position.y, _Transform.position.z, 0.5f);
        _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y, _Transform.position.z - Random.Range(1f, 5f), 0.5f);
        _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y, _Transform.position.z + Random.Range(1f, 5f), 0.5f);
        _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x - Random.Range(1f, 5f), _Transform.position.y, _Transform.position.z, 0.5f);
        _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x + Random.Range(1f, 5f), _Transform.position.y, _Transform.position.z, 0.5f);
        _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y, _Transform.position.z - Random.Range(1f, 5f), 0.5f);
        _ExplosionEmitter.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y, _Transform.position.z + Random.Range(1f, 5f), 0.5f);

        // The shatter object is aligned and triggered before the block moves away, so the pieces
        // appear where it stood.
        if (_Shatter != null)
        {
            _Shatter._Transform.position = _Transform.position;
            _Shatter._Transform.localEulerAngles = _Transform.localEulerAngles;
            _Shatter._Transform.localScale = _Transform.localScale;
            _Shatter.DoShatter();
        }

        _Active = false;
        _Transform.position = _FarOut;

        _Audio.clip = _ExplosionPool.GetExplosion();
        _Audio.Play();
    }
}
