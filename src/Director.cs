/*
 * Per-scene manager that sets up audio, display settings and play-area limits, and drives the
 * debris pieces. In Awake it resumes the music from a static bookmark (except on the title scene),
 * restores volumes and resolution from PlayerPrefs and writes defaults for any missing keys. It
 * also measures the visible play area. Each frame it ages registered Debris once enough are active
 * and picks a random global bullet colour. Static fields hold the music position, the current
 * AudioSource and the pause flag across scene loads.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Audio;
using TMPro;

public class Director : MonoBehaviour
{
	/// <summary>
	/// Reassigned by every Director's Awake, so the static methods act on the current scene's music
	/// source.
	/// </summary>
	private 			static AudioSource		_Audio = null;
	/// <summary>
	/// Survives scene loads: BookMarkAudio writes it, NewGame zeroes it and Awake applies it.
	/// </summary>
	private 			static float			_AudioTime;
	public 				float					_Roll;
	public 				bool					_IsTitle;
	public 				AudioMixer				_Mixer;
	private 			float					_MusicVolume = 1.0f;
	private 			float					_SFXVolume = 1.0f;

	private 			static bool				_Pause;

	/// <summary>
	/// Every piece passed to AddDebris; entries are never removed, and _DeadCount counts the
	/// DoDebris calls that returned false.
	/// </summary>
	private 			List<Debris>			_Debris;
	private 			int						_DebrisIndex;
	public 				int						_MaxDebris;
	public 				float					_DebrisTimeMin = 1.0f;
	public 				float					_DebrisTimeMax = 10.0f;
	public 				float					_DebrisScaleSpeed = 0.5f;
	public 				TextMeshProUGUI			_DebrisCount;
	public 				TextMeshProUGUI			_DebrisIndexText;
	public 				TextMeshProUGUI			_DebrisActive;
	private 			int						_DeadCount;
	private 			Vector4					_BulletColour;
	private 			float					_ZLimit;
	private 			float					_XLimit;

	private void		Awake()
	{
		Cursor.visible = false;

		_Audio = GetComponent<AudioSource>();
		if (_IsTitle == false)
		{
			_Audio.Stop();
			_Audio.time = _AudioTime;
			_Audio.Play();
		}

		if (PlayerPrefs.HasKey("MusicVolume-1"))
		{
			_MusicVolume = PlayerPrefs.GetFloat("MusicVolume-1");
			Debug.Log("MusicVolume found = " + _MusicVolume);
		}
		else
		{
			_MusicVolume = 1.0f;
			PlayerPrefs.SetFloat("MusicVolume-1", 1.0f);
			Debug.Log("MusicVolume not found");
		}

		if (PlayerPrefs.HasKey("SFXVolume-1"))
		{
			_SFXVolume = PlayerPrefs.GetFloat("SFXVolume-1");
			Debug.Log("SFXVolume found = " + _SFXVolume);
		}
		else
		{
			_SFXVolume = 1.0f;
			PlayerPrefs.SetFloat("SFXVolume-1", 1.0f);
			Debug.Log("SFXVolume not found");
		}

		int		iWidth;
		int		iHeight;
		bool	bFullScreen;
		int		iFullScreen;
		// Set if any of the three display keys existed; the settings are then applied, with any
		// missing key taken from the current screen, but only when they differ from it.
		bool	bFound = false;
		if (PlayerPrefs.HasKey("WIDTH"))
		{
			iWidth = PlayerPrefs.GetInt("WIDTH");
			bFound = true;
		}
		else
		{
			iWidth = Screen.width;
			PlayerPrefs.SetInt("WIDTH", iWidth);
		}

		if (PlayerPrefs.HasKey("HEIGHT"))
		{
			iHeight = PlayerPrefs.GetInt("HEIGHT");
			bFound = true;
		}
		else
		{
			iHeight = Screen.height;
			PlayerPrefs.SetInt("HEIGHT", iHeight);
		}

		if (PlayerPrefs.HasKey("FULLSCREEN"))
		{
			iFullScreen = PlayerPrefs.GetInt("FULLSCREEN");
			bFound = true;

			if (iFullScreen == 1)
			{
				bFullScreen = true;
				Debug.Log("PLAYERPREFS = FULLSCREEN");
			}
			else
			{
				bFullScreen = false;
				Debug.Log("PLAYERPREFS = WINDOWED");
			}
		}
		else
		{
			bFullScreen = Screen.fullScreen;
			if (bFullScreen == true)
			{
				iFullScreen = 1;
				PlayerPrefs.SetInt("FULLSCREEN", 1);
				Debug.Log("NO PLAYERPREFS = FULLSCREEN");
			}
			else
			{
				iFullScreen = 0;
				PlayerPrefs.SetInt("FULLSCREEN", 0);
				Debug.Log("NO PLAYERPREFS = WINDOWED");
			}
		}

		if (bFound == true)
		{
			Debug.Log("SET width = " + iWidth + " height = " + iHeight + " fullscreen = " + bFullScreen);
			if (iWidth != Screen.width || iHeight != Screen.height || bFullScreen != Screen.fullScreen)
			{
				Screen.SetResolution(iWidth, iHeight, bFullScreen);
			}
		}

		// Maps the 0 to 1 volume linearly onto -80 to 0 dB, so 0.5 gives -40 dB.
		_Mixer.SetFloat("MusicVolume", Mathf.Lerp(-80.0f, 0.0f, _MusicVolume));
		_Mixer.SetFloat("SFXVolume", Mathf.Lerp(-80.0f, 0.0f, _SFXVolume));
		PlayerPrefs.Save();

		_Debris = new List<Debris>();
		_BulletColour = new Vector4(0.0f, 0.0f, 0.0f, 1.0f);
		// The bottom-left screen corner at 37.3 units from the camera, in world space; its
		// absolute x and z become the limits returned by GetXLimit and GetZLimit.
		Vector3		vCorner = Camera.main.ScreenToWorldPoint(new Vector3(0.0f, 0.0f, 37.3f));
		_XLimit = Mathf.Abs(vCorner.x);
		_ZLimit = Mathf.Abs(vCorner.z);

		Debug.Log("X limit = " + _XLimit + " Z limit = " + _ZLimit);
	}



	private void Start()
	{
		if (SteamManager.Initialized) 
		{
			string name = Steamworks.SteamFriends.GetPersonaName();
			Debug.Log("Steam name = " + name);
			Debug.Log("Language = " + Steamworks.SteamApps.GetCurrentGameLanguage());
		}
	}


	private void		Update () 
	{
		if (_DebrisCount != null)
		{
			_DebrisCount.text = "Debris count = " + _Debris.Count;
			_DebrisIndexText.text = "Dead count  = " + _DeadCount;
			_DebrisActive.text = "Debris active = " + (_Debris.Count - _DeadCount);
		}

		// Pieces only age while the active count is at least _MaxDebris: with a cap of 50 and 49
		// active, none shrink.
		int 	i = _Debris.Count - _DeadCount;

		if (i >= _MaxDebris)
		{
			float	fTimeDelta = Time.deltaTime;
			for (i = 0; i < _Debris.Count; i++)
			{
				if (_Debris[i]._Dead == false)
				{
					if (_Debris[i].DoDebris(fTimeDelta) == false)
					{
						_DeadCount += 1;
					}
				}
			}
		}
		// A new random opaque colour every frame, shared by all shaders reading _BulletColour.
		_BulletColour.x = Random.Range(0.0f, 1.0f);
		_BulletColour.y = Random.Range(0.0f, 1.0f);
		_BulletColour.z = Random.Range(0.0f, 1.0f);
		Shader.SetGlobalVector("_BulletColour", _BulletColour);
	}

	public static void	BookMarkAudio()
	{
		// Called before a scene load so the next non-title Director can resume the music here.
		_AudioTime = _Audio.time;
	}

	public static void	PlayAudioFromBookmark()
	{
		_Audio.time = _AudioTime;
	}

	public static void NewGame()
	{
		// Makes the next non-title scene start its music from the beginning.
		_AudioTime = 0.0f;
	}

	public static void	Pause()
	{
		_Pause = true;
	}

	public static void	UnPause()
	{
		_Pause = false;
	}

	public static bool	IsPaused()
	{
		return _Pause;
	}

	public float	GetDebrisTimeMin()
	{
		return _DebrisTimeMin;
	}

	public float	GetDebrisTimeMax()
	{
		return _DebrisTimeMax;
	}

	public float	GetDebrisScaleSpeed()
	{
		return _DebrisScaleSpeed;
	}

	public void		AddDebris(Debris pDebris)
	{
		_Debris.Add(pDebris);

	}

	public float GetXLimit()
	{
		return _XLimit;
	}

	public float GetZLimit()
	{
		return _ZLimit;
	}
}
