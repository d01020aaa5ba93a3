using UnityEngine;

/// <summary>
/// Channel settings of an AI wave emitter; WaveModifier rewrites them.
/// </summary>
public class AIEmitter : MonoBehaviour
{
	public int		_ChannelCount;
	public float	_ChannelInterval;
}
