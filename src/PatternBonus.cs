/*
 * Sweeps this object once leftward, from its start x to the mirrored x, then snaps it back and
 * stops; Play starts a pass, with its sound only when no pass is running.
 */
using UnityEngine;

public class PatternBonus : MonoBehaviour {

	Transform _Transform;
	float _StartX;
	float _EndX;
	public float _Speed;
	Vector3 _Position;
	bool _Active;
	AudioSource _Audio;

	// Use this for initialization
	void Start () {
	
		_Transform = GetComponent<Transform> ();
		_Position = _Transform.position;
		_StartX = _Position.x;
		// When the start x is negative, the end is positive, so the first moving frame already
		// ends the pass.
		_EndX = - _StartX;
		_Audio = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
	
		if (_Active) {
			_Position.x -= _Speed * Time.deltaTime;
			// With a start x of 20, an end of -20 and a speed of 10, a pass takes 4 seconds.
			if (_Position.x <= _EndX) {
				_Position.x = _StartX;
				_Active = false;
			}
			_Transform.position = _Position;
		}
	}

	public void Play() {
		if (_Active == false) {
			_Audio.Play();
		}
		_Active = true;
	}
}
