using UnityEngine;

public class PowerUpSpawn : MonoBehaviour
{
	public PowerUp[] _PowerUps;

	/// <summary>
	/// Places the first idle pickup at vPosition; returns false and places nothing when all are live.
	/// </summary>
	public bool SpawnPowerUp(Vector3 vPosition)
	{
		for (int i = 0; i < _PowerUps.Length; i++)
		{
			if (_PowerUps[i].IsActive() == false)
			{
				_PowerUps[i].Spawn(vPosition);
				return true;
			}
		}
		return false;
	}
}
