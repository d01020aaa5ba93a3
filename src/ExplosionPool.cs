using UnityEngine;

/// <summary>
/// Hands out the explosion clips in turn, wrapping at the end, so repeated explosions vary.
/// </summary>
public class ExplosionPool : MonoBehaviour
{
	public AudioClip[]	_Explosions;
	private int			_Index;

	public AudioClip GetExplosion()
	{
		AudioClip Clip = _Explosions[_Index];
		_Index = (_Index + 1) % _Explosions.Length;
		return Clip;
	}
}
