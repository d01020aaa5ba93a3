using UnityEngine;

/// <summary>
/// Speaks one clip per power-up and event through this object's AudioSource.
/// </summary>
public class PowerUpVoice : MonoBehaviour
{
	public AudioClip	_SpeedBoost;
	public AudioClip	_RapidFire;
	public AudioClip	_Drone;
	public AudioClip	_ReverseFire;
	public AudioClip	_VerticalFire;
	public AudioClip	_Antimatter;
	public AudioClip	_Seeker;
	public AudioClip	_Shield;
	public AudioClip	_Death;
	public AudioClip	_LevelComplete;
	private AudioSource	_Audio;
	private bool		_LevelCompletePlayed;

	void Awake()
	{
		_Audio = GetComponent<AudioSource>();
	}

	public void SpeedBoost()	{ Say(_SpeedBoost); }
	public void RapidFire()		{ Say(_RapidFire); }
	public void Drone()			{ Say(_Drone); }
	public void ReverseFire()	{ Say(_ReverseFire); }
	public void VerticalFire()	{ Say(_VerticalFire); }
	public void Antimatter()	{ Say(_Antimatter); }
	public void Seeker()		{ Say(_Seeker); }
	public void Shield()		{ Say(_Shield); }
	public void Death()			{ Say(_Death); }

	/// <summary>
	/// LevelCompleted calls this on every frame of the banner slide, so only the first call speaks.
	/// </summary>
	public void LevelComplete()
	{
		if (_LevelCompletePlayed)
		{
			return;
		}
		_LevelCompletePlayed = true;
		Say(_LevelComplete);
	}

	private void Say(AudioClip pClip)
	{
		_Audio.clip = pClip;
		_Audio.Play();
	}
}
