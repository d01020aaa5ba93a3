using UnityEngine;

/// <summary>
/// Keeps this object at its start offset from the player, after the frame's moves.
/// </summary>
public class PlayerFollower : MonoBehaviour
{
	private Transform	_Transform;
	private Transform	_PlayerTransform;
	private Vector3		_Offset;

	void Start()
	{
		_Transform = GetComponent<Transform>();
		_PlayerTransform = GameObject.Find("Player").GetComponent<Transform>();
		_Offset = _Transform.position - _PlayerTransform.position;
	}

	void LateUpdate()
	{
		_Transform.position = _PlayerTransform.position + _Offset;
	}
}
