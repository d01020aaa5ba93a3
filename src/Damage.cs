/*
 * Runs the level's end sequence once every shield generator reports off while the player is alive.
 * Over the following frames it shakes the level geometry harder and harder, disables the emitters
 * and swaps in the shatter mesh with explosions. It then counts a kill-percentage bonus into the
 * score and finally fades the screen and HUD out before loading another scene. Each phase is gated
 * by a _DamageLevel threshold (0.05, 0.2, 0.3) plus a one-shot bool, so it runs once. The same
 * Update fades the screen and HUD in at scene start, and FadeOut and EndGame start the fade out
 * that ends the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class Damage : MonoBehaviour
{
	private Player		_Player;
	/// <summary>
	/// Progress of the end sequence: grows by _DamageSpeed per second once _DoDamage is set, is
	/// held at 1.0 during the bonus count and also scales the shake amplitude.
	/// </summary>
	private float		_DamageLevel;
	public Transform	_LevelGeometry;
	/// <summary>
	/// Rest position of the level geometry captured in Start; every shake frame offsets from this
	/// rather than from the last frame, so the geometry never drifts away.
	/// </summary>
	private Vector3		_LevelPosition;
	private Vector3		_NewLevelPosition;
	public float 		_DamageScale;
	public float		_DamageSpeed;
	private bool		_DoDamage;
	public SignalGenerator[]	_Shields;
	public Emitter		_DamageEmitter;
	/// <summary>
	/// Bounds for the random positions of the 40 explosions fired at the moment of the shatter.
	/// </summary>
	public float		_LowerX, _HigherX;
	public float		_LowerY, _HigherY;
	public float		_LowerZ, _HigherZ;
	public float		_DamageParticleDelay;
	private float		_DamageParticleTime;
	private bool		_FadeIn;
	private bool		_FadeOut;
	/// <summary>
	/// Rises 0 to 1 while _FadeIn and falls 1 to 0 while _FadeOut, one unit per second, and drives
	/// the global _ScreenFade value and every HUD alpha.
	/// </summary>
	private float		_FadeAmount;
	/// <summary>
	/// Only consulted when the level is not complete: true reloads the current scene, false loads
	/// "GameLost".
	/// </summary>
	private bool		_Replay;
	private bool		_LevelComplete;
	public string 		_NextLevel;
	/// <summary>
	/// _Colour carries a byte alpha for the TextMeshPro text and _Colour1 a float alpha for the
	/// Images; both stay white and only their alpha changes.
	/// </summary>
	private Color32		_Colour;
	private Color		_Colour1;
	public TextMeshProUGUI[]	_Text;
	public Image		_ScoreBar;
	public Image		_Life1, _Life2, _Life3, _Life4, _Life5, _Life6;
	public Image		_SpeedBoost, _RapidFire, _Drone, _ReverseFire, _VerticalFire, _Antimatter, _Seeker, _Shield;
	public Image		_SeekerTimer;
	public Image		_SpeedBoostCount, _RapidFireOn, _DroneCount, _ReverseFireOn, _VerticalFireOn, _AntimatterOn, _ShieldsOn;
	public Image		_Help1;
	private AudioSource	_Audio;
	private ExplosionPool		_ExplosionPool;
	public LevelCompleted		_LevelCompleted;
	private bool		_ShatterVisible;
	private bool		_EmittersDisabled;
	private bool		_SecondBlastParticles;
	public GameObject	_MainMesh;
	public GameObject	_ShatterMesh;
	private Transform	_ShatterTransform, _MainTransform;
	public Emitter[]	_Emitters;
	public Emitter		_LevelExplosions;
	private bool		_DisplayBonusText;
	private int			_AICount, _AIKilled;
	/// <summary>
	/// Whole-number kill percentage, truncated: 7 kills out of 9 gives 0.777, so 77.
	/// </summary>
	private int			_PercentageAIKilled;
	public TextMeshProUGUI	_OCDText1, _OCDText2, _OCDAmount, _OCDPoints;
	public Image		_OCDBar;
	private float 		_OCDBarFadeInAmount;
	private bool		_OCDTotal;
	/// <summary>
	/// Percent counted so far in the bonus display; it climbs one step per tick up to
	/// _PercentageAIKilled.
	/// </summary>
	private int			_OCDAmountCountIn;
	private float		_OCDAmountCountInTime;
	public float		_OCDAmountCountInTimeDelay;
	public AudioSource	_Beep;
	/// <summary>
	/// Seconds to wait after the bonus total before fading out; it is counted down in place.
	/// </summary>
	public float		_FinalFadeOutTime;
	public int			_OCDBonusPoints;
	public CanShatter[]	_ShatterObjects;
	public GameObject[]	_Decals;

	public string		_LevelCompleteAchievement;
	public string		_LevelCompleteAchievement100;

	private Achievements _Achievements;




	private void		Start () 
	{
		// Every scene starts by fading in from a _ScreenFade of 0, with the damage sequence idle.
		_FadeIn 	= true;
		_FadeOut 	= false;
		_FadeAmount = 0.0f;
		_DamageLevel = 0.0f;
		_LevelPosition = _LevelGeometry.position;
		_NewLevelPosition = _LevelPosition;
		Shader.SetGlobalFloat("_ScreenFade", 0.0f);
		_DamageEmitter.Disable();
		// The scene must contain objects named "Player", "Server" and "ExplosionPool";
		// GetComponent on the null that Find returns otherwise throws.
		_Player 	= GameObject.Find("Player").GetComponent<Player>();

		_Achievements = GameObject.Find("Server").GetComponent<Achievements>();

		_Colour 	= new Color32(255,255,255,255);

		_Colour1 	= new Color(1.0f, 1.0f, 1.0f, 1.0f);
		_Audio 		= GetComponent<AudioSource>();
		_ExplosionPool	= GameObject.Find("ExplosionPool").GetComponent<ExplosionPool>();
		// The shatter mesh is optional; without one, Update leaves the main mesh in place at damage
		// 0.2.
		if (_ShatterMesh != null)
		{
			// Copies the main mesh's transform so the hidden shatter mesh lines up with it when
			// swapped in.
			_ShatterTransform	= _ShatterMesh.GetComponent<Transform>();
			_MainTransform 		= _MainMesh.GetComponent<Transform>();
			_ShatterMesh.SetActive(false);
			_ShatterTransform.position 			= _MainTransform.position;
			_ShatterTransform.localEulerAngles 	= _MainTransform.localEulerAngles;
			_ShatterTransform.localScale 		= _MainTransform.localScale;

		}
		_OCDText1.enabled 	= false;
		_OCDText2.enabled 	= false;
		_OCDAmount.enabled 	= false;
		_OCDPoints.enabled 	= false;

		_OCDAmount.text 		= "0%";
		_OCDBarFadeInAmount 	= 0.0f;

	}
		
	/// <summary>
	/// Starts the fade out and cancels any fade-in still running; the scene chosen at the end
	/// depends on _LevelComplete first and bReplay second.
	/// </summary>
	public void FadeOut(bool bReplay)
	{
		_Replay 	= bReplay;
		_FadeOut 	= true;
		_FadeIn 	= false;
	}

	/// <summary>
	/// True from the frame the shields all report off until the scene changes.
	/// </summary>
	public bool IsLevelOver()
	{
		return _DoDamage;
	}

	public void EndGame()
	{
		_Replay		= false;
		_FadeOut 	= true;
		_FadeIn 	= false;

	}

	private void			Update () 
	{
		// Counts the shields that report off; an empty _Shields array counts as all off.
		int i = 0;

		for (int j = 0; j < _Shields.Length; j++)
		{
			if (_Shields[j].IsOff())
			{
				i++;	
			}
		}

		// The _DoDamage check makes this completion step one-shot, and a dead player cannot
		// complete the level.
		if (i == _Shields.Length && _DoDamage == false && _Player.IsDead() == false)
		{
			_DoDamage 		= true;
			_LevelCompleted.LevelComplete();
			_LevelComplete	= true;

			float	fPercentageAIKilled = (float) _AIKilled / (float) _AICount;

			_PercentageAIKilled 			= (int) (fPercentageAIKilled * 100.0f);

			if (_PercentageAIKilled >= 100)
			{
				_Achievements.TriggerAchievement(_LevelCompleteAchievement100);
			}

		}

		if (_DoDamage)
		{
			// With _DamageSpeed 0.5, the level passes 0.2 (shatter) after 0.4 seconds and 0.3
			// (bonus) after 0.6 seconds.
			_DamageLevel += _DamageSpeed * Time.deltaTime;

			if (_DamageLevel > 0.05f && _EmittersDisabled == false)
			{
				_EmittersDisabled = true;
				for (i = 0; i < _Emitters.Length; i++)
				{
					_Emitters[i].Disable();
				}
			}

			if (_DamageLevel > 0.2f && _ShatterVisible == false)
			{
				_ShatterVisible = true;
				if (_ShatterMesh != null)
				{
					_MainMesh.SetActive(false);
					_ShatterMesh.SetActive(true);
					_ShatterTransform.position 			= _MainTransform.position;
					_ShatterTransform.localEulerAngles 	= _MainTransform.localEulerAngles;
					_ShatterTransform.localScale 		= _MainTransform.localScale;
				}

				for (i = 0; i < _ShatterObjects.Length; i++)
				{
					_ShatterObjects[i].DoShatter();
				}

				// Fires 40 one-shot explosions at random points inside the configured box, passing
				// 0.5 as the last argument.
				for (i = 0; i < 40; i++)
				{
					_LevelExplosions.OneShotOneParticleWithDelay(Random.Range(_LowerX, _HigherX), Random.Range(_LowerY, _HigherY), Random.Range(_LowerZ, _HigherZ), 0.5f);
				}
				_Audio.Play();

				for (i = 0; i < _Decals.Length; i++)
				{
					_Decals[i].SetActive(false);
				}

				// The plain completion achievement fires at the shatter, a few frames after the
				// 100% one from the completion step.
				_Achievements.TriggerAchievement(_LevelCompleteAchievement);
			}

			if (_DamageLevel > 0.3f && _OCDTotal == false)
			{

				// Pinning the level to 1.0 each frame fixes the shake at full _DamageScale while
				// the bonus counts; once _OCDTotal is set, the level resumes growing past 1.0.
				_DamageLevel = 1.0f;
				_DisplayBonusText = true;
				_OCDBarFadeInAmount += Time.deltaTime;
				if (_OCDBarFadeInAmount >= 1.0f)
				{
					_OCDBarFadeInAmount = 1.0f;
				}

				_OCDText1.enabled 	= true;
				_OCDText2.enabled 	= true;
				_OCDAmount.enabled 	= true;
				_OCDPoints.enabled 	= true;

				_Colour.a 			= (byte) (255.0f * _OCDBarFadeInAmount);
				_OCDText1.color		= _Colour;
				_OCDText2.color		= _Colour;
				_OCDAmount.color	= _Colour;
				_OCDPoints.color	= _Colour;
				_Colour1.a			= _OCDBarFadeInAmount;
				_OCDBar.color		= _Colour1;

				// Ticks start only after the one-second fade-in; each tick adds one percent and
				// _OCDBonusPoints to the score. At 77% with 10 points per tick, there are 77
				// ticks, and the display ends at "77%" and "770".
				_OCDAmountCountInTime -= Time.deltaTime;
				if (_OCDAmountCountInTime <= 0.0f && _OCDBarFadeInAmount >= 1.0f)
				{
					_OCDAmountCountInTime = _OCDAmountCountInTimeDelay;
					_OCDAmountCountIn++;
					_Player.AddToScore(_OCDBonusPoints, 0);
					// The final tick posts the high score instead of beeping and ends the count.
					if (_OCDAmountCountIn >= _PercentageAIKilled)
					{
						_OCDAmountCountIn 	= _PercentageAIKilled;
						_OCDTotal 			= true;
						_Player.PostHiScore();
					}
					else
					{
						_Beep.Play();
					}
				}
				_OCDAmount.text = string.Empty + _OCDAmountCountIn + "%";
				_OCDPoints.text = string.Empty + _OCDAmountCountIn * _OCDBonusPoints;

				
			}

			if (_OCDTotal)
			{
				// After the total, waits out _FinalFadeOutTime and then fades out; _LevelComplete
				// is set, so that fade loads _NextLevel.
				_FinalFadeOutTime -= Time.deltaTime;
				if (_FinalFadeOutTime < 0.0f)
				{
					_FadeOut = true;
				}
			}

			// Each frame picks a new offset from the rest position, between 0 and _DamageLevel
			// times _DamageScale on each axis, so the offsets are only ever positive.
			_NewLevelPosition 		= _LevelPosition;
			_NewLevelPosition.x 	+= Random.Range(0.0f, _DamageLevel * _DamageScale);
			_NewLevelPosition.y 	+= Random.Range(0.0f, _DamageLevel * _DamageScale);
			_NewLevelPosition.z 	+= Random.Range(0.0f, _DamageLevel * _DamageScale);
			_LevelGeometry.position = _NewLevelPosition;
		}

		if (_FadeIn)
		{
			_FadeAmount += Time.deltaTime;
			if (_FadeAmount >= 1.0f)
			{
				_FadeAmount = 1.0f;
				_FadeIn = false;
			}
			Shader.SetGlobalFloat("_ScreenFade", _FadeAmount);
			_Colour.a 			= (byte) (255.0f * _FadeAmount);
			_Colour1.a 			= (_FadeAmount);

			for (i = 0; i < _Text.Length; i++)
			{
				_Text[i].faceColor 	= _Colour;
			}

			_ScoreBar.color		= _Colour1;
			_Life1.color		= _Colour1;
			_Life2.color		= _Colour1;
			_Life3.color		= _Colour1;
			_Life4.color		= _Colour1;
			_Life5.color		= _Colour1;
			_Life6.color		= _Colour1;
			_SpeedBoost.color	= _Colour1;
			_RapidFire.color	= _Colour1;
			_Drone.color		= _Colour1;
			_ReverseFire.color	= _Colour1;
			_VerticalFire.color	= _Colour1;
			_Antimatter.color	= _Colour1;
			_Seeker.color		= _Colour1;
			_Shield.color		= _Colour1;
			_SeekerTimer.color	= _Colour1;

			_SpeedBoostCount.color	= _Colour1;
			_RapidFireOn.color	= _Colour1;
			_DroneCount.color	= _Colour1;
			_ReverseFireOn.color	= _Colour1;
			_VerticalFireOn.color	= _Colour1;
			_AntimatterOn.color	= _Colour1;
			_ShieldsOn.color	= _Colour1;
			if (_Help1 != null)
			{
				_Help1.color 		= _Colour1;
			}

		}

		// When the fade reaches zero, the music position is bookmarked so that the next scene's
		// Director can resume from it. That scene is _NextLevel after completion, otherwise the
		// current scene on replay or "GameLost".
		if (_FadeOut)
		{
			_FadeAmount -= Time.deltaTime;
			if (_FadeAmount <= 0.0f)
			{
				_FadeAmount = 0.0f;
				_FadeOut = false;

				Director.BookMarkAudio();        

				if (_LevelComplete)
				{
					SceneManager.LoadScene(_NextLevel);
				}
				else 
				{
					if (_Replay)
					{
 						SceneManager.LoadScene(SceneManager.GetActiveScene().name);
					}
					else
					{
						SceneManager.LoadScene("GameLost");
					}
				}	
			}
			Shader.SetGlobalFloat("_ScreenFade", _FadeAmount);
			_Colour.a 			= (byte) (255.0f * _FadeAmount);
			_Colour1.a 			= (_FadeAmount);

			for (i = 0; i < _Text.Length; i++)
			{
				_Text[i].faceColor 	= _Colour;
			}

			_ScoreBar.color		= _Colour1;
			_Life1.color		= _Colour1;
			_Life2.color		= _Colour1;
			_Life3.color		= _Colour1;
			_Life4.color		= _Colour1;
			_Life5.color		= _Colour1;
			_Life6.color		= _Colour1;
			_SpeedBoost.color	= _Colour1;
			_RapidFire.color	= _Colour1;
			_Drone.color		= _Colour1;
			_ReverseFire.color	= _Colour1;
			_VerticalFire.color	= _Colour1;
			_Antimatter.color	= _Colour1;
			_Seeker.color		= _Colour1;
			_Shield.color		= _Colour1;
			_SeekerTimer.color	= _Colour1;

			_SpeedBoostCount.color	= _Colour1;
			_RapidFireOn.color	= _Colour1;
			_DroneCount.color	= _Colour1;
			_ReverseFireOn.color	= _Colour1;
			_VerticalFireOn.color	= _Colour1;
			_AntimatterOn.color	= _Colour1;
			_ShieldsOn.color	= _Colour1;
			if (_Help1 != null)
			{
				_Help1.color 		= _Colour1;
			}

		}

	}

	public void AddToAICount()
	{
		// Each call adds one to the denominator of the kill percentage.
		_AICount += 1;
	}

	public void AddToAIKilled()
	{
		// Each call adds one to the numerator of the kill percentage.
		_AIKilled += 1;
	}


}
