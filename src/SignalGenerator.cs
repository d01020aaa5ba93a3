/*
 * Runs a hackable device: while the player stands in its trigger, hacking progress rises and mines
 * spawn near it from a pool. Progress is kept when the player leaves, so hacking resumes where it
 * stopped. At full progress the device shatters, plays its sound once and fades its shield over
 * one second. It then switches off for good, and from that point Update and the triggers do
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignalGenerator : MonoBehaviour
{
	private Transform _Transform;
	private Player _Player;
	private UIFader _Fader;
    public Image _HackingBar;
    public float _HackingSpeed;
    private bool _Hacking;
    private float _CurrentHackingTime;
    private bool _Disabled;
    private float _DisabledTime;
    public Renderer _Shield;
    private Material _ShieldMaterial;
    private bool _Off;

    public Mine[] _Mines;
    public float _MineSpawnDelay;
    private float _CurrentMineTime;
    public float _MineSpawnDistance;
    public float _MineSpawnMinX;
    public float _MineSpawnMaxX;

    private AudioSource _Audio;
    private bool _DisabledSoundPlayed;
    private string _BulletTag = "BULLET";
    private string _PlayerTag = "PLAYER";
    private ComputerSound _ComputerSound;
    public CanShatter _Shatter;

    private void Start()
    {
        _Transform      = GetComponent<Transform>();
        _Player         = GameObject.Find("Player").GetComponent<Player>();
        _Fader          = GameObject.Find("UIFader").GetComponent<UIFader>();
        _ShieldMaterial = _Shield.material;
        _Audio          = GetComponent<AudioSource>();
        _ComputerSound  = GameObject.Find("ComputerSound").GetComponent<ComputerSound>();
    }

    private void Update()
    {
        if(_Off == true) {
            return;
        }

        // While the player is dead, this stops hacking and fades the UI out on every frame.
        if(_Player.IsDead() == true) {
            _Hacking    = false;
            _Fader.FadeOut();
            if(_ComputerSound != null) {
                _ComputerSound.Leave();
            }
        }

        if(_Hacking && _Disabled == false) {
            // Progress climbs by _HackingSpeed per second, so a speed of 0.25 fills the bar in 4
            // seconds.
            _CurrentHackingTime += _HackingSpeed * Time.deltaTime;
            _HackingBar.fillAmount = _CurrentHackingTime;

            // Handle mines.
            _CurrentMineTime -= Time.deltaTime;
            if (_CurrentMineTime <= 0.0f) {
                _CurrentMineTime = _MineSpawnDelay;
                if(_Player.IsDead() == false) {
                    SpawnMine();
                }
            }
        }

        if(_CurrentHackingTime > 1.0f) {
            // Clamping to exactly 1 makes the check fail from the next frame on, so the shatter
            // and Leave calls run only once.
            _CurrentHackingTime = 1.0f;
            _Disabled           = true;
			if(_Shatter != null) {
				_Shatter.DoShatter();
			}
			if(_ComputerSound != null) {
				_ComputerSound.Leave();
			}
        }

        if(_Disabled == true) {
            if(_DisabledSoundPlayed == false) {
                _Audio.Play();
                _DisabledSoundPlayed = true;
            }
			_DisabledTime += Time.deltaTime;
			// _DisabledTime goes from 0 to 1 over one second, which drives the shield's _Fade
			// value from 1 down to 0.
			if(_DisabledTime > 1.0f) {
				_DisabledTime   = 1.0f;
				_Fader.FadeOut();
				_Off            = true;
			}
            _ShieldMaterial.SetFloat("_Fade", 1.0f - _DisabledTime);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.name != "Player") {
            return;
        }
        if(_Player.IsDead() == true) {
            return;
        }

        // If device is off or hacking then do nothing.
        if(_Off == true || _Hacking == true) {
            return;
        }
        if(_ComputerSound != null) {
            _ComputerSound.Enter();
        }
        _Hacking    = true;
        _Fader.FadeIn();
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.name != "Player") {
            return;
        }

        // If device is off or not hacking then do nothing.
        if(_Off == true || _Hacking == false) {
            return;
        }
        if(_ComputerSound != null) {
            _ComputerSound.Leave();
        }
        // Only the hacking flag is cleared; _CurrentHackingTime keeps its value.
        _Hacking    = false;
        _Fader.FadeOut();
    }

    public bool IsOff()
    {
        return _Off;
    }

    private void SpawnMine()
    {
        // A mine appears at a random x within the configured range and a fixed height of -7.3. On
        // z it sits _MineSpawnDistance to one side of the device or the other, at even odds.
        float PositionX     = Random.Range(_MineSpawnMinX, _MineSpawnMaxX);
        float PositionZ     = _Transform.position.z;
        float PositionY     = -7.3f;
        float DirectionRand = Random.Range(0.0f, 100.0f);
        if(DirectionRand > 50.0f) {
            PositionZ   -= _MineSpawnDistance;
        }
        else {
            PositionZ   += _MineSpawnDistance;
        }

        // Loop through mines.
        for(int i = 0; i < _Mines.Length; i++) {
            // Spawn next mine in pool.
            if(_Mines[i].IsActive() == false) {
                _Mines[i].Spawn(PositionX, PositionY, PositionZ);
                break;
            }
        }
    }
}
