/*
 * Turns player input into ship movement, roll, firing requests and engine shader values. Input
 * comes from the keyboard when InControl found no devices at start. It also comes from the
 * InControl update callback, which is subscribed in either case. Both input paths write shared
 * fields: _XDirection, _Thrust, the flip flags, _Fire, _A and the engine opacity and scale. Update
 * reads those fields to roll the ship, pass firing state to Player and decay the engine effect,
 * and FixedUpdate applies _XDirection and _Thrust as forces. The Command button toggles pause
 * through time scale and TitleJoypad; Kill stops movement and input but not pause.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using InControl;

public class JoyPad : MonoBehaviour 
{
	private Player _Player;
	
	// Components
	private Rigidbody _RB;
	private Transform _Transform;
	
	private Vector3 _Position;

	private PlayerFollower _PlayerFollower;

	// Exposed parameters.
	public float _Speed;
	/// <summary>
	/// Scale for vertical input; it becomes the x component of the _XDirection force.
	/// </summary>
	public float _XSpeed;
	/// <summary>
	/// Added on top of _RealMinSpeed, in proportion to horizontal input, to give the z thrust.
	/// </summary>
	public float _ZSpeed;
	public float _MinSpeed;
	/// <summary>
	/// Roll rate in degrees per second used in Update.
	/// </summary>
	public float _AngleSpeed;
	public float _FireRepeatTime;

	public AudioSource _GunShot;

	// Internals
	private Vector3 _ThrusterVelocity;
	/// <summary>
	/// Signed copy of _MinSpeed, negative while facing left, so thrust keeps pushing the way the
	/// ship faces with no horizontal input. For example, with _MinSpeed 5 and _ZSpeed 10, facing
	/// right with stick x 0.5 gives thrust z = 5 + 0.5 * 10 = 10.
	/// </summary>
	private float _RealMinSpeed;
	
	private Vector3 _XDirection;
	private Vector3 _Thrust;
	/// <summary>
	/// Roll angles kept within x in [-180, 0] and z in [0, 180] by the clamps in Update.
	/// </summary>
	private Vector3 _Angles;
	
	/// <summary>
	/// Set as an opposite pair by every input branch; both stay false until the first horizontal
	/// input, so the ship does not roll before then.
	/// </summary>
	private bool _FlipLeft;
	private bool _FlipRight;
	private float _XAngle;
	private float _ZAngle;
	private bool _Fire;
	/// <summary>
	/// True only on frames where the roll has just reached its end stop; cleared at the start of
	/// each Update.
	/// </summary>
	private bool _CanFireX;
	private bool _CanFireZ;
	/// <summary>
	/// +1 facing right, -1 facing left; passed to Player as the firing direction.
	/// </summary>
	private float _FireDirection;
	private float _FireTime;
	
	private Vector3 _FirePosition;
	
	private bool _Dead;

	/// <summary>
	/// On a pad this is true only for the update in which Action1 went down. On the keyboard it
	/// stays true while a key is held that is none of the movement or fire keys.
	/// </summary>
	private bool _A;

	private bool _PauseOn;

	/// <summary>
	/// Multiplies both forces in FixedUpdate; 1 means no boost.
	/// </summary>
	private float _SpeedBoost = 1.0f;

	public TitleJoypad _TitleJoypad;

	// Mesh engine effect
	public float _DeadZone;

	/// <summary>
	/// Only Start sets this, so a pad attached later does not switch keyboard handling off.
	/// </summary>
	private bool _KeyboardMode;
	/// <summary>
	/// Raised by horizontal input at _PlayerEngineOpacitySpeed per second up to 1, and lowered by 1
	/// per second in Update down to 0.2. The scale works the same way between 1 and 1.5.
	/// </summary>
	private float _PlayerEngineOpacity;
	public float _PlayerEngineOpacitySpeed = 2f;
	private float _PlayerEngineScale = 1f;

	// The input manager's events outlast the scene, so the handlers are kept to be taken off again
	// in OnDestroy.
	static readonly System.Action<InputDevice> _LogAttached = inputDevice => Debug.Log( "Attached: " + inputDevice.Name );
	static readonly System.Action<InputDevice> _LogDetached = inputDevice => Debug.Log( "Detached: " + inputDevice.Name );
	static readonly System.Action<InputDevice> _LogActiveDeviceChanged = inputDevice => Debug.Log( "Active device changed to: " + inputDevice.Name );

	// Use this for initialization
	void Start () 
	{
		_Player = GetComponent<Player>();
		_RB = GetComponent<Rigidbody>();
		_Transform = GetComponent<Transform>();
		
		_Position = _Transform.position;
		
		// Start needs a GameObject named Director that carries a PlayerFollower.
		_PlayerFollower = GameObject.Find("Director").GetComponent<PlayerFollower>();
		
		string[] names = Input.GetJoystickNames();
		
		for (int x = 0; x < names.Length; x++)
		{
			Debug.Log("Joypad name = " + names[x]);
		}
		
		// Monitor InControl input (device layer)

		InputManager.OnDeviceAttached += _LogAttached;
		InputManager.OnDeviceDetached += _LogDetached;
		InputManager.OnActiveDeviceChanged += _LogActiveDeviceChanged;

		// HandleInputUpdate runs from InControl's own update, separately from this component's
		// Update.
		InputManager.OnUpdate += HandleInputUpdate;

		if (InputManager.Devices.Count == 0)
		{
			Debug.Log("Disabling Joypad controls - no devices detected");
			_KeyboardMode = true;
		}
		
		
		// Initialisation.
		_XDirection = new Vector3(1.0f, 0.0f, 0.0f);
		_Thrust = new Vector3(0.0f, 0.0f, 1.0f);
		_Angles = new Vector3(0.0f, 0.0f, 0.0f);
		_FireDirection = 1.0f;
		// Starts positive to match the initial right-facing _FireDirection of 1.
		_RealMinSpeed = _MinSpeed;
		_PauseOn = false;
		// Replaces any inspector value, so a TitleJoypad must sit on the same GameObject for
		// HidePause to work.
		_TitleJoypad = GetComponent<TitleJoypad>();
		_TitleJoypad.HidePause();

		// Starts the shader globals at the floors that the decay in Update returns them to.
		Shader.SetGlobalFloat("_PlayerEngineOpacity", 0.2f);
		Shader.SetGlobalFloat("_PlayerEngineScale", 1.0f);
	}

	void OnDestroy()
	{
		InputManager.OnDeviceAttached -= _LogAttached;
		InputManager.OnDeviceDetached -= _LogDetached;
		InputManager.OnActiveDeviceChanged -= _LogActiveDeviceChanged;
		InputManager.OnUpdate -= HandleInputUpdate;
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		if (_Dead == true)
		{
			return;
		}
		
		float lDeltaTime = Time.deltaTime;
		
		// Check if we are in keyboard mode - no joypad present.
		if (_KeyboardMode)
		{
			HandleKeyboard();
		}
		
		// Angle the player ship appropriately.
		{
			// Cleared each frame so the flags report only a roll that has finished this frame.
			_CanFireX = false;
			_CanFireZ = false;
			
			if (_FlipLeft == true)
			{
				// With _AngleSpeed 360, a full left roll from 0 to x -180 and z 180 takes 0.5
				// seconds, and a right roll brings both back to 0.
				_Angles.x -= _AngleSpeed * lDeltaTime;
				
				if (_Angles.x <= -180.0f)
				{
					_Angles.x = -180.0f;
					_CanFireX = true;
				}
				
				_Angles.z += _AngleSpeed * lDeltaTime;
				
				if (_Angles.z >= 180.0f)
				{
					_Angles.z = 180.0f;
					_CanFireZ = true;
				}
				
				_FireDirection = -1.0f;
			}
			
			if (_FlipRight == true)
			{
				_Angles.x += _AngleSpeed * lDeltaTime;
				
				if (_Angles.x > 0.0f)
				{
					_Angles.x = 0.0f;
					_CanFireX = true;
				}
				
				_Angles.z -= _AngleSpeed * lDeltaTime;
				
				if (_Angles.z <= 0.0f)
				{
					_Angles.z = 0.0f;
					_CanFireZ = true;
				}
				
				_FireDirection = 1.0f;
			}
			
			_Transform.localEulerAngles = _Angles;
		}
		
		
		// Handle firing.
		{
			// The shot starts 4 units along z on the facing side. Before any flip it is +4,
			// because only _FlipLeft is tested.
			_FirePosition = _Transform.position;
			
			if (_FlipLeft)
			{
				_FirePosition.z -= 4.0f;
			}
			else
			{
				_FirePosition.z += 4.0f;
			}
			
			// Sent every frame, whether or not fire is held, so Player always has the current
			// state.
			_Player.SetFiringParameters(_Fire, _FireDirection, _FirePosition);

			_Player.SetA(_A);
		}

		// Handle effect parameters for thruster effect.
		{
			// Input raises these before this block and the decay follows the write. With
			// _PlayerEngineOpacitySpeed 2, holding input nets +1 per second: opacity goes from 0.2
			// to 1 in about 0.8 s, then falls back at 1 per second after release.
			Shader.SetGlobalFloat("_PlayerEngineOpacity",	_PlayerEngineOpacity);
			Shader.SetGlobalFloat("_PlayerEngineScale",		_PlayerEngineScale);

			_PlayerEngineOpacity -= 1.0f * lDeltaTime;

			if (_PlayerEngineOpacity < 0.2f)
			{
				_PlayerEngineOpacity = 0.2f;
			}

			_PlayerEngineScale -= 1.0f * lDeltaTime;

			if (_PlayerEngineScale < 1.0f)
			{
				_PlayerEngineScale = 1.0f;
			}
		}
	}
	
	
	private void FixedUpdate()
	{
		if (_Dead == true)
		{
			return;
		}
		
		// Both forces are reapplied on every physics step while alive, so the ship keeps moving at
		// the minimum thrust even with no input.
		_RB.AddForce(_XDirection * _SpeedBoost);
		_RB.AddForce(_Thrust * _SpeedBoost);
	}


	/// <summary>
	/// Polls held keys each frame. Right is tested after left and down after up, so when both of a
	/// pair are held, right and down win.
	/// </summary>
	private void HandleKeyboard()
	{
		bool lLeft = false;
		bool lRight = false;
		
		bool lUp = false;
		bool lDown = false;
		
		bool lFire = false;

		if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.Q))
		{
			_FlipLeft = true;
			_FlipRight = false;
			// Facing left makes thrust z negative: with _MinSpeed 5 and _ZSpeed 10 it becomes -5 -
			// 10 = -15.
			_RealMinSpeed = -_MinSpeed;
			_Thrust.z = _RealMinSpeed + (-1.0f * _ZSpeed);
			_PlayerEngineOpacity += _PlayerEngineOpacitySpeed * Time.deltaTime;

			if (_PlayerEngineOpacity > 1.0f)
			{
				_PlayerEngineOpacity = 1.0f;
			}
			
			_PlayerEngineScale += _PlayerEngineOpacitySpeed * Time.deltaTime;

			if (_PlayerEngineScale > 1.5f)
			{
				_PlayerEngineScale = 1.5f;
			}

			lLeft = true;
		}
		
		if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
		{
			_FlipLeft = false;
			_FlipRight = true;
			_RealMinSpeed = _MinSpeed;
			_Thrust.z = _RealMinSpeed + (1.0f * _ZSpeed);
			_PlayerEngineOpacity += _PlayerEngineOpacitySpeed * Time.deltaTime;

			if (_PlayerEngineOpacity > 1.0f)
			{
				_PlayerEngineOpacity = 1.0f;
			}
			
			_PlayerEngineScale += _PlayerEngineOpacitySpeed * Time.deltaTime;

			if (_PlayerEngineScale > 1.5f)
			{
				_PlayerEngineScale = 1.5f;
			}
			
			lRight = true;
		}
		
		if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.Z))
		{
			_XDirection.x = -1.0f * _XSpeed;
			lUp = true;
		}
		
		if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.X))
		{
			_XDirection.x = 1.0f * _XSpeed;
			lDown = true;
		}
		
		if (Input.GetKey(KeyCode.Space))
		{
			_Fire = true;
			lFire = true;
		}
		else
		{
			_Fire = false;
		}
		
		// Handle "A" button - cannon balls.
		
		if  (Input.anyKey)
		{
			if (!lLeft && !lRight && !lUp && !lDown && !lFire)
			{
				_A = true;
			}
			else
			{
				_A = false;
			}
		}
		else
		{
			_A = false;
		}
	}


	/// <summary>
	/// Pause is checked before the dead check, so the game can still be paused after Kill. A time
	/// scale of 0 halts FixedUpdate and zeroes deltaTime, which freezes movement and effects.
	/// </summary>
	void HandleInputUpdate( ulong updateTick, float fTimeDelta ) 
	{		
		// Check for a pause command.
		if (InputManager.ActiveDevice.Command.WasPressed)
		{
			if (_PauseOn == false)
			{
				_PauseOn = true;
				Time.timeScale = 0.0f;
				_TitleJoypad.DisplayPause();
			}
			else
			{
				_PauseOn = false;
				Time.timeScale = 1.0f;
				_TitleJoypad.HidePause();
			}
		}
		
		if (_PauseOn == true)
		{
			return;
		}
		
		if (_Dead == true)
		{
			return;
		}
		
		InputDevice Device = InputManager.ActiveDevice;
		
			// Left and right sticks are summed and clamped to [-1, 1], so either stick steers; for
			// example, 0.8 + 0.6 = 1.4 is clamped to 1.
			float lLeftStickY = Device.LeftStickY + Device.RightStickY;
			
			if (lLeftStickY > 1.0f)
			{
				lLeftStickY = 1.0f;
			}
			
			if (lLeftStickY < -1.0f)
			{
				lLeftStickY = -1.0f;
			}
			
			float lLeftStickX = Device.LeftStickX + Device.RightStickX;
			
			if (lLeftStickX > 1.0f)
			{
				lLeftStickX = 1.0f;
			}
			
			if (lLeftStickX < -1.0f)
			{
				lLeftStickX = -1.0f;
			}
			
			
			// Pushing up (positive Y) gives a negative x force; Y 0.5 with _XSpeed 4 gives -2.
			_XDirection.x = lLeftStickY * _XSpeed * -1.0f;
			
			_Thrust.z = _RealMinSpeed + (lLeftStickX * _ZSpeed);
			
			// A stick x of exactly 0 changes neither facing nor the engine effect.
			if (lLeftStickX < 0.0f)
			{
				_FlipLeft = true;
				_FlipRight = false;
				_RealMinSpeed = -_MinSpeed;
			
				// Increased blend for engine effect.
				_PlayerEngineOpacity += _PlayerEngineOpacitySpeed * Time.deltaTime;

				if (_PlayerEngineOpacity > 1.0f)
				{
					_PlayerEngineOpacity = 1.0f;
				}
				
				_PlayerEngineScale += _PlayerEngineOpacitySpeed * Time.deltaTime;

				if (_PlayerEngineScale > 1.5f)
				{
					_PlayerEngineScale = 1.5f;
				}
			}

			if (lLeftStickX > 0.0f)
			{
				_FlipLeft = false;
				_FlipRight = true;
				_RealMinSpeed = _MinSpeed;

				// Increased blend for engine effect.
				_PlayerEngineOpacity += _PlayerEngineOpacitySpeed * Time.deltaTime;

				if (_PlayerEngineOpacity > 1.0f)
				{
					_PlayerEngineOpacity = 1.0f;
				}
				
				_PlayerEngineScale += _PlayerEngineOpacitySpeed * Time.deltaTime;

				if (_PlayerEngineScale > 1.5f)
				{
					_PlayerEngineScale = 1.5f;
				}
			}
		
		// The d-pad is read after the sticks, so in the same callback it overrides the facing,
		// thrust and vertical force that the sticks set.
		if (InputManager.ActiveDevice.DPadLeft.IsPressed)
		{
			_FlipLeft = true;
			_FlipRight = false;
			_RealMinSpeed = -_MinSpeed;
			_Thrust.z = _RealMinSpeed + (-1.0f * _ZSpeed);
			
			// Increased blend for engine effect.
				_PlayerEngineOpacity += _PlayerEngineOpacitySpeed * Time.deltaTime;

				if (_PlayerEngineOpacity > 1.0f)
				{
					_PlayerEngineOpacity = 1.0f;
				}
			
				_PlayerEngineScale += _PlayerEngineOpacitySpeed * Time.deltaTime;

				if (_PlayerEngineScale > 1.5f)
				{
					_PlayerEngineScale = 1.5f;
				}
		}
		
		if (InputManager.ActiveDevice.DPadRight.IsPressed)
		{
			_FlipLeft = false;
			_FlipRight = true;
			_RealMinSpeed = _MinSpeed;
			_Thrust.z = _RealMinSpeed + (1.0f * _ZSpeed);
			
			// Increased blend for engine effect.
				_PlayerEngineOpacity += _PlayerEngineOpacitySpeed * Time.deltaTime;

				if (_PlayerEngineOpacity > 1.0f)
				{
					_PlayerEngineOpacity = 1.0f;
				}

				_PlayerEngineScale += _PlayerEngineOpacitySpeed * Time.deltaTime;

				if (_PlayerEngineScale > 1.5f)
				{
					_PlayerEngineScale = 1.5f;
				}
		}

		if (InputManager.ActiveDevice.DPadUp.IsPressed)
		{
			_XDirection.x = -1.0f * _XSpeed;
		}
		
		if (InputManager.ActiveDevice.DPadDown.IsPressed)
		{
			_XDirection.x = 1.0f * _XSpeed;
		}
		
		// Any of these five buttons fires; _Fire is rewritten on every callback.
		if (InputManager.ActiveDevice.RightTrigger.IsPressed || InputManager.ActiveDevice.LeftTrigger.IsPressed || InputManager.ActiveDevice.LeftBumper.IsPressed || InputManager.ActiveDevice.RightBumper.IsPressed || InputManager.ActiveDevice.Action2.IsPressed)
		{
			_Fire = true;
		}
		else
		{
			_Fire = false;
		}
		
		// Handle "A" button - cannon balls.
		{
			if (InputManager.ActiveDevice.Action1.WasPressed)
			{
				_A = true;
			}
			else
			{
				_A = false;
			}
		}
	}
	
	
	/// <summary>
	/// _Dead is never cleared here, so the effect lasts for the life of the component.
	/// </summary>
	public void Kill()
	{
		_Dead = true;
	}
	
	public void SetSpeedBoost(float fBoost)
	{
		_SpeedBoost = fBoost;
	}
	
	public bool IsPaused()
	{
		return _PauseOn;
	}
	
	/// <summary>
	/// Matches the unpause branch of HandleInputUpdate, and also clears InControl's input state.
	/// </summary>
	public void UnPause()
	{
		_PauseOn = false;
		Time.timeScale = 1.0f;
		_TitleJoypad.HidePause();
		InputManager.ClearInputState();
	}
}
