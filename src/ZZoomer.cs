/*
 * Moves an object along z from _StartZ at _Speed per second and, once z reaches _ZExplodePoint,
 * blows it up once. The explosion starts thirteen emitter bursts scattered up to 5 units along x
 * or z with delays from 0 to 0.5 seconds, plays a pooled clip, hides the renderer and turns on the
 * _Shatter object posed like the zoomer. ZoomerSetup may set _StartZ in Awake, which runs before
 * this Start reads it.
 */
using UnityEngine;

public class ZZoomer : MonoBehaviour 
{
	Transform		_Transform;
	Vector3			_Position;
	public float	_StartZ;
	public float	_Speed;
	public float	_ZExplodePoint;
	public GameObject	_Shatter;
	Transform			_ShatterTransform;
	
	public Emitter	_ExplosionEmitter;
	AudioSource		_Audio;
	Renderer		_Renderer;
	/// <summary>
	/// Cleared at the explosion; Update then returns at once, so the explosion happens only once.
	/// </summary>
	bool			_Active = true;
	ExplosionPool	_ExplosionPool;
	// Use this for initialization
	void Start () 
	{
		_Transform = GetComponent<Transform>();
		_Position = _Transform.position;
		// Only z comes from _StartZ; x and y keep the placed position.
		_Position.z = _StartZ;
		_Transform.position = _Position;
		_ShatterTransform = _Shatter.GetComponent<Transform>();
		// The shatter object stays hidden until the explosion turns it on.
		_Shatter.SetActive(false);
		_Audio = GetComponent<AudioSource>();
		_Renderer = GetComponent<Renderer>();
		_ExplosionPool = GameObject.Find( "ExplosionPool" ).GetComponent<ExplosionPool>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( _Active == false )
		{
			return;
		}
		
		// With _Speed 10 and _StartZ -50, a _ZExplodePoint of 0 is reached after 5 seconds; a
		// _StartZ already at or past the point explodes on the first frame.
		_Position.z += _Speed * Time.deltaTime;
		_Transform.position = _Position;
		
		if( _Position.z >= _ZExplodePoint )
		{
			_ExplosionEmitter.OneShotOneParticleWithDelay( _Transform.position.x, _Transform.position.y, _Transform.position.z, 0.0f, null );
			_ExplosionEmitter.OneShotOneParticleWithDelay( _Transform.position.x - Random.Range( 1.0f, 5.0f ), _Transform.position.y, _Transform.position.z, 0.1f, null );
			_ExplosionEmitter.OneShotOneParticleWithDelay( _Transform.position.x + Random.Range( 1.0f, 5.0f ), _Transform.position.y, _Transform.position.z, 0.1f, null );
			_ExplosionEmitter.OneShotOneParticleWithDelay( _Transform.position.x, _Transform.position.y, _Transform.position.z - Random.Range( 1.0f, 5.0f ), 0.1f, null );
			_ExplosionEmitter.OneShotOneParticleWithDelay( _Transform.position.x, _Transform.position.y, _Transform.position.z + Random.Range( 1.0f, 5.0f ), 0.1f, null );
			_ExplosionEmitter.OneShotOneParticleWithDelay( _Transform.position.x - Random.Range( 1.0f, 5.0f ), _Transform.position.y, _Transform.position.z, 0.1f, null );
			_ExplosionEmitter.OneShotOneParticleWithDelay( _Transform.position.x + Random.Range( 1.0f, 5.0f ), _Transform.position.y, _Transform.position.z, 0.2f, null );
			_ExplosionEmitter.OneShotOneParticleWithDelay( _Transform.position.x, _Transform.position.y, _Transform.position.z - Random.Range( 1.0f, 5.0f ), 0.2f, null );
			_ExplosionEmitter.OneShotOneParticleWithDelay( _Transform.position.x, _Transform.position.y, _Transform.position.z + Random.Range( 1.0f, 5.0f ), 0.2f, null );
			_ExplosionEmitter.OneShotOneParticleWithDelay( _Transform.position.x - Random.Range( 1.0f, 5.0f ), _Transform.position.y, _Transform.position.z, 0.3f, null );
			_ExplosionEmitter.OneShotOneParticleWithDelay( _Transform.position.x + Random.Range( 1.0f, 5.0f ), _Transform.position.y, _Transform.position.z, 0.3f, null );
			_ExplosionEmitter.OneShotOneParticleWithDelay( _Transform.position.x, _Transform.position.y, _Transform.position.z - Random.Range( 1.0f, 5.0f ), 0.3f, null );
			_ExplosionEmitter.OneShotOneParticleWithDelay( _Transform.position.x, _Transform.position.y, _Transform.position.z + Random.Range( 1.0f, 5.0f ), 0.5f, null );
			_Audio.clip = _ExplosionPool.GetExplosion();
			_Audio.Play();
			// The shatter object takes the zoomer's position, rotation and scale before it is
			// turned on, so it appears where the zoomer was.
			_ShatterTransform.position = _Transform.position;
			_ShatterTransform.localEulerAngles = _Transform.localEulerAngles;
			_ShatterTransform.localScale = _Transform.localScale;
			_Active = false;
			// Only the renderer is hidden; deactivating the object would stop the explosion clip
			// just started on its AudioSource.
			_Renderer.enabled = false;
			_Shatter.SetActive( true );
		}
	}
}
