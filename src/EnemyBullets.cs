using UnityEngine;

public class EnemyBullets : MonoBehaviour {

	public  EnemyBullet[] _Bullets; 

	public bool FireBullet(Vector3 vPosition)
	{
		// Reuses the first inactive bullet in array order, so lower indices are preferred.
		for (int i = 0; i < _Bullets.Length; i++) {
		 if (_Bullets[i].IsActive() == false)
            {
                _Bullets[i].Fire(vPosition);
                
                return true;
            }
        }
        // Every pooled bullet is active, or the array is empty, so nothing fires.
        return false;
    }
}
