/*
 * In Awake, gives each zoomer in order a start z of _StartZ plus its index times _ZStep.
 */
using UnityEngine;

public class ZoomerSetup : MonoBehaviour 
{
	public float	_StartZ;
	public float	_ZStep;
	
	public ZZoomer[]	_Zoomers;
	
	void Awake()
	{
		float z = _StartZ;
		for( int loop = 0; loop < _Zoomers.Length; loop++ )
		{
			_Zoomers[ loop ]._StartZ = z;
			z += _ZStep;
		}
	}
}
