/*
 * Spawns particles from a shared pool and fills in each one's life, position, velocity, end point,
 * scale and angle from an EmitterData asset. Update runs one of several modes each frame. An
 * environmental burst is made once in Start. A looping emitter can pre-warm and be culled by
 * distance. Randomly timed one-shot bursts fire around _Parent, and line emitters repeat a
 * straight line between two transforms. Other components can also call the public one-shot, line
 * and laser methods directly. Spawns take a particle from _Particles, which may return null, and
 * most then call LoadParticleSettingsOneShot or LoadParticleSettingsLoop to overwrite the reused
 * particle's fields. Start must run before Update, because it copies the spawn count from
 * _EmitterData and builds the flipbook UV tables.
 */
using UnityEngine;
using UnityEngine.UI;

public class Emitter : MonoBehaviour {
    /// <summary>
    /// Cached in Awake; GetTransform and OnDrawGizmos fetch it again if it is still null.
    /// </summary>
    private Transform _Transform = null;
    /// <summary>
    /// Pool that every spawn path draws from with GetParticle, and with Duplicate for trails; it
    /// must be assigned.
    /// </summary>
    public Particles _Particles = null;
    /// <summary>
    /// Anchor for environmental particles, for randomly timed one-shot bursts and for loop
    /// particles in local space.
    /// </summary>
    public Transform _Parent;

    /// <summary>
    /// Only read when _Culling is true, so it must be set in that case.
    /// </summary>
    public Transform _PlayerTransform = null;
    private float _DistanceToPlayer = 0.0f;
    /// <summary>
    /// Read on every spawn; Start dereferences it unconditionally, so it must be assigned before
    /// the object starts.
    /// </summary>
    public EmitterData _EmitterData = null;
    /// <summary>
    /// Countdown to the next looped batch. It goes negative by the overshoot and is then topped up
    /// by _SpawnTime, so the remainder carries into the next interval.
    /// </summary>
    private float _Time = 0.0f;
    /// <summary>
    /// Once SetVelocity runs, _VX, _VY and _VZ replace the asset's base velocity for new particles;
    /// nothing in this class sets the flag back to false.
    /// </summary>
    private bool _SetVelocity = false;
    private float _VX = 0.0f, _VY = 0.0f, _VZ = 0.0f;
    /// <summary>
    /// When false, Update spawns nothing; Disable clears it and Enable sets it.
    /// </summary>
    public bool _Enabled = false;
    public bool _Culling = false;
    public float _MaxDistanceBeforeCulling = 0.0f;
    /// <summary>
    /// True means the emitter has just become active, after Awake or after being culled, which
    /// makes DoEmitter pre-warm once before normal spawning.
    /// </summary>
    private bool _WasInActive = false;

    private AudioSource _Audio = null;

    // Used for non-looping 'shots'
    public bool _RandomOneShot = false;
    /// <summary>
    /// Upper bound in seconds for the random wait between one-shot bursts; a new wait from 0 to
    /// this value is drawn after every burst.
    /// </summary>
    public float _RandomTimeRange = 0.0f;
    private float _RandomTime = 0.0f;
    /// <summary>
    /// _MinX to _MaxX, with the matching Y and Z pairs, bound a box around _Parent in which each
    /// random one-shot burst is centred.
    /// </summary>
    public float _MaxX = 0.0f;
    public float _MinX = 0.0f;
    public float _MaxY = 0.0f;
    public float _MinY = 0.0f;
    public float _MaxZ = 0.0f;
    public float _MinZ = 0.0f;
    /// <summary>
    /// Scratch vectors that ParticleLine1 refills on every call.
    /// </summary>
    private Vector3 _A = new Vector3(0.0f, 0.0f, 0.0f);
    private Vector3 _B = new Vector3(0.0f, 0.0f, 0.0f);

    /// <summary>
    /// When true, Update spawns lines from _LineStart to _LineEnd instead of running DoEmitter, so
    /// both transforms must be set.
    /// </summary>
    public bool _IsLine = false;
    public Transform _LineStart = null;
    public Transform _LineEnd = null;
    /// <summary>
    /// Particles per unit of length; ParticleLine1 spaces particles 1 / this value apart, so 2
    /// gives a gap of 0.5.
    /// </summary>
    public float _ParticlesPerSegment = 0.0f;
    /// <summary>
    /// Scale of the random extra step between line particles; ParticleLine replaces it with its own
    /// values beyond 3 units along the line.
    /// </summary>
    public float _LineJitterPercentage = 0.0f;
    /// <summary>
    /// Seconds between repeated lines in line mode.
    /// </summary>
    public float _LineSpawnTime = 0.0f;
    private float _LineDelay = 0.0f;

    /// <summary>
    /// Added to the laser end point, lowering it by half a unit before the line length is measured.
    /// </summary>
    private Vector3 _LaserOffset = new Vector3(0.0f, -0.5f, 0.0f);

    /// <summary>
    /// Working copies of the asset's spawn-count settings, so growth during play changes this
    /// emitter's count and not the shared asset.
    /// </summary>
    private bool _SpawnCountIncreaseOverTime = false;
    private float _SpawnIncreaseTime = 0.0f;
    private int _SpawnCount = 0;

    public float _LaserTimeDelay;
    private float _LaserDelay;

    /// <summary>
    /// One entry per flipbook frame, holding the U and V of that frame's corner in the atlas; both
    /// arrays are built in Start.
    /// </summary>
    public float[] _FlipbookU;
    public float[] _FlipbookV;
    public int _FlipBookSize;
    public float _FlipBookSizeF;
    /// <summary>
    /// Width and height of one flipbook frame in UV units.
    /// </summary>
    public float _USize;
    public float _VSize;



    private void Awake()
    {
        // Awake runs before any Start, so the transform and audio source are cached before other
        // components can call Enable, Disable or the spawn methods.
        _Transform = GetComponent<Transform>();
        _Audio = GetComponent<AudioSource>();
        // The emitter begins enabled and flagged as freshly active, so a pre-warmed loop fills in
        // on its first frame.
        _Enabled = true;
        _SetVelocity = false;
        _WasInActive = true;
    }





    // Use this for initialization
    void Start () {
        // The first random one-shot also waits a random 0 to _RandomTimeRange seconds, so emitters
        // sharing settings start out of step.
        if(_RandomOneShot)
        {
            _RandomTime = Random.Range(0.0f, _RandomTimeRange);
        }

        _A = new Vector3(0.0f, 0.0f, 0.0f);
        _B = new Vector3(0.0f, 0.0f, 0.0f);
        _LineDelay = 0.0f;

        _LaserOffset = new Vector3(0.0f, -0.5f, 0.0f);

        // Local vars related to spawn count
        _SpawnCount = _EmitterData._SpawnCount;
        // Copied from the asset; Update may raise _SpawnCount toward _SpawnCountMax.
        _SpawnCountIncreaseOverTime = _EmitterData._SpawnCountIncreaseOverTime;

        // Environmental particles are all spawned once here; Update returns early in this mode, so
        // this emitter emits nothing further.
        if (_EmitterData._IsEnvironmentalEffect)
        {
            DoEnvironmentalParticles();
        }


        if (_EmitterData._FlipBook)
        {
            // Frame count is columns times rows; a 4 x 2 sheet gives 8 frames, each 0.25 wide and
            // 0.5 tall.
            _FlipBookSize = _EmitterData._FlipBookXSize * _EmitterData._FlipBookYSize;
            _FlipBookSizeF = _FlipBookSize;
            _FlipbookU = new float[_FlipBookSize];
            _FlipbookV = new float[_FlipBookSize];

            _USize = 1.0f / _EmitterData._FlipBookXSize;
            _VSize = 1.0f / _EmitterData._FlipBookYSize;

            float U = 0.0f;
            // Frames run left to right from the top row down. V starts one frame below the top
            // edge, and each time a row fills, U returns to 0 and V drops one frame height. A 2 x
            // 2 sheet yields (0, 0.5), (0.5, 0.5), (0, 0), (0.5, 0).
            float V = 1.0f - _VSize;

            int _Xcount = 0;
            int _YCount = 0;
            for (int i = 0; i < _FlipBookSize; ++i )
            {
                _FlipbookU[i] = U;
                _FlipbookV[i] = V;

                _Xcount++;
                U += _USize;
                if(_Xcount >= _EmitterData._FlipBookXSize)
                {
                    U = 0.0f;
                    V -= _VSize;
                    _YCount++;
                    // When the last row is reached, V is set to exactly 0, so float error from the
                    // repeated subtraction cannot leave the bottom row off the sheet edge.
                    if(_YCount == _EmitterData._FlipBookYSize - 1)
                    {
                        V = 0.0f;
                    }
                    _Xcount = 0;
                }
            }
        }
    }
	



	// Update is called once per frame
	void Update () {
		// Disabled emitters skip everything, including spawn-count growth and the line and laser
		// timers.
		if(_Enabled == false)
        {
            return;
        }

        // Environmental particles were created in Start, so there is nothing to do per frame.
        if(_EmitterData._IsEnvironmentalEffect)
        {
            return;
        }

        //----------------------------------
        // Spawn Count Increase
        //----------------------------------
        if(_SpawnCountIncreaseOverTime)
        {
            // With speed 2 and delay 1, the accumulator reaches 1 every 0.5 seconds and adds one
            // particle per batch each time. When the count reaches _SpawnCountMax, growth stops
            // for good.
            _SpawnIncreaseTime += Time.deltaTime * _EmitterData._SpawnCountIncreaseSpeed;
            if(_SpawnIncreaseTime >= _EmitterData._SpawnCountDelay)
            {
                _SpawnCount++;
                _SpawnIncreaseTime = 0.0f;
                if(_SpawnCount >= _EmitterData._SpawnCountMax)
                {
                    _SpawnCountIncreaseOverTime = false;
                }
            }
        }
        

        // Line mode replaces DoEmitter completely, so culling, random one-shots and looping never
        // run for line emitters.
        if (_IsLine == false)
        {
            DoEmitter();
        }
        else
        {
            //-----------------------------------
            // Line spawning
            //-----------------------------------
            _LineDelay -= Time.deltaTime;
            // _LineDelay starts at 0, so the first line spawns on the first enabled frame and then
            // every _LineSpawnTime seconds. Each line is rebuilt from the transforms' current
            // positions, in world space because no parent is passed.
            if(_LineDelay <= 0.0f)
            {
                _LineDelay = _LineSpawnTime;
                ParticleLine1(_LineStart.position.x, _LineStart.position.y, _LineStart.position.z,
                _LineEnd.position.x, _LineEnd.position.y, _LineEnd.position.z, _ParticlesPerSegment, null);
            }
            

            
        }


        
        // _LaserDelay counts down to zero and then stays there.
        _LaserDelay -= Time.deltaTime;
        if(_LaserDelay <= 0.0f)
        {
            _LaserDelay = 0.0f;
        }
        
    }


    /// <summary>
    /// True once growth has brought the per-batch count up to the asset's maximum, or from the
    /// start if the initial count already meets it.
    /// </summary>
    public bool IsEmitterAtMaxSpawnCount()
    {
        if(_SpawnCount >= _EmitterData._SpawnCountMax)
        {
            return true;
        }
        return false;
    }


    private void DoLine()
    {

    }


    private void DoEnvironmentalParticles()
    {
        // Each particle is requested separately, so a pool that runs out just yields fewer
        // particles than _NumEnvironmentalParticles.
        for(int i = 0; i < _EmitterData._NumEnvironmentalParticles; ++i)
        {
            Particle _Particle = _Particles.GetParticle();
            if(_Particle != null)
            {
                SpawnEnvironmentalParticle(_Particle);
            }
        }
    }

    /// <summary>
    /// Fills one particle for the environmental mode. It starts near _Parent within the jitter box,
    /// moves in a random direction whose components are each drawn from -1 to 1, and keeps a
    /// constant scale. It draws from UnityEngine.Random rather than RandomPool for position,
    /// velocity and speed.
    /// </summary>
    public void SpawnEnvironmentalParticle(Particle pParticle)
    {
        //-------------------------------
        // Basic
        //-------------------------------
        pParticle._Life = _EmitterData._TTL + (Random.Range(0.0f, 1.0f) * _EmitterData._TTLJitter);
        // _TTL is the particle's age and _Life its full lifetime, so an age of 0 means freshly
        // born.
        pParticle._TTL = 0.0f;

        //-------------------------------
        // Position
        //-------------------------------
        pParticle._X = _Parent.position.x;
        pParticle._Y = _Parent.position.y;
        pParticle._Z = _Parent.position.z;

        pParticle._X += (Random.Range(-1.0f, 1.0f) * _EmitterData._XJitter);
        pParticle._Y += (Random.Range(-1.0f, 1.0f) * _EmitterData._YJitter);
        pParticle._Z += (Random.Range(-1.0f, 1.0f) * _EmitterData._ZJitter);

        //--------------------------------
        // Velocity
        //--------------------------------
        pParticle._VX = Random.Range(-1.0f, 1.0f);
        pParticle._VY = Random.Range(-1.0f, 1.0f);
        pParticle._VZ = Random.Range(-1.0f, 1.0f);

        pParticle._Speed = _EmitterData._Speed + (Random.Range(0.0f, 1.0f) * _EmitterData._SpeedJitter);

        // For velocity (0.5, 0, -1), life 4 and speed 2, the end point lies 4 units along x and -8
        // along z from the start.
        pParticle._EndX = pParticle._X + (pParticle._VX * (pParticle._Life * pParticle._Speed));
        pParticle._EndY = pParticle._Y + (pParticle._VY * (pParticle._Life * pParticle._Speed));
        pParticle._EndZ = pParticle._Z + (pParticle._VZ * (pParticle._Life * pParticle._Speed));

        //-------------------------------
        // Scale
        //-------------------------------
        pParticle._Scale = _EmitterData._Scale;
        // End scale equals start scale, so environmental particles neither grow nor shrink.
        pParticle._EndScale = _EmitterData._Scale;

        //-------------------------------
        // Angle
        //-------------------------------
        if(_EmitterData._NoAngle == false)
        {
            pParticle._Angle = _EmitterData._Angle + (RandomPool.GetRandom0To1() * _EmitterData._AngleJitter);
            pParticle._AngleSpeed = _EmitterData._AngleSpeed + (RandomPool.GetRandom0To1() * _EmitterData._AngleSpeedJitter);
            if(_EmitterData._RandomAngleDirection)
            {
                // Drawing from 0 to 100 and testing above 50 flips the spin direction for about
                // half of the particles.
                float _RandomAngleDir = Random.Range(0.0f, 100.0f);
                if (_RandomAngleDir > 50.0f)
                {
                    pParticle._AngleSpeed *= -1.0f;
                }
            }
        }
        else
        {
            pParticle._Angle = 0.0f;
            pParticle._AngleSpeed = 0.0f;
        }

        // Special flags
        pParticle._IsAnEnvironmentalParticle = true;
        // The flag tells these apart from loop and one-shot particles, which set it to false;
        // _Emitter links each particle back to this emitter.
        pParticle._Emitter = this;

        pParticle._IsFlipBook = _EmitterData._FlipBook;
    }

    /// <summary>
    /// Per-frame driver for non-line emitters. It checks culling first, then runs either randomly
    /// timed one-shots or the looped path with its one-time pre-warm.
    /// </summary>
    private void DoEmitter()
    {
        if (_Culling == true)
        {
            // Culling is a plain distance test from this emitter to the player. While out of range
            // nothing spawns, and _WasInActive is set so the loop pre-warms again on return.
            float _Distance = Vector3.Distance(_Transform.position, _PlayerTransform.position);
            if(_Distance > _MaxDistanceBeforeCulling)
            {
                // Do culling - not spawn particles
                _WasInActive = true;
                return;
            }
        }


        if(_RandomOneShot)
        {
            // Countdown to the next random burst. When it expires, a new wait is drawn and a full
            // OneShot fires at _Parent plus a random offset inside the Min/Max box.
            _RandomTime -= Time.deltaTime;
            if(_RandomTime <= 0f)
            {
                _RandomTime = Random.Range(0.0f, _RandomTimeRange);
                // Passing _Parent makes OneShot store each position as the offset from _Parent,
                // with _LocalSpace set.
                OneShot(_Parent.position.x + Random.Range(_MinX, _MaxX), _Parent.position.y + Random.Range(_MinY, _MaxY), _Parent.position.z + Random.Range(_MinZ, _MaxZ), _Parent);
            }
            // Random one-shot emitters return here, so they never reach the pre-warm or looping
            // code.
            return;
        }

        // Preload the particles
        if(_WasInActive == true && _EmitterData._PreWarm)
        {
            // This local _Time hides the _Time field for the rest of the block, so pre-warming
            // leaves the loop countdown untouched.
            float _Time = _EmitterData._TTL;
            // With TTL 2 and SpawnTime 0.5 there are 4 batches, whose particles start at ages 2,
            // 1.5, 1 and 0.5, as if the loop had already run a full lifetime. The cast truncates,
            // so TTL 1.2 with SpawnTime 0.5 gives 2 batches.
            int _TotalIterations = (int)(_Time / _EmitterData._SpawnTime);
            for(int i = 0; i < _TotalIterations; ++i)
            {
                for(int b = 0; b < _SpawnCount; ++b)
                {
                    Particle _Particle = _Particles.GetParticle();
                    if(_Particle != null)
                    {
                        LoadParticleSettingsLoop(_Particle);
                        _Particle._TTL = _Time;

                        if(_EmitterData._Trail == true)
                        {
                            // Trail duplicates get extra spawn delays of 0, d, 2d and so on for
                            // _TrailDistance d; size 3 with d 0.1 gives 0, 0.1 and 0.2. The offset
                            // grows even when Duplicate returns null, so the remaining duplicates
                            // keep their spacing.
                            float _TrailOffset = 0.0f;
                            for(int p = 0; p < _EmitterData._TrailSize; ++p)
                            {
                                Particle _TrailParticle = _Particles.Duplicate(_Particle);
                                if(_TrailParticle != null)
                                {
                                    _TrailParticle._SpawnDelay += _TrailOffset;
                                }

                                _TrailOffset += _EmitterData._TrailDistance;
                            }
                        }
                    }
                }
                _Time -= _EmitterData._SpawnTime;
            }
        }

        // Cleared after the pre-warm check, so pre-warming happens only on the first active frame
        // after Awake or after culling.
        _WasInActive = false;

        
        // Non-looping emitters spawn nothing here; they produce particles only through the public
        // one-shot and line methods.
        if(_EmitterData._Loop == true)
        {
            

            // At most one batch spawns per frame, even when a frame is longer than _SpawnTime. Any
            // deficit stays in _Time, so batches catch up over the following frames.
            _Time -= Time.deltaTime;
            if (_Time <= 0.0f)
            {
                _Time += _EmitterData._SpawnTime;
                for (int i = 0; i < _SpawnCount; ++i)
                {
                    Particle _Particle = _Particles.GetParticle();
                    if (_Particle != null)
                    {
                        LoadParticleSettingsLoop(_Particle);



                        if (_EmitterData._Trail == true)
                        {
                            float _TrailOffset = 0.0f;
                            for (int p = 0; p < _EmitterData._TrailSize; ++p)
                            {
                                Particle _TrailParticle = _Particles.Duplicate(_Particle);
                                if (_TrailParticle != null)
                                {
                                    _TrailParticle._SpawnDelay += _TrailOffset;
                                }

                                _TrailOffset += _EmitterData._TrailDistance;
                            }
                        }
                    }
                }

                // Single-fire emitters disable themselves after their first looped batch, which
                // also stops their audio.
                if(_EmitterData._SingleFire)
                {
                    Disable();
                }
            }
        }
	}


    /// <summary>
    /// Editor marker: a red sphere at the emitter and a 3-unit line along its forward axis, the
    /// direction used when _VelocityFromForward is set. The transform is fetched here too because
    /// gizmos can be drawn without Awake having run.
    /// </summary>
    void OnDrawGizmos()
    {
        if (_Transform == null)
        {
            _Transform = GetComponent<Transform>();
        }

        if (_Transform == null)
        {
            return;
        }

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(_Transform.position, 0.5f);
        Gizmos.DrawLine(_Transform.position, _Transform.position + (_Transform.forward * 3.0f));
    }




    /// <summary>
    /// Overrides the asset's base velocity for all later particles; the asset's per-axis jitter is
    /// still added. The override is ignored when _VelocityFromForward is set, and for one-shots
    /// when _NoVelocity is set.
    /// </summary>
    public void SetVelocity(float fVX, float fVY, float fVZ)
    {
        _SetVelocity = true;
        _VX = fVX;
        _VY = fVY;
        _VZ = fVZ;
    }

    /// <summary>
    /// Spawns a burst at the given point as batches of _SpawnCount particles, each batch delayed
    /// one _SpawnTime after the last. The burst lasts _OneShotTime plus a random share of
    /// _OneShotTimeJitter.
    /// </summary>
    public void OneShot(float fX, float fY, float fZ, Transform pParent = null)
    {
        float _Time = _EmitterData._OneShotTime + (RandomPool.GetRandom0To1() * _EmitterData._OneShotTimeJitter);
        // A duration of 1 with _SpawnTime 0.25 gives 4 batches delayed 0, 0.25, 0.5 and 0.75; a
        // duration shorter than _SpawnTime gives none.
        int _TotalIterations = (int)(_Time / _EmitterData._SpawnTime);
        float _SpawnDelay = 0.0f;
        for (int i = 0; i < _TotalIterations; ++i)
        {
            for (int b = 0; b < _SpawnCount; ++b)
            {
                Particle _Particle = _Particles.GetParticle();
                if (_Particle != null)
                {
                    // Position is set before the load call because LoadParticleSettingsOneShot
                    // adds the emitter offset and jitter to it rather than replacing it.
                    if(pParent == null)
                    {
                        _Particle._X = fX;
                        _Particle._Y = fY;
                        _Particle._Z = fZ;
                        LoadParticleSettingsOneShot(_Particle);
                    }
                    else
                    {
                        // With a parent, the stored position is the offset from the parent;
                        // _LocalSpace must be set after the load call, which resets it to false.
                        _Particle._X = fX - pParent.position.x;
                        _Particle._Y = fY - pParent.position.y;
                        _Particle._Z = fZ - pParent.position.z;
                        LoadParticleSettingsOneShot(_Particle);
                        _Particle._LocalSpace = true;
                        _Particle._Parent = pParent;
                    }


                    // The load call leaves _SpawnDelay alone, so it is set here, before
                    // duplicating, so that trail copies start from the batch delay.
                    _Particle._SpawnDelay = _SpawnDelay;


                    if (_EmitterData._Trail == true)
                    {
                        float _TrailOffset = 0.0f;
                        for (int p = 0; p < _EmitterData._TrailSize; ++p)
                        {
                            Particle _TrailParticle = _Particles.Duplicate(_Particle);
                            if (_TrailParticle != null)
                            {
                                _TrailParticle._SpawnDelay += _TrailOffset;
                            }

                            _TrailOffset += _EmitterData._TrailDistance;
                        }
                    }
                }
            }

            _SpawnDelay += _EmitterData._SpawnTime;
        }
    }


    /// <summary>
    /// Single-particle version of OneShot, with no delay, batches or trail.
    /// </summary>
    public void OneShotOneParticle(float fX, float fY, float fZ, Transform pParent = null)
    {
        Particle _Particle = _Particles.GetParticle();
        if (_Particle != null)
        {
            if (pParent == null)
            {
                _Particle._X = fX;
                _Particle._Y = fY;
                _Particle._Z = fZ;
                LoadParticleSettingsOneShot(_Particle);
            }
            else
            {
                _Particle._X = fX - pParent.position.x;
                _Particle._Y = fY - pParent.position.y;
                _Particle._Z = fZ - pParent.position.z;
                LoadParticleSettingsOneShot(_Particle);
                _Particle._LocalSpace = true;
                _Particle._Parent = pParent;
            }

            _Particle._SpawnDelay = 0.0f;
        }
    }

    /// <summary>
    /// As OneShotOneParticle, but the particle waits a random 0 to fMaxDelay seconds; a maximum of
    /// 0 gives no delay.
    /// </summary>
    public void OneShotOneParticleWithDelay(float fX, float fY, float fZ, float fMaxDelay = 0.5f, Transform pParent = null)
    {
        Particle _Particle = _Particles.GetParticle();
        if (_Particle != null)
        {
            if (pParent == null)
            {
                _Particle._X = fX;
                _Particle._Y = fY;
                _Particle._Z = fZ;
                LoadParticleSettingsOneShot(_Particle);
            }
            else
            {
                _Particle._X = fX - pParent.position.x;
                _Particle._Y = fY - pParent.position.y;
                _Particle._Z = fZ - pParent.position.z;
                LoadParticleSettingsOneShot(_Particle);
                _Particle._LocalSpace = true;
                _Particle._Parent = pParent;
            }

            _Particle._SpawnDelay = Random.Range(0.0f, fMaxDelay);
        }
    }

    /// <summary>
    /// Spawns one particle described by its distance along a line instead of a position. _IsLine is
    /// set after loading because the load resets it to false, and _X, _Y and _Z keep whatever the
    /// load produced.
    /// </summary>
    public void OneShotOneParticleLine(float fDistance, Transform pParent, ParticleData pParticleData)
    {
        Particle _Particle = _Particles.GetParticle();
        if (_Particle != null)
        {
            LoadParticleSettingsOneShot(_Particle);

            _Particle._IsLine = true;
            _Particle._DistanceAlongLine = fDistance;
            _Particle._Parent = pParent;
            _Particle._SpawnDelay = 0.0f;
            _Particle._ParticleData = pParticleData;
        }
    }

    

    /// <summary>
    /// Lowers the end point by _LaserOffset and spaces particles along the line, starting from
    /// distance fOffset.
    /// </summary>
    public void DoLaser(Vector3 pStart, Vector3 pEnd, float fOffset, Transform pParent, ParticleData pParticleData)
    {
        Vector3 _Offset = pEnd + _LaserOffset;

        // ParticleLine uses the two points only for their distance, so the offset changes how far
        // the line runs.
        ParticleLine(pStart, _Offset, _ParticlesPerSegment, fOffset, pParent, pParticleData);
    }

    /// <summary>
    /// Like DoLaser, but with no end offset, starting at distance 0 and using the evenly stepped
    /// ParticleLineAI.
    /// </summary>
    public void DoAILaser(Vector3 pStart, Vector3 pEnd, Transform pParent, ParticleData pParticleData)
    {
        ParticleLineAI(pStart, pEnd, _ParticlesPerSegment, 0.0f, pParent, pParticleData);
    }



    /// <summary>
    /// Walks along the line in steps that grow with the distance covered, so particles cluster near
    /// the start.
    /// </summary>
    public void ParticleLine(Vector3 vStart, Vector3 vEnd, float fParticlesPerSegment, float fDistanceOffset, Transform pParent, ParticleData pParticleData)
    {
        float _Distance = Vector3.Distance(vStart, vEnd);
        float _Jitter = 1.0f / fParticlesPerSegment;

        Vector3 _Dir = vEnd - vStart;
        _Dir = _Dir.normalized;
        float pDistanceOffset = fDistanceOffset;
        float _CurDistance = 0.0f;
        float _LineJitterP = _LineJitterPercentage;
        while(_CurDistance < _Distance)
        {
            // Steps are 1/3 below 3 units, then 1 up to 6, 5 up to 9, 10 up to 15, and 40 beyond.
            // Each step adds the random value times a jitter of the same size; below 3 units the
            // jitter is _LineJitterPercentage until a later band replaces it. Without jitter, a
            // 10-unit line gets about nine particles in its first 3 units, three more one unit
            // apart, and one at 6.
            if(_CurDistance < 3.0f)
            {
                _Jitter = 1.0f / 3.0f;
            }
            else if(_CurDistance < 6.0f)
            {
                _Jitter = 1.0f;
                _LineJitterP = 1.0f;
            }
            else if (_CurDistance < 9.0f)
            {
                _Jitter = 5.0f;
                _LineJitterP = 5.0f;
            }
            else if (_CurDistance < 15.0f)
            {
                _Jitter = 10.0f;
                _LineJitterP = 10.0f;
            }
            else
            {
                _Jitter = 40.0f;
                _LineJitterP = 40.0f;
            }
            


            // The distance handed to the particle includes fDistanceOffset, while _CurDistance,
            // which ends the loop, starts from 0.
            OneShotOneParticleLine(pDistanceOffset, pParent, pParticleData);

            float _NextJitter = RandomPool.GetRandom1To1() * _LineJitterP;

            pDistanceOffset += _Jitter + _NextJitter;
            _CurDistance += _Jitter + _NextJitter;
        }
    }

    /// <summary>
    /// Steps are 1 / fParticlesPerSegment plus jitter scaled by _LineJitterPercentage. With 4 per
    /// unit and no jitter, a 2-unit line gets particles at 0, 0.25 and so on up to 1.75, eight in
    /// all.
    /// </summary>
    public void ParticleLineAI(Vector3 vStart, Vector3 vEnd, float fParticlesPerSegment, float fDistanceOffset, Transform pParent, ParticleData pParticleData)
    {
        float _Distance = Vector3.Distance(vStart, vEnd);
        float _Jitter = 1.0f / fParticlesPerSegment;

        Vector3 _Dir = vEnd - vStart;
        _Dir = _Dir.normalized;
        float pDistanceOffset = fDistanceOffset;
        float _CurDistance = 0.0f;
        float _LineJitterP = _LineJitterPercentage;
        while (_CurDistance < _Distance)
        {
            
            OneShotOneParticleLine(pDistanceOffset, pParent, pParticleData);

            float _NextJitter = RandomPool.GetRandom1To1() * _LineJitterP;

            pDistanceOffset += _Jitter + _NextJitter;
            _CurDistance += _Jitter + _NextJitter;
        }
    }

    

    /// <summary>
    /// Places floor(fParticlesPerSegment times length) particles along the line in even steps. A
    /// 5-unit line at 2 per unit gets 10 particles at 0, 0.5 and so on up to 4.5 from the start, so
    /// the end point itself gets none, and a zero-length line gets none.
    /// </summary>
    public void ParticleLine1(float fX, float fY, float fZ, float fX1, float fY1, float fZ1, float fParticlesPerSegment, Transform pParent = null)
    {
        _A.x = fX;
        _A.y = fY;
        _A.z = fZ;

        _B.x = fX1;
        _B.y = fY1;
        _B.z = fZ1;

        float _Distance = Vector3.Distance(_A, _B);
        float _ToSpawn = fParticlesPerSegment * _Distance;
        int _TotalToSpawn = (int)_ToSpawn;
        float _Jitter = 1.0f / fParticlesPerSegment;

        Vector3 _Dir = _B - _A;
        _Dir = _Dir.normalized;

        for(int i = 0; i < _TotalToSpawn; ++i)
        {
            OneShotOneParticle(fX, fY, fZ, pParent);
            fX += (_Dir.x * _Jitter);
            fY += (_Dir.y * _Jitter);
            fZ += (_Dir.z * _Jitter);
        }
    }


    /// <summary>
    /// Resets a pooled particle for one-shot use. Callers must set its position first, and must set
    /// _SpawnDelay and any parent themselves, because this method leaves _SpawnDelay, _T and
    /// _Parent unchanged.
    /// </summary>
    private void LoadParticleSettingsOneShot(Particle pParticle)
    {
        

        //-------------------------------
        // Basic
        //-------------------------------
        pParticle._Life = _EmitterData._TTL + (RandomPool.GetRandom0To1() * _EmitterData._TTLJitter);
        // _TTL is the age and _Life the total lifetime including jitter.
        pParticle._TTL = 0.0f;
        pParticle._IsLine = false;
        pParticle._LocalSpace = false;


        //-------------------------------
        // Position
        //-------------------------------
        pParticle._X += _EmitterData._OffsetX;
        pParticle._Y += _EmitterData._OffsetY;
        pParticle._Z += _EmitterData._OffsetZ;

        pParticle._X += (RandomPool.GetRandom1To1() * _EmitterData._XJitter);
        pParticle._Y += (RandomPool.GetRandom1To1() * _EmitterData._YJitter);
        pParticle._Z += (RandomPool.GetRandom1To1() * _EmitterData._ZJitter);





        //--------------------------------
        // Velocity
        //--------------------------------
        if(_EmitterData._NoVelocity == false)
        {
            // _NoVelocity gives zero velocity; otherwise _VelocityFromForward uses the emitter's
            // forward direction; otherwise a SetVelocity override beats the asset's base velocity.
            // Each non-zero case adds per-axis jitter.
            if (_EmitterData._VelocityFromForward == false)
            {
                if (_SetVelocity)
                {
                    pParticle._VX = _VX + (RandomPool.GetRandom1To1() * _EmitterData._VXJitter);
                    pParticle._VY = _VY + (RandomPool.GetRandom1To1() * _EmitterData._VYJitter);
                    pParticle._VZ = _VZ + (RandomPool.GetRandom1To1() * _EmitterData._VZJitter);
                }
                else
                {
                    pParticle._VX = _EmitterData._VX + (RandomPool.GetRandom1To1() * _EmitterData._VXJitter);
                    pParticle._VY = _EmitterData._VY + (RandomPool.GetRandom1To1() * _EmitterData._VYJitter);
                    pParticle._VZ = _EmitterData._VZ + (RandomPool.GetRandom1To1() * _EmitterData._VZJitter);
                }
            }
            else
            {
                pParticle._VX = _Transform.forward.x + (RandomPool.GetRandom1To1() * _EmitterData._VXJitter);
                pParticle._VY = _Transform.forward.y + (RandomPool.GetRandom1To1() * _EmitterData._VYJitter);
                pParticle._VZ = _Transform.forward.z + (RandomPool.GetRandom1To1() * _EmitterData._VZJitter);
            }
        }
        else
        {
            pParticle._VX = 0.0f;
            pParticle._VY = 0.0f;
            pParticle._VZ = 0.0f;
        }

        //---------------------------------
        // All 
        //--------------------------------
        pParticle._Speed = _EmitterData._Speed + (RandomPool.GetRandom0To1() * _EmitterData._SpeedJitter);

        // Calc end point
        pParticle._EndX = pParticle._X + (pParticle._VX * (pParticle._Life * pParticle._Speed));
        // End point = start + velocity × life × speed; velocity (0, 1, 0), life 2 and speed 3 put
        // it 6 units above the start.
        pParticle._EndY = pParticle._Y + (pParticle._VY * (pParticle._Life * pParticle._Speed));
        pParticle._EndZ = pParticle._Z + (pParticle._VZ * (pParticle._Life * pParticle._Speed));

        //-------------------------------
        // Scale
        //-------------------------------
        pParticle._Scale = _EmitterData._Scale;
        // Scale changes linearly: start 1, scale speed 0.5 and life 2 give an end scale of 2.
        pParticle._ScaleSpeed = _EmitterData._ScaleSpeed + (RandomPool.GetRandom0To1() * _EmitterData._ScaleSpeedJitter);
        pParticle._EndScale = pParticle._Scale + (pParticle._ScaleSpeed * pParticle._Life);

        //-------------------------------
        // Angle
        //-------------------------------
        if(_EmitterData._NoAngle == false)
        {
            pParticle._Angle = _EmitterData._Angle + (RandomPool.GetRandom0To1() * _EmitterData._AngleJitter);
            pParticle._AngleSpeed = _EmitterData._AngleSpeed + (RandomPool.GetRandom0To1() * _EmitterData._AngleSpeedJitter);
            if(_EmitterData._RandomAngleDirection)
            {
                float _RandomAngleDir = Random.Range(0.0f, 100.0f);
                if (_RandomAngleDir > 50.0f)
                {
                    pParticle._AngleSpeed *= -1.0f;
                }
            }
        }
        else
        {
            pParticle._Angle = 0.0f;
            pParticle._AngleSpeed = 0.0f;
        }
        


        // _Reverse and the flipbook flag are copied straight from the asset.
        pParticle._Reverse = _EmitterData._Reverse;

        pParticle._IsAnEnvironmentalParticle = false;
        pParticle._Emitter = this;

        pParticle._IsFlipBook = _EmitterData._FlipBook;
    }

    /// <summary>
    /// Resets a pooled particle for looped and pre-warmed spawning. Unlike the one-shot version, it
    /// sets _SpawnDelay, resets _T and places the particle itself. It also ignores _NoVelocity and
    /// the emitter offset.
    /// </summary>
    private void LoadParticleSettingsLoop(Particle pParticle)
    {
        //-------------------------------
        // Basic
        //-------------------------------
        pParticle._SpawnDelay = _EmitterData._SpawnDelay + (RandomPool.GetRandom0To1() * _EmitterData._SpawnDelayJitter);
        pParticle._Life = _EmitterData._TTL + (RandomPool.GetRandom0To1() * _EmitterData._TTLJitter);
        pParticle._TTL = 0.0f;
        pParticle._IsLine = false;

        pParticle._T = 0.0f;

        //-------------------------------
        // Position
        //-------------------------------
        if(_EmitterData._LocalSpace)
        {
            // In local space the particle sits at _Parent's origin plus jitter and keeps _Parent
            // as its reference. In world space it starts at this emitter's own position, which may
            // differ from _Parent.
            pParticle._LocalSpace = true;
            pParticle._Parent = _Parent;
            pParticle._X = 0.0f;
            pParticle._Y = 0.0f;
            pParticle._Z = 0.0f;
        }
        else
        {
            pParticle._LocalSpace = false;
            pParticle._X = _Transform.position.x;
            pParticle._Y = _Transform.position.y;
            pParticle._Z = _Transform.position.z;
        }
        

        pParticle._X += (RandomPool.GetRandom1To1() * _EmitterData._XJitter);
        pParticle._Y += (RandomPool.GetRandom1To1() * _EmitterData._YJitter);
        pParticle._Z += (RandomPool.GetRandom1To1() * _EmitterData._ZJitter);

        //--------------------------------
        // Velocity
        //--------------------------------
        if (_EmitterData._VelocityFromForward == false)
        {
            if (_SetVelocity)
            {
                pParticle._VX = _VX + (RandomPool.GetRandom1To1() * _EmitterData._VXJitter);
                pParticle._VY = _VY + (RandomPool.GetRandom1To1() * _EmitterData._VYJitter);
                pParticle._VZ = _VZ + (RandomPool.GetRandom1To1() * _EmitterData._VZJitter);
            }
            else
            {
                pParticle._VX = _EmitterData._VX + (RandomPool.GetRandom1To1() * _EmitterData._VXJitter);
                pParticle._VY = _EmitterData._VY + (RandomPool.GetRandom1To1() * _EmitterData._VYJitter);
                pParticle._VZ = _EmitterData._VZ + (RandomPool.GetRandom1To1() * _EmitterData._VZJitter);
            }
        }
        else
        {
            pParticle._VX = _Transform.forward.x + (RandomPool.GetRandom1To1() * _EmitterData._VXJitter);
            pParticle._VY = _Transform.forward.y + (RandomPool.GetRandom1To1() * _EmitterData._VYJitter);
            pParticle._VZ = _Transform.forward.z + (RandomPool.GetRandom1To1() * _EmitterData._VZJitter);
        }

        //---------------------------------
        // All 
        //--------------------------------
        pParticle._Speed = _EmitterData._Speed + (RandomPool.GetRandom0To1() * _EmitterData._SpeedJitter);

        // Calc end point
        pParticle._EndX = pParticle._X + (pParticle._VX * (pParticle._Life * pParticle._Speed));
        pParticle._EndY = pParticle._Y + (pParticle._VY * (pParticle._Life * pParticle._Speed));
        pParticle._EndZ = pParticle._Z + (pParticle._VZ * (pParticle._Life * pParticle._Speed));

        //-------------------------------
        // Scale
        //-------------------------------
        pParticle._Scale = _EmitterData._Scale;
        pParticle._ScaleSpeed = _EmitterData._ScaleSpeed + (RandomPool.GetRandom0To1() * _EmitterData._ScaleSpeedJitter);
        pParticle._EndScale = pParticle._Scale + (pParticle._ScaleSpeed * pParticle._Life);

        //-------------------------------
        // Angle
        //-------------------------------
        if(_EmitterData._NoAngle == false)
        {
            pParticle._Angle = _EmitterData._Angle + (RandomPool.GetRandom0To1() * _EmitterData._AngleJitter);
            pParticle._AngleSpeed = _EmitterData._AngleSpeed + (RandomPool.GetRandom0To1() * _EmitterData._AngleSpeedJitter);
            if(_EmitterData._RandomAngleDirection)
            {
                float _RandomAngleDir = Random.Range(0.0f, 100.0f);
                if (_RandomAngleDir > 50.0f)
                {
                    pParticle._AngleSpeed *= -1.0f;
                }
            }
        }
        else
        {
            pParticle._Angle = 0.0f;
            pParticle._AngleSpeed = 0.0f;
        }
        

        pParticle._Reverse = _EmitterData._Reverse;


        pParticle._IsAnEnvironmentalParticle = false;
        pParticle._Emitter = this;

        pParticle._IsFlipBook = _EmitterData._FlipBook;
    }

    /// <summary>
    /// Only flips the flag and restarts the audio; spawn timers and counts keep their old values.
    /// </summary>
    public void Enable()
    {
        _Enabled = true;
        if(_Audio != null)
        {
            _Audio.Play();
        }
    }

    /// <summary>
    /// Also called by single-fire emitters after their first batch.
    /// </summary>
    public void Disable()
    {
        _Enabled = false;
        if (_Audio != null)
        {
            _Audio.Stop();
        }
    }

    /// <summary>
    /// Fetches the transform on demand, so callers get it even before Awake has cached it.
    /// </summary>
    public Transform GetTransform()
    {
        if(_Transform == null)
        {
            _Transform = GetComponent<Transform>();
        }
        return _Transform;
    }

    /// <summary>
    /// Both draw toggles forward to the pool.
    /// </summary>
    public void DisableDraw()
    {
        _Particles.DisableDraw();
    }

    public void EnableDraw()
    {
        _Particles.EnableDraw();
    }
}
