/*
 * Holds a set of Debris pieces, gives each one the configured radius on Start when that radius is
 * positive, and activates all of them together in DoShatter.
 */
using UnityEngine;

public class Shatter : MonoBehaviour
{
    public Transform _Transform;
    public Debris[] _Debris;
    public float _DebrisRadius;
    // Start is called before the first frame update
    void Start()
    {
        _Transform = GetComponent<Transform>();
        if(_DebrisRadius > 0.0f) {
            for (int i = 0; i < _Debris.Length; i++) {
                _Debris[i].SetRadius(_DebrisRadius);
            }
        }
    }

    public void DoShatter()
    {
        for (int i = 0; i < _Debris.Length; i++) {
            _Debris[i].Activate();
        }
    }
}
