/*
 * Makes an object trail the player. Each frame it pushes the player's position into a fixed buffer
 * and moves to the oldest entry plus the offset it had from the player at Awake. Enable and
 * Disable only toggle its renderer.
 */
using UnityEngine;

public class Drone : MonoBehaviour
{
	private 				Transform	_PlayerTransform;
	private 				Transform	_Transform;
	private 				Vector3		_Offset;
	public 					int			_TrailSize;
	private 				Vector3[]	_Positions;
	private 				Renderer 	_Renderer;

	private void Awake () 
	{
		_Transform	= GetComponent<Transform>();
		_PlayerTransform = GameObject.Find("Player").GetComponent<Transform>();
		_Offset 	= _Transform.position - _PlayerTransform.position;
		_Renderer 	= GetComponent<Renderer>();
		_Positions 	= new Vector3[_TrailSize];
		for (int i = 0; i < _TrailSize; i++)
		{
			_Positions[i] = _Transform.position;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// _TrailSize must be at least 1. The new position is shifted down in the same frame, so
		// the drone lags _TrailSize minus 2 frames: a size of 10 follows the player's position
		// from 8 frames ago.
		_Positions[_TrailSize - 1] = _PlayerTransform.position;
		for (int i = 1; i < _TrailSize; i++)
		{
			_Positions[i-1].x = _Positions[i].x;
			_Positions[i-1].y = _Positions[i].y;
			_Positions[i-1].z = _Positions[i].z;
		}
		_Transform.position = _Positions[0] + _Offset;		
	}

	public void		Enable()
	{
		_Renderer.enabled = true;
	}

	public void		Disable()
	{
		_Renderer.enabled = false;
	}
}
