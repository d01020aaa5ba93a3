/*
 * Rotates its object about the chosen local axes at _Speed degrees per second times _Direction,
 * wrapping each angle into 0 to 360. Stop and Activate pause and resume from the stored angles,
 * and Kill makes the speed decay.
 */
using UnityEngine;

public class Spinner : MonoBehaviour
{
    private Transform _Transform;
    public bool _SpinX;
    public bool _SpinY;
    public bool _SpinZ;
    public float _Speed;
    public float _StartAngleX;
    public float _Direction;
    private Vector3 _Angles;
    public bool _Active;
    private bool _Kill;
    private float _Strength;
    public bool _RandomZAngle;
    public bool _RandomYAngle;

    // Start is called before the first frame update
    void Start()
    {
        _Transform  = GetComponent<Transform>();
		// Starting from the current local rotation keeps the object's placed orientation,
		// optionally with a random z or y angle.
		_Angles     = _Transform.localEulerAngles;
        _Strength   = 0.0f;

        if(_RandomZAngle == true) {
            _Angles.z   = Random.Range(0.0f, 360.0f);
        }
        if(_RandomYAngle == true) {
            _Angles.y   = Random.Range(0.0f, 360.0f);
        }
    }

    void Update()
    {
		if (_Active == false) {
			return;
		}
        _Strength += Time.deltaTime;
        if(_Strength > 1.0f) {
            _Strength = 1.0f;
        }

		if (_SpinX == true) {
			_Angles.x += _Speed * Time.deltaTime * _Direction;
            // A step past the top wraps around, so 355 plus 10 becomes 5.
            if(_Angles.x > 360.0f) {
                _Angles.x -= 360.0f;
            }
            if(_Angles.x < 0.0f) {
                _Angles.x += 360.0f;
            }
        }
		if (_SpinY == true) {
			_Angles.y += _Speed * Time.deltaTime * _Direction;
            if(_Angles.y > 360.0f) {
                _Angles.y -= 360.0f;
            }
            if(_Angles.y < 0.0f) {
                _Angles.y += 360.0f;
            }
		}
		if (_SpinZ == true) {
			_Angles.z += _Speed * Time.deltaTime * _Direction;
            if(_Angles.z > 360.0f) {
                _Angles.z -= 360.0f;
            }
            if(_Angles.z < 0.0f) {
                _Angles.z += 360.0f;
            }
		}

		_Transform.localEulerAngles = _Angles;

        if(_Kill == true) {
            // The decay is applied per frame rather than per second; after 100 frames about 37
            // percent of the speed remains.
            _Speed *= 0.99f;
        }
    }

    public void Activate()
    {
        _Active = true;
    }

    public void Stop()
    {
        _Active = false;
    }

    public void Kill()
    {
        _Kill = true;
    }

    public void KillImmediately()
    {
        // The rotation holds at its current angle while the component keeps running.
        _Speed = 0.0f;
    }
}
