/*
 * Once an object named Player enters, disables its own collider so it fires only once, then calls
 * Trigger on each entry in _AI1.
 */
using UnityEngine;

public class Trigger : MonoBehaviour 
{
	public AI1[]	_AI1;
	Collider		_Collider;
	
	void Start()
	{		
		_Collider = GetComponent<Collider>();
	}
	
	void OnTriggerEnter( Collider other )
	{
		if( other.name != "Player" )
		{
			return;
		}
		
		_Collider.enabled = false;

		if( _AI1.Length == 0 )
		{
			return;
		}
		
		for( int loop = 0; loop < _AI1.Length; loop++ )
		{
			_AI1[ loop ].Trigger();
		}
	}
}
