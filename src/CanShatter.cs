/*
 * Swaps an object for its broken-apart version on demand. Start hides the shatter object.
 * DoShatter copies the object's position, rotation and scale onto it and shows it, sets off an
 * explosion burst, parks the original far out and plays a pooled explosion sound.
 */
using UnityEngine;

public class CanShatter : MonoBehaviour
{

    public GameObject _Shatter;
    private Transform _ShatterTrans;
    private Transform _Transform;

    public Emitter _Explosion;

    private AudioSource _Audio;
    private ExplosionPool _ExplosionPool;

    private Vector3 _FarOut;

    // Use this for initialization
    void Start()
    {
        _Transform = GetComponent<Transform>();

        _ShatterTrans = _Shatter.GetComponent<Transform>();
        // Hidden until DoShatter shows it, so the pieces are never visible beside the intact
        // object.
        _Shatter.SetActive(false);

        _Audio = GetComponent<AudioSource>();
        _ExplosionPool = GameObject.Find("ExplosionPool").GetComponent<ExplosionPool>();
        _FarOut = new Vector3(999999, 999999, 999999); // Far Out
    }

    /// <summary>
    /// Needs Start to have run first, since it uses the transforms cached there.
    /// </summary>
    public void DoShatter()
    {
        // The pose is copied before the original moves, so the pieces take its place exactly.
        _ShatterTrans.position = _Transform.position;
        _ShatterTrans.localEulerAngles = _Transform.localEulerAngles;
        _ShatterTrans.localScale = _Transform.localScale;
        _Shatter.SetActive(true);
        // Thirteen particles, one at the centre at once and twelve offset by 1 to 5 units along x
        // or z after 0.5 seconds.
        _Explosion.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y, _Transform.position.z, 0);
        _Explosion.OneShotOneParticleWithDelay(_Transform.position.x - Random.Range(1f, 5f), _Transform.position.y, _Transform.position.z, 0.5f);
        _Explosion.OneShotOneParticleWithDelay(_Transform.position.x + Random.Range(1f, 5f), _Transform.position.y, _Transform.position.z, 0.5f);
        _Explosion.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y, _Transform.position.z - Random.Range(1f, 5f), 0.5f);
        _Explosion.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y, _Transform.position.z + Random.Range(1f, 5f), 0.5f);
        _Explosion.OneShotOneParticleWithDelay(_Transform.position.x - Random.Range(1f, 5f), _Transform.position.y, _Transform.position.z, 0.5f);
        _Explosion.OneShotOneParticleWithDelay(_Transform.position.x + Random.Range(1f, 5f), _Transform.position.y, _Transform.position.z, 0.5f);
        _Explosion.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y, _Transform.position.z - Random.Range(1f, 5f), 0.5f);
        _Explosion.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y, _Transform.position.z + Random.Range(1f, 5f), 0.5f);
        _Explosion.OneShotOneParticleWithDelay(_Transform.position.x - Random.Range(1f, 5f), _Transform.position.y, _Transform.position.z, 0.5f);
        _Explosion.OneShotOneParticleWithDelay(_Transform.position.x + Random.Range(1f, 5f), _Transform.position.y, _Transform.position.z, 0.5f);
        _Explosion.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y, _Transform.position.z - Random.Range(1f, 5f), 0.5f);
        _Explosion.OneShotOneParticleWithDelay(_Transform.position.x, _Transform.position.y, _Transform.position.z + Random.Range(1f, 5f), 0.5f);

        // The original is parked out of play rather than destroyed or disabled.
        _Transform.position = _FarOut;

        _Audio.clip = _ExplosionPool.GetExplosion();
        _Audio.Play();
    }
}
