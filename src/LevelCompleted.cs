/*
 * Slides the object along x from _StartX to _EndX after LevelComplete is called, keeping the y and
 * z it had at Start. _T rises by _Speed per second and is clamped at 1, which ends the slide.
 * While sliding with _LevelComplete set, PowerUpVoice.LevelComplete is called every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelCompleted : MonoBehaviour 
{
	// Components.
	private Transform _Transform;

	private Vector3 _Position;

	public float _StartX;
	public float _EndX;

	private float _T;
	public float _Speed;

	public bool _LevelComplete = true;

	private bool _Active;

	private PowerUpVoice _Voice;

	// Use this for initialization
	void Start() 
	{
		_Transform = GetComponent<Transform>();

		_Position = _Transform.position;
		_Position.x = _StartX;
		_T = 0.0f;

		_Voice = GameObject.Find("PowerUpVoice").GetComponent<PowerUpVoice>();
	}

	// Update is called once per frame
	void Update() 
	{
		if (_Active == false)
		{
			return;
		}

		if (_LevelComplete == true)
		{
			_Voice.LevelComplete();
		}

		// With _Speed 0.5 the slide takes 2 seconds.
		_T += _Speed * Time.deltaTime;

		if (_T > 1.0f)
		{
			_T = 1.0f;
			_Active = false;
		}

		_Position.x = Easing.Linear(_T, _StartX, _EndX, 1.0f);

		_Transform.position = _Position;
	}

	public void LevelComplete()
	{
		_Active = true;
	}
}
