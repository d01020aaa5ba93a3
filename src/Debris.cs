/*
 * A debris piece that stays hidden until Activate shows it and registers it with the Director. The
 * Director then calls DoDebris with the frame time; the piece waits a random lifetime, shrinks to
 * nothing and deactivates, returning false on the frame it dies. Lifetime range and shrink speed
 * come from the Director in Start.
 */
using UnityEngine;

public class Debris : MonoBehaviour
{
	private GameObject		_GameObject;
	private Director		_Director;
	private Transform		_Transform;
	private Rigidbody 		_RB;
	private Renderer 		_Renderer;
	private Vector3			_Scale;
	private float 			_TheScale;
	private float 			_Time;
	private float 			_TimeMin;
	private float 			_TimeMax;
	private float			_ScaleSpeed;
	private SphereCollider	_Collider;
	/// <summary>
	/// Read by the Director to skip pieces that have already shrunk away.
	/// </summary>
	public bool				_Dead;

	private void Start () 					
	{
		_GameObject = gameObject;
		_Director	= GameObject.Find("Director").GetComponent<Director>();
		_Collider   = GetComponent<SphereCollider>();
		_TimeMin	= _Director.GetDebrisTimeMin();
		_TimeMax	= _Director.GetDebrisTimeMax();
		_Time		= Random.Range(_TimeMin, _TimeMax);
		_Transform 	= GetComponent<Transform>();
		_Scale 		= _Transform.localScale;
		_TheScale 	= 1.0f;
		_ScaleSpeed	= _Director.GetDebrisScaleSpeed();
		_RB 			= GetComponent<Rigidbody>();

		_GameObject.SetActive(false);
	}

	public void Activate()
	{
		// A piece that died before comes back with a new lifetime and its full size.
		if (_Dead)
		{
			_Time		= Random.Range(_TimeMin, _TimeMax);
			_TheScale 	= 1.0f;
			_Transform.localScale = _Scale;
		}
		_GameObject.SetActive(true);
		_Director.AddDebris(this);
		_Dead = false;
	}

	public bool DoDebris(float fTimeDelta)
	{
		_Time -= fTimeDelta;
		if (_Time <= 0.0f)
		{
			// Shrinks by the Director's scale speed in units of scale per second.
			_TheScale -= fTimeDelta * _ScaleSpeed;
			if (_TheScale <= 0.0f)
			{
				_GameObject.SetActive(false);
				_Dead = true;
				return false;
			}
			else
			{
				_Transform.localScale = _Scale * _TheScale;
				return true;
			}
		}
		return true;
	}

	public void SetRadius(float fRadius)	
	{
		// Fetches the collider itself, so it works whether or not Start has run.
		_Collider   = GetComponent<SphereCollider>();
		_Collider.radius = fRadius;
	}
}
