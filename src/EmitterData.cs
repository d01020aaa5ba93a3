using UnityEngine;

/// <summary>
/// Settings asset shared by every Emitter that references it. Emitters copy the fields they change,
/// such as spawn count, and only read the rest.
/// </summary>
[System.Serializable]
public class EmitterData : ScriptableObject {

    //--------------------
    // Environmental effects - Use to spawn particles that start alive at the start of the game. The particles
    // appear in a one-shot mode when the game starts, and randomly respawn at that point instead of a maximum distance
    public bool _IsEnvironmentalEffect;
    public int _NumEnvironmentalParticles;


    //---------------------
    // Spawn count increase over time - Start with one particle and increase the particle count while the emitter is alive
    public bool _SpawnCountIncreaseOverTime;
    /// <summary>
    /// A float, compared against the emitter's integer count, so the first whole number at or above
    /// this value ends growth.
    /// </summary>
    public float _SpawnCountMax;
    /// <summary>
    /// Both fill the same timer: one step is added when elapsed time * _SpawnCountIncreaseSpeed
    /// reaches _SpawnCountDelay.
    /// </summary>
    public float _SpawnCountDelay;
    public float _SpawnCountIncreaseSpeed;
    public int _SpawnCount;

    //-----------------------------------
    // If Looping
    // Time to spawn a new batch of particles in looped mode
    public float _SpawnTime;
    // A time delay before spawning the particles
    public float _SpawnDelay;
    // Randomizes the spawn time by this amount
    public float _SpawnDelayJitter;

    //--------------------
    // The total time to live for the particle (in seconds)
    public float _TTL;
    // Adds a random number to the ttl (in seconds)
    public float _TTLJitter;

    //-----------------------
    // Spawning Plane - an area in which the particles spawn
    //-----------------------
    // Should the particles spawn around the parent - ignores the velocity in this case
    public bool _SpawnAroundParent;
    // Should the particle respawn if it's distance from the parent is greater than this value
    public bool _ReSpawn;
    

    // Spawn Position
    public float _XJitter;
    /// <summary>
    /// Spawn jitter is symmetric: each axis moves by a random value in [-jitter, +jitter].
    /// </summary>
    public float _YJitter;
    public float _ZJitter;
    public float _Scale;
    public float _ScaleSpeed;
    public float _ScaleSpeedJitter;

    //--------------------
    // Velocity
    //--------------------
    public bool _RandomVelocity;
    public float _VX;
    public float _VY;
    public float _VZ;
    public bool _VelocityFromForward;
    public bool _NoVelocity;
    public float _VXJitter;
    public float _VYJitter;
    public float _VZJitter;
    public float _Speed;
    public float _SpeedJitter;

    //--------------------
    // Angle
    //--------------------
    public bool _NoAngle;
    public float _Angle;
    /// <summary>
    /// Angle and angle speed jitters only add, in the range [0, jitter].
    /// </summary>
    public float _AngleJitter;
    public float _AngleSpeed;
    public float _AngleSpeedJitter;
    public bool _RandomAngleDirection;

    //--------------------
    // If this emitter is a looping emitter
    //--------------------
    public bool _Loop;

    //--------------------
    // Spawn emitters in a trail - replaces the velocity once the trail spawns
    //--------------------
    public bool _Trail;
    public int _TrailSize;
    /// <summary>
    /// The extra spawn delay between trail copies, in seconds.
    /// </summary>
    public float _TrailDistance;

    //-------------------------------------
    // Local space
    //-------------------------------------
    public bool _LocalSpace;

    //-----------------------------------------------------
    // Reverse the particle velocity as it reaches it's ttl
    public bool _Reverse;

    //---------------------------------------------------
    // Preload the emitter so it's already playing when the world loads
    //---------------------------------------------------
    public bool _PreWarm;

    //-------------------------------------------------
    // Emitter offset
    //-------------------------------------------------
    public float _OffsetX;
    public float _OffsetY;
    public float _OffsetZ;

    //---------------------------------------
    // OneShot Timing
    //---------------------------------------
    public float _OneShotTime;
    public float _OneShotTimeJitter;

    //---------------------------------------------
    // FlipBook settings
    public bool _FlipBook;
    /// <summary>
    /// The frame count is X * Y, read row by row from the top; both must be above 0.
    /// </summary>
    public int _FlipBookXSize;
    public int _FlipBookYSize;

    //---------------------------------------
    // Single fire - internal
    //---------------------------------------
    public bool _SingleFire;
}
