/*
 * When the object named Player enters, sets the linked AIEmitter's channel count and interval to
 * _Count and _Time.
 */
using UnityEngine;

public class WaveModifier : MonoBehaviour 
{
	public	AIEmitter	_AIEmitter;
	public	int			_Count;
	public	float		_Time;
	
	void OnTriggerEnter( Collider other )
	{
		if( other.name == "Player" )
		{
			_AIEmitter._ChannelCount = _Count;
			_AIEmitter._ChannelInterval = _Time;
		}
	}
}
