///
/// Title screen joypad handling
/// 
/// Also handles settings menu and credits display
/// 
/// November 2017
///

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using TMPro;
using InControl;

/// <summary>
/// Drives the menu scenes from joypad or keyboard input. One component is set up per scene through
/// _CurrentScreen and handles the title, settings, credits, high-score, intro and in-game pause
/// screens. InControl's OnUpdate callback turns stick and d-pad positions into four shared
/// direction flags and acts on confirm and back buttons straight away. Update reads the keyboard
/// when no device was attached at start, then runs the current screen's direction handler once the
/// shared repeat timer has run down. Leaving a screen sets _NextScreen and _FadeOut; Update then
/// fades the global shader value and the UI alpha to zero and loads the chosen scene, while volumes
/// persist in PlayerPrefs and feed an AudioMixer on a -80 to 0 dB scale.
/// </summary>
public class TitleJoypad : MonoBehaviour
{
    /// <summary>
    /// Possible screens
    /// </summary>
    public enum eScreen
    {
        TITLE_SCREEN,
        SETTINGS_SCREEN,
        CREDITS_SCREEN,
        HIGHSCORE_SCREEN,
        /// <summary>
        /// MORE_GAMES_SCREEN and NO_JOYPAD have no direction or confirm handler; on NO_JOYPAD only
        /// the any-key quit in Update applies.
        /// </summary>
        MORE_GAMES_SCREEN,
        PAUSE_MENU,
        PLAY_GAME,
        INTRO,
        NO_JOYPAD
    }

    /// <summary>
    /// _FadeAmount stays within 0 to 1 because Update clamps it at each end, where 0 is fully faded
    /// out and 1 fully shown; the two flags pick which direction Update moves it in.
    /// </summary>
    private bool _FadeIn;
    private bool _FadeOut;
    private float _FadeAmount;
    /// <summary>
    /// Both colours stay white and only their alpha follows the fade: _Colour uses a byte alpha for
    /// text and images, and _Colour1 uses a float alpha for the buttons.
    /// </summary>
    private Color32 _Colour;
    private Color _Colour1;

    /// <summary>
    /// _Buttons, _ButtonImageH and _ButtonImageL are indexed together: Update gives button i the H
    /// sprite when i equals _CurrentButton and the L sprite otherwise, so both sprite arrays need
    /// at least as many entries as _Buttons.
    /// </summary>
    public Image[] _Buttons;
    public Sprite[] _ButtonImageH;
    public Sprite[] _ButtonImageL;

    /// <summary>
    /// Index into _Buttons whose meaning depends on the screen: on the title 0 starts a game and 4
    /// quits, while on the pause menu 0 and 1 are the volume rows, 2 is Continue and 3 is Quit.
    /// </summary>
    private int _CurrentButton;
    public bool _ButtonTraversalVertical;
    public bool _ButtonTraversalHorizontal;

    /// <summary>
    /// The flags run opposite to their names. Pushing up (stick Y above the deadzone, d-pad up, W
    /// or Up arrow) sets _DownPressed, which the handlers read as a step back to the previous
    /// button. Pushing down sets _UpPressed, a step forward.
    /// </summary>
    private bool _DownPressed;
    private bool _UpPressed;
    private bool _LeftPressed;
    private bool _RightPressed;

    /// <summary>
    /// Each stick axis is compared with _JoystickDeadzone, so with 0.5 an axis must pass ±0.5 to
    /// count. _JoystickRepeatSpeed is the number of seconds between repeated steps while a
    /// direction is held, and _JoystickRepeatTime counts that wait down in unscaled time.
    /// </summary>
    public float _JoystickDeadzone;
    public float _JoystickRepeatSpeed;
    private float _JoystickRepeatTime;
    private float _PauseDelay = 2.0f;
    private float _JoystickRepeatTimeScale = 1.0f;

    /// <summary>
    /// Set per scene. It picks the handlers that Update and HandleInputUpdate dispatch to, and
    /// whether fading runs at all (it does not on PAUSE_MENU).
    /// </summary>
    public eScreen _CurrentScreen;

    /// <summary>
    /// Volumes are kept as fractions from 0 to 1 and map linearly to mixer decibels, so 0.5 becomes
    /// Lerp(-80, 0, 0.5) = -40 dB; the same fractions set the fill of the volume bar images
    /// directly.
    /// </summary>
    private float _MusicVolume;
    private float _SFXVolume;

    public AudioMixer _Mixer;

    public Image _MusicVolumeImage;
    public Image _SFXVolumeImage;

    /// <summary>
    /// Used only by the pause menu. When _CurrentScreen is PAUSE_MENU, Start looks both up and
    /// overwrites any inspector value.
    /// </summary>
    public JoyPad _GameJoyPad;
    public Damage _Damage;

    /// <summary>
    /// The pause-panel elements below are switched on and off together by DisplayPause and
    /// HidePause.
    /// </summary>
    public Image _PauseMenu;
    public TextMeshProUGUI _PauseText;
    /// <summary>
    /// Records whether the pause panel is shown, so that a bumper press knows whether to hide or
    /// show it.
    /// </summary>
    private bool _PauseVisible;
    public TextMeshProUGUI _ContinueText;
    public TextMeshProUGUI _QuitText;
    public TextMeshProUGUI _PauseHelpText;
    public TextMeshProUGUI _MusicVolumeText;
    public TextMeshProUGUI _MusicVolumeChangeText;
    public TextMeshProUGUI _SFXVolumeText;
    public TextMeshProUGUI _SFXVolumeChangeText;

    // settings text
    public TextMeshProUGUI[] _Text;
    /// <summary>
    /// _Text and _Images have their alpha driven by the fade on every frame it runs, alongside
    /// _Buttons.
    /// </summary>
    public Image[]           _Images;

    /// <summary>
    /// Scene loaded when a fade-out finishes. The button handlers set it, but the intro confirm and
    /// the timed fade-out do not, so on those screens it must already hold a target.
    /// </summary>
    public eScreen _NextScreen;
    public HiScores _HiScores;

    /// <summary>
    /// With _TimedFadeOut on, Update counts _TimeOut down in scaled seconds and starts the fade-out
    /// at zero; for example, 5 makes the screen leave on its own after five seconds.
    /// </summary>
    public bool _TimedFadeOut;
    public float _TimeOut;

    /// <summary>
    /// _Resolutions holds each supported mode twice: the first half are fullscreen copies and the
    /// second half windowed ones. refreshRate is reused as the marker, 0 for fullscreen and 100 for
    /// windowed. _CurrentResolution indexes this array.
    /// </summary>
    private Resolution[] _Resolutions;
    private Resolution[] _TempResolutions;
    private int _CurrentResolution;
    private int _ScreenWidth;
    private int _ScreenHeight;

    /// <summary>
    /// Label showing the selected resolution and its window mode.
    /// </summary>
    public TextMeshProUGUI _ResText;

    // The input manager's events outlast the scene, so the handlers are kept to be taken off again
    // in OnDestroy.
    static readonly System.Action<InputDevice> _LogAttached = inputDevice => Debug.Log("Attached: " + inputDevice.Name);
    static readonly System.Action<InputDevice> _LogDetached = inputDevice => Debug.Log("Detached: " + inputDevice.Name);
    static readonly System.Action<InputDevice> _LogActiveDeviceChanged = inputDevice => Debug.Log("Active device changed to: " + inputDevice.Name);

    /// <summary>
    /// Start method
    /// </summary>
    private void Start()
    {
        // Listen to when the active device type changes.
        InControl.InputManager.OnDeviceAttached += _LogAttached;
        InControl.InputManager.OnDeviceDetached += _LogDetached;
        InControl.InputManager.OnActiveDeviceChanged += _LogActiveDeviceChanged;
        // HandleInputUpdate runs on each InControl update tick. It fills the direction flags and
        // reacts to device buttons.
        InControl.InputManager.OnUpdate += HandleInputUpdate;

        // Only Start sets _KeyboardMode, so a controller attached after the scene starts does not
        // switch the component out of keyboard mode.
        if (InControl.InputManager.Devices.Count == 0)
        {
            _KeyboardMode = true;
        }

        _Colour = new Color32(255, 255, 255, 255);
        _Colour1 = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        _FadeIn = true;
        _FadeOut = false;
        _FadeAmount = 0.0f;
        _UpPressed = false;
        _DownPressed = false;
        _LeftPressed = false;
        _RightPressed = false;
        _CurrentButton = 0;
        _MusicVolume = 1.0f;
        _SFXVolume = 1.0f;

        // Saved volumes override the full-volume defaults. The keys match those that the settings
        // and pause handlers write.
        if (PlayerPrefs.HasKey("MusicVolume-1"))
        {
            _MusicVolume = PlayerPrefs.GetFloat("MusicVolume-1");
        }

        if (PlayerPrefs.HasKey("SFXVolume-1"))
        {
            _SFXVolume = PlayerPrefs.GetFloat("SFXVolume-1");
        }

        // Pushes the loaded volumes into the mixer's exposed parameters at once, so the scene
        // starts at the saved level.
        _Mixer.SetFloat("MusicVolume", Mathf.Lerp(-80.0f, 0.0f, _MusicVolume));
        _Mixer.SetFloat("SFXVolume", Mathf.Lerp(-80.0f, 0.0f, _SFXVolume));

        // Not every screen has volume bars, hence the null checks.
        if (_MusicVolumeImage != null)
        {
            _MusicVolumeImage.fillAmount = _MusicVolume;
        }

        if (_SFXVolumeImage != null)
        {
            _SFXVolumeImage.fillAmount = _SFXVolume;
        }

        // On the pause menu, the JoyPad must sit on this same GameObject and a scene object named
        // Damage must exist. The panel starts hidden.
        if (_CurrentScreen == eScreen.PAUSE_MENU)
        {
            _GameJoyPad = GetComponent<JoyPad>();

            _Damage = GameObject.Find("Damage").GetComponent<Damage>();

            _PauseVisible = false;
        }

        if (_CurrentScreen == eScreen.SETTINGS_SCREEN)
        {
            Debug.Log("Current res = " + Screen.width + "x" + Screen.height);
            // 9999 marks "not found yet" and is checked once the search ends.
            _CurrentResolution = 9999;
            _TempResolutions = Screen.resolutions;
            // For example, with three supported modes the array has six entries: 0 to 2 are marked
            // fullscreen and 3 to 5 windowed, each copy having the same width and height as its
            // twin.
            _Resolutions = new Resolution[_TempResolutions.Length * 2];
            for (int i = 0; i < _TempResolutions.Length; i++)
            {
                _Resolutions[i] = _TempResolutions[i];
                _Resolutions[i + _TempResolutions.Length] = _TempResolutions[i];
                _Resolutions[i].refreshRate =0;
                _Resolutions[i + _TempResolutions.Length].refreshRate = 100;
            }

            // The search only matches entries in the half for the current window mode, so a
            // windowed screen selects the windowed copy even though the fullscreen copy of the
            // same size comes earlier.
            if (Screen.fullScreen)
            {
                for (int i = 0; i < _Resolutions.Length; i++)
                {
                    if (Screen.width == _Resolutions[i].width && Screen.height == _Resolutions[i].height && _Resolutions[i].refreshRate == 0)
                    {
                        Debug.Log("Found res! " + Screen.width + "x" + Screen.height);
                        _CurrentResolution = i;
                        break;
                    }
                    Debug.Log("Resolution " + i + " = " + _Resolutions[i].width + "x" + _Resolutions[i].height);
                }
            }
            else
            {
                for (int i = 0; i < _Resolutions.Length; i++)
                {
                    if (Screen.width == _Resolutions[i].width && Screen.height == _Resolutions[i].height && _Resolutions[i].refreshRate == 100)
                    {
                        Debug.Log("Found res! " + Screen.width + "x" + Screen.height);
                        _CurrentResolution = i;
                        break;
                    }
                    Debug.Log("Resolution " + i + " = " + _Resolutions[i].width + "x" + _Resolutions[i].height);
                }
            }

            // When no entry matches, the index points to the first entry of the current window
            // mode's half: entry 0 when fullscreen, the first windowed entry otherwise.
            if (_CurrentResolution == 9999)
            {
                _CurrentResolution = 0;
                if (Screen.fullScreen)
                {
                    _ResText.text = _Resolutions[_CurrentResolution].width + "x" + _Resolutions[_CurrentResolution].height + " fullscreen";
                }
                else
                {
                    _CurrentResolution = _TempResolutions.Length;
                    _ResText.text = _Resolutions[_CurrentResolution].width + "x" + _Resolutions[_CurrentResolution].height + " windowed";
                }
            }
            else
            {
                if (_Resolutions[_CurrentResolution].refreshRate == 0)
                {
                    _ResText.text = _Resolutions[_CurrentResolution].width + "x" + _Resolutions[_CurrentResolution].height + " fullscreen";
                }
                else
                {
                    _ResText.text = _Resolutions[_CurrentResolution].width + "x" + _Resolutions[_CurrentResolution].height + " windowed";
                }

            }


        }
    }

    /// <summary>
    /// Removing HandleInputUpdate matters most, because InControl's static event would otherwise
    /// keep calling into this component after it is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        InControl.InputManager.OnDeviceAttached -= _LogAttached;
        InControl.InputManager.OnDeviceDetached -= _LogDetached;
        InControl.InputManager.OnActiveDeviceChanged -= _LogActiveDeviceChanged;
        InControl.InputManager.OnUpdate -= HandleInputUpdate;
    }

    /// <summary>
    /// Update method
    /// </summary>
    private void Update()
    {
        // On the no-joypad screen any key quits the application; the rest of Update still runs for
        // this frame.
        if (_CurrentScreen == eScreen.NO_JOYPAD)
        {
            if (Input.anyKey)
            {
                Application.Quit();
            }
        }

        if (_TimedFadeOut)
        {
            _TimeOut -= Time.deltaTime;
            if (_TimeOut <= 0)
            {
                _FadeOut = true;
            }
        }

        // Fading is skipped on the pause menu, so the in-game overlay never changes the global
        // _ScreenFade value or its elements' alpha.
        if (_CurrentScreen != eScreen.PAUSE_MENU)
        {
            if (_FadeIn)
            {
                // Unscaled time keeps fades running even when timeScale is 0. A full fade takes
                // one second; at 60 fps each frame adds about 0.017.
                _FadeAmount += Time.unscaledDeltaTime;
                if (_FadeAmount >= 1.0f)
                {
                    _FadeAmount = 1.0f;
                    _FadeIn = false;
                }

                Shader.SetGlobalFloat("_ScreenFade", _FadeAmount);
                // The byte cast truncates, so a _FadeAmount of 0.5 gives an alpha of 127 rather
                // than 128.
                _Colour.a = (byte)(255f * _FadeAmount);
                _Colour1.a = _FadeAmount;

                for (int i = 0; i < _Buttons.Length; i++)
                {
                    _Buttons[i].color = _Colour1;
                }

                for (int i = 0; i < _Text.Length; i++)
                {
                    _Text[i].faceColor = _Colour;
                }

                for (int i = 0; i < _Images.Length; i++)
                {
                    _Images[i].color = _Colour;
                }

            }

            if (_FadeOut)
            {
                _FadeAmount -= Time.unscaledDeltaTime;
                if (_FadeAmount <= 0.0f)
                {
                    _FadeAmount = 0.0f;
                    _FadeOut = false;

                    // Only the listed targets load a scene. For any other _NextScreen the fade
                    // just ends at zero and the screen stays as it is.
                    switch (_NextScreen)
                    {
                        case eScreen.PLAY_GAME:
                            SceneManager.LoadScene("Level1");
                            break;
                        case eScreen.SETTINGS_SCREEN:
                            SceneManager.LoadScene("Settings");
                            break;
                        case eScreen.CREDITS_SCREEN:
                            SceneManager.LoadScene("Credits");
                            break;
                        case eScreen.TITLE_SCREEN:
                            SceneManager.LoadScene("Title2");
                            break;
                        case eScreen.HIGHSCORE_SCREEN:
                            SceneManager.LoadScene("HiScores");
                            break;
                        case eScreen.INTRO:
                            SceneManager.LoadScene("Intro");
                            break;

                    }
                }

                // These writes still run on the frame that triggers the load, so the global fade
                // value is left at 0 when the scene switches.
                Shader.SetGlobalFloat("_ScreenFade", _FadeAmount);
                _Colour.a = (byte)(255f * _FadeAmount);
                _Colour1.a = _FadeAmount;

                for (int i = 0; i < _Buttons.Length; i++)
                {
                    _Buttons[i].color = _Colour1;
                }

                for (int i = 0; i < _Text.Length; i++)
                {
                    _Text[i].faceColor = _Colour;
                }

                for (int i = 0; i < _Images.Length; i++)
                {
                    _Images[i].color = _Colour;
                }

            }
        }

        // The highlight is refreshed every frame, during fades too, so a change of selection shows
        // straight away.
        for (int i = 0; i < _Buttons.Length; i++)
        {
            if (i == _CurrentButton)
            {
                _Buttons[i].sprite = _ButtonImageH[i];
            }
            else
            {
                _Buttons[i].sprite = _ButtonImageL[i];
            }
        }

        // The wait is clamped at 0 so that the check below treats it as expired rather than
        // negative.
        _JoystickRepeatTime -= Time.unscaledDeltaTime;
        if (_JoystickRepeatTime <= 0)
        {
            _JoystickRepeatTime = 0;
        }

        // Direction handlers run only once the wait has expired. A handler that moves the
        // selection sets the wait again, so a held direction steps once every _JoystickRepeatSpeed
        // seconds. In keyboard mode the keys are read first, so the flags are fresh for the
        // handler in the same frame.
        if (_JoystickRepeatTime <= 0)
        {
            if (_KeyboardMode)
            {
                HandleKeyboard();
            }
            switch (_CurrentScreen)
            {
                case eScreen.TITLE_SCREEN:
                    HandleTtitleScreenJoystick();
                    break;
                case eScreen.SETTINGS_SCREEN:
                    HandleSettingsScreenJoystick();
                    break;
                case eScreen.PAUSE_MENU:
                    HandlePauseMenuJoystick();
                    break;
                case eScreen.CREDITS_SCREEN:
                    HandleCreditsScreenJoystick();
                    break;
                case eScreen.HIGHSCORE_SCREEN:
                    HandleHiScoreScreenJoystick();
                    break;
            }
        }

        // With a controller, releasing every direction clears the wait, so the next press acts on
        // the next frame instead of after the remaining delay. Keyboard mode skips this reset.
        if (!_KeyboardMode)
        {
            if (!_UpPressed && !_DownPressed && !_LeftPressed && !_RightPressed)
            {
                _JoystickRepeatTime = 0.0f;
            }
        }

        // Space and Return are read with GetKey, so a held key calls the confirm handler on every
        // frame it is down. The _FadeOut checks in the title, settings and credits handlers make
        // later calls return once a fade-out has begun.
        if (_KeyboardMode)
        {
            if (Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Return))
            {
                switch (_CurrentScreen)
                {
                    case eScreen.TITLE_SCREEN:
                        HandleTitleScreenButtonPressed();
                        break;
                    case eScreen.PAUSE_MENU:
                        HandlePauseScreenButtonPress();
                        break;
                    case eScreen.SETTINGS_SCREEN:
                        HandleSettingsScreenButtonPress();
                        break;
                    case eScreen.CREDITS_SCREEN:
                        HandleCreditsScreenButtonPress();
                        break;
                    case eScreen.HIGHSCORE_SCREEN:
                        HandleHiScoreScreenButtonPressed();
                        break;
                    // On the intro, confirm starts the fade-out toward whatever _NextScreen
                    // already holds.
                    case eScreen.INTRO:
                        _FadeOut = true;
                        _FadeIn = false;
                        break;
                }
            }

        }
    }

    /// <summary>
    /// Set once in Start when InControl reports no devices. It makes Update read the keyboard and
    /// keeps the wait from being reset on release.
    /// </summary>
    private bool _KeyboardMode;
    /// <summary>
    /// Maps W/S/A/D and the arrow keys onto the same direction flags the joypad fills. Whenever a
    /// key is held it starts a short wait of a fifth of _JoystickRepeatSpeed, so 0.3 gives 0.06 s;
    /// a handler that moves the selection then replaces it with the full speed.
    /// </summary>
    private void HandleKeyboard()
    {
        if (_JoystickRepeatTime > 0.0f)
        {
            _UpPressed = false;
            _DownPressed = false;
            return;
        }

        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            _DownPressed = true;
            // Volume changes in the handlers never set the wait, so in keyboard mode this short
            // wait paces them. Each step adds only one frame's delta per wait, which is far slower
            // than the per-frame slide a joypad gets.
            _JoystickRepeatTime = (_JoystickRepeatSpeed * 0.2f); 
        }
        else
        {
            _DownPressed = false;
        }

        if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            _UpPressed = true;
            _JoystickRepeatTime = (_JoystickRepeatSpeed * 0.2f);
        }
        else
        {
            _UpPressed = false;
        }

        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
        {
            _LeftPressed = true;
            _JoystickRepeatTime = (_JoystickRepeatSpeed * 0.2f);
        }
        else
        {
            _LeftPressed = false;
        }

        if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
        {
            _RightPressed = true;
            _JoystickRepeatTime = (_JoystickRepeatSpeed * 0.2f);
        }
        else
        {
            _RightPressed = false;
        }
    }

    /// <summary>
    /// Handle hi scores screen joystick
    /// </summary>
    private void HandleHiScoreScreenJoystick()
    {
        // Pushing up (the _DownPressed flag) calls ScrollUp and pushing down calls ScrollDown, one
        // call per repeat interval.
        if (_DownPressed)
        {
            _JoystickRepeatTime = _JoystickRepeatSpeed;

            _HiScores.ScrollUp();
        }

        if (_UpPressed)
        {
            _JoystickRepeatTime = _JoystickRepeatSpeed;

            _HiScores.ScrollDown();
        }

    }

    /// <summary>
    /// Handle title screen joystick
    /// </summary>
    private void HandleTtitleScreenJoystick()
    {

        // The selection wraps: stepping back from 0 goes to the last button and stepping past the
        // last returns to 0. With five buttons, 0 goes to 4 and 4 goes to 0.
        if (_DownPressed)
        {
            _JoystickRepeatTime = _JoystickRepeatSpeed;

            _CurrentButton--;
            if (_CurrentButton < 0)
            {
                _CurrentButton = _Buttons.Length - 1;
            }
        }

        if (_UpPressed)
        {
            _JoystickRepeatTime = _JoystickRepeatSpeed;

            _CurrentButton++;
            // Testing for equality is enough because the index only ever moves by one from a valid
            // value.
            if (_CurrentButton == _Buttons.Length)
            {
                _CurrentButton = 0;
            }

        }
    }

    /// <summary>
    /// Handle settings screen joystick
    /// </summary>
    private void HandleSettingsScreenJoystick()
    {
        // Uses the same wrapping navigation as the title. Left and right then act on the selected
        // row: 0 is music volume, 1 is effects volume and 2 is resolution.
        if (_DownPressed)
        {
            _JoystickRepeatTime = _JoystickRepeatSpeed;

            _CurrentButton--;
            if (_CurrentButton < 0)
            {
                _CurrentButton = _Buttons.Length - 1;
            }
        }

        if (_UpPressed)
        {
            _JoystickRepeatTime = _JoystickRepeatSpeed;

            _CurrentButton++;
            if (_CurrentButton == _Buttons.Length)
            {
                _CurrentButton = 0;
            }

        }

        if (_CurrentButton == 0)
        {
            if (_LeftPressed)
            {
                
                // Scaling by unscaled frame time means a held joypad direction crosses the full 0
                // to 1 range in one second at any frame rate. The value is clamped and saved to
                // PlayerPrefs on every change.
                _MusicVolume -= 1.0f * Time.unscaledDeltaTime;
                if (_MusicVolume <= 0.0f)
                {
                    _MusicVolume = 0.0f;
                }

                PlayerPrefs.SetFloat("MusicVolume-1", _MusicVolume);
            }

            if (_RightPressed)
            {
                _MusicVolume += 1.0f * Time.unscaledDeltaTime;
                if (_MusicVolume >= 1.0f)
                {
                    _MusicVolume = 1.0f;
                }

                PlayerPrefs.SetFloat("MusicVolume-1", _MusicVolume);
            }
        }

        if (_CurrentButton == 1)
        {
            if (_LeftPressed)
            {
                _SFXVolume -= 1.0f * Time.unscaledDeltaTime;
                if (_SFXVolume <= 0.0f)
                {
                    _SFXVolume = 0.0f;
                }

                PlayerPrefs.SetFloat("SFXVolume-1", _SFXVolume);

            }

            if (_RightPressed)
            {
                _SFXVolume += 1.0f * Time.unscaledDeltaTime;
                if (_SFXVolume >= 1.0f)
                {
                    _SFXVolume = 1.0f;
                }

                PlayerPrefs.SetFloat("SFXVolume-1", _SFXVolume);
            }
        }


        // The mixer and bars are set on every call the wait allows, keeping them in step with the
        // fractions: 0 maps to -80 dB and 1 to 0 dB.
        _Mixer.SetFloat("MusicVolume", Mathf.Lerp(-80.0f, 0.0f, _MusicVolume));
        _Mixer.SetFloat("SFXVolume", Mathf.Lerp(-80.0f, 0.0f, _SFXVolume));

        if (_MusicVolumeImage != null)
        {
            _MusicVolumeImage.fillAmount = _MusicVolume;
        }
        if (_SFXVolumeImage != null)
        {
            _SFXVolumeImage.fillAmount = _SFXVolume;
        }

        // Resolution stepping clamps at both ends rather than wrapping, and goes straight from the
        // last fullscreen entry to the first windowed one. With three modes, pressing right at
        // index 2 shows the first mode as windowed. Only the label changes here; the confirm
        // handler applies the mode.
        if (_CurrentButton == 2)
        {
            if (_LeftPressed)
            {
                _JoystickRepeatTime = _JoystickRepeatSpeed;

                _CurrentResolution--;
                if (_CurrentResolution < 0)
                {
                    _CurrentResolution = 0;
                }
                if (_Resolutions[_CurrentResolution].refreshRate == 0)
                {
                    _ResText.text = _Resolutions[_CurrentResolution].width + "x" + _Resolutions[_CurrentResolution].height + " fullscreen";
                }
                else
                {
                    _ResText.text = _Resolutions[_CurrentResolution].width + "x" + _Resolutions[_CurrentResolution].height + " windowed";
                }
            }
            if (_RightPressed)
            {
                _JoystickRepeatTime = _JoystickRepeatSpeed;

                _CurrentResolution++;
                if (_CurrentResolution == _Resolutions.Length)
                {
                    _CurrentResolution = _Resolutions.Length - 1;
                }
                if (_Resolutions[_CurrentResolution].refreshRate == 0)
                {
                    _ResText.text = _Resolutions[_CurrentResolution].width + "x" + _Resolutions[_CurrentResolution].height + " fullscreen";
                }
                else
                {
                    _ResText.text = _Resolutions[_CurrentResolution].width + "x" + _Resolutions[_CurrentResolution].height + " windowed";
                }
            }
        }


    }


    /// <summary>
    /// Handle pause menu joystick
    /// </summary>
    private void HandlePauseMenuJoystick()
    {
        // While the game is not paused, directions are ignored here, so steering during play does
        // not move the menu selection or change the volumes.
        if (!_GameJoyPad.IsPaused())
        {
            return;
        }

        // The pause menu reuses the title's wrapping navigation and the settings' volume rows. Its
        // buttons 2 and 3, Continue and Quit, have no left or right action.
        if (_DownPressed)
        {
            _JoystickRepeatTime = _JoystickRepeatSpeed;

            _CurrentButton--;
            if (_CurrentButton < 0)
            {
                _CurrentButton = _Buttons.Length - 1;
            }
        }

        if (_UpPressed)
        {
            _JoystickRepeatTime = _JoystickRepeatSpeed;

            _CurrentButton++;
            if (_CurrentButton == _Buttons.Length)
            {
                _CurrentButton = 0;
            }

        }

        if (_CurrentButton == 0)
        {
            if (_LeftPressed)
            {

                _MusicVolume -= 1.0f * Time.unscaledDeltaTime;
                if (_MusicVolume <= 0.0f)
                {
                    _MusicVolume = 0.0f;
                }

                PlayerPrefs.SetFloat("MusicVolume-1", _MusicVolume);
            }

            if (_RightPressed)
            {
                _MusicVolume += 1.0f * Time.unscaledDeltaTime;
                if (_MusicVolume >= 1.0f)
                {
                    _MusicVolume = 1.0f;
                }

                PlayerPrefs.SetFloat("MusicVolume-1", _MusicVolume);
            }
        }

        if (_CurrentButton == 1)
        {
            if (_LeftPressed)
            {
                _SFXVolume -= 1.0f * Time.unscaledDeltaTime;
                if (_SFXVolume <= 0.0f)
                {
                    _SFXVolume = 0.0f;
                }

                PlayerPrefs.SetFloat("SFXVolume-1", _SFXVolume);

            }

            if (_RightPressed)
            {
                _SFXVolume += 1.0f * Time.unscaledDeltaTime;
                if (_SFXVolume >= 1.0f)
                {
                    _SFXVolume = 1.0f;
                }

                PlayerPrefs.SetFloat("SFXVolume-1", _SFXVolume);
            }
        }


        // The pause menu has no resolution row, so after the volume rows only the mixer and bars
        // are refreshed.
        _Mixer.SetFloat("MusicVolume", Mathf.Lerp(-80.0f, 0.0f, _MusicVolume));
        _Mixer.SetFloat("SFXVolume", Mathf.Lerp(-80.0f, 0.0f, _SFXVolume));

        if (_MusicVolumeImage != null)
        {
            _MusicVolumeImage.fillAmount = _MusicVolume;
        }
        if (_SFXVolumeImage != null)
        {
            _SFXVolumeImage.fillAmount = _SFXVolume;
        }


    }

    /// <summary>
    /// Handle credits screen joystick
    /// </summary>
    private void HandleCreditsScreenJoystick()
    {
        // Wrapping navigation only; the credits have no left or right actions.
        if (_DownPressed)
        {
            _JoystickRepeatTime = _JoystickRepeatSpeed;

            _CurrentButton--;
            if (_CurrentButton < 0)
            {
                _CurrentButton = _Buttons.Length - 1;
            }
        }

        if (_UpPressed)
        {
            _JoystickRepeatTime = _JoystickRepeatSpeed;

            _CurrentButton++;
            if (_CurrentButton == _Buttons.Length)
            {
                _CurrentButton = 0;
            }

        }
    }

    /// <summary>
    /// Handle Input update
    /// </summary>
    /// <param name="updateTick"></param>
    /// <param name="fTimeDelta"></param>
    private void HandleInputUpdate(ulong updateTick, float fTimeDelta)
    {
        // Runs once per InControl update. Confirm buttons are read with IsPressed, so holding one
        // re-enters the screen's handler on every update until that handler's own guard stops it.
        InputDevice device = InControl.InputManager.ActiveDevice;

        // Either trigger or Action1 counts as confirm.
        if (InControl.InputManager.ActiveDevice.RightTrigger.IsPressed ||
            InControl.InputManager.ActiveDevice.LeftTrigger.IsPressed ||
            InControl.InputManager.ActiveDevice.Action1.IsPressed)
        {
            switch (_CurrentScreen)
            {
                case eScreen.TITLE_SCREEN:
                    HandleTitleScreenButtonPressed();
                    break;
                case eScreen.PAUSE_MENU:
                    HandlePauseScreenButtonPress();
                    break;
                case eScreen.SETTINGS_SCREEN:
                    HandleSettingsScreenButtonPress();
                    break;
                case eScreen.CREDITS_SCREEN:
                    HandleCreditsScreenButtonPress();
                    break;
                case eScreen.HIGHSCORE_SCREEN:
                    HandleHiScoreScreenButtonPressed();
                    break;
                // On the intro the method returns early, so directions, the back button and the
                // bumpers are not read on that update.
                case eScreen.INTRO:
                    _FadeOut = true;
                    _FadeIn = false;
                    return;
            }
        }

        // Action2 works as back on the screens reached from the title and fades to the title. It
        // has no effect on the title, the intro or the pause menu.
        if (InControl.InputManager.ActiveDevice.Action2.IsPressed)
        {
            switch (_CurrentScreen)
            {
                case eScreen.SETTINGS_SCREEN:
                case eScreen.CREDITS_SCREEN:
                case eScreen.HIGHSCORE_SCREEN:
                    _FadeOut = true;
                    _FadeIn = false;
                    _NextScreen = eScreen.TITLE_SCREEN;
                    break;
            }
        }

        // The bumper test uses WasPressed, so each press toggles the pause panel once instead of
        // flickering while held. It applies only when a JoyPad was found and the game is paused.
        if (_GameJoyPad != null)
        {
            if (_GameJoyPad.IsPaused())
            {
                if (InControl.InputManager.ActiveDevice.LeftBumper.WasPressed ||
                    InControl.InputManager.ActiveDevice.RightBumper.WasPressed)
                {
                    switch (_CurrentScreen)
                    {
                        case eScreen.PAUSE_MENU:
                            if (_PauseVisible)
                            {
                                HidePause();
                                _PauseVisible = false;
                            }
                            else
                            {
                                DisplayPause();
                                _PauseVisible = true;
                            }
                            break;
                    }
                }
            }

        }

        // Negative Y, from either stick or the d-pad down, sets _UpPressed, the forward step. A
        // stick axis must pass the deadzone strictly to count.
        if (device.LeftStickY < -_JoystickDeadzone ||
            device.RightStickY < -_JoystickDeadzone ||
            InControl.InputManager.ActiveDevice.DPadDown.IsPressed)
        {
            _UpPressed = true;
        }
        else
        {
            _UpPressed = false;
        }


        if (device.LeftStickY > _JoystickDeadzone ||
            device.RightStickY > _JoystickDeadzone ||
            InControl.InputManager.ActiveDevice.DPadUp.IsPressed)
        {
            _DownPressed = true;
        }
        else
        {
            _DownPressed = false;
        }

        // The horizontal flags only matter on the volume and resolution rows.
        if (device.LeftStickX < -_JoystickDeadzone ||
            device.RightStickX < -_JoystickDeadzone ||
            InControl.InputManager.ActiveDevice.DPadLeft.IsPressed)
        {
            _LeftPressed = true;
        }
        else
        {
            _LeftPressed = false;
        }

        if (device.LeftStickX > _JoystickDeadzone ||
            device.RightStickX > _JoystickDeadzone ||
            InControl.InputManager.ActiveDevice.DPadRight.IsPressed)
        {
            _RightPressed = true;
        }
        else
        {
            _RightPressed = false;
        }
    }

    /// <summary>
    /// Handle title screen button pressed
    /// </summary>
    private void HandleTitleScreenButtonPressed()
    {
        // Once a fade-out has begun, further confirms are ignored. This stops a held button from
        // running NewGame again or changing the target mid-fade.
        if (_FadeOut)
        {
            return;
        }

        // Go to game
        if (_CurrentButton == 0)
        {
            // Both NewGame calls run once, on the first confirm, before the fade to the intro
            // starts.
            Player.NewGame();
            Director.NewGame();

            _NextScreen = eScreen.INTRO;
            _FadeOut = true;
            _FadeIn = false;
        }

        // Go to settings
        if (_CurrentButton == 1)
        {
            _FadeOut = true;
            _FadeIn = false;
            _NextScreen = eScreen.SETTINGS_SCREEN;
        }

        // Credits
        if (_CurrentButton == 2)
        {
            _FadeOut = true;
            _FadeIn = false;
            _NextScreen = eScreen.CREDITS_SCREEN;
        }

        // Hi scores
        if (_CurrentButton == 3)
        {
            _FadeOut = true;
            _FadeIn = false;
            _NextScreen = eScreen.HIGHSCORE_SCREEN;
        }

        // Quit
        if (_CurrentButton == 4)
        {
            // Quit takes effect at once, with no fade.
            Application.Quit();
        }
    }

    /// <summary>
    /// Handle settings screen button press
    /// </summary>
    private void HandleSettingsScreenButtonPress()
    {
        if (_FadeOut)
        {
            return;
        }

        // The refreshRate marker decides whether the mode is fullscreen. Width, height and a
        // FULLSCREEN flag of 1 or 0 are saved to PlayerPrefs, and a held confirm applies the same
        // mode again on each update.
        if (_CurrentButton == 2)
        {
            if (_Resolutions[_CurrentResolution].refreshRate==0)
            {
                Screen.SetResolution(_Resolutions[_CurrentResolution].width, _Resolutions[_CurrentResolution].height, true);
            }
            else
            {
                Screen.SetResolution(_Resolutions[_CurrentResolution].width, _Resolutions[_CurrentResolution].height, false);
            }

            PlayerPrefs.SetInt("HEIGHT", _Resolutions[_CurrentResolution].height);
            PlayerPrefs.SetInt("WIDTH", _Resolutions[_CurrentResolution].width);
            if (_Resolutions[_CurrentResolution].refreshRate == 0)
            {
                PlayerPrefs.SetInt("FULLSCREEN", 1);
            }
            else
            {
                PlayerPrefs.SetInt("FULLSCREEN", 0);
            }
        }

        // Back
        if (_CurrentButton == 3)
        {
            _NextScreen = eScreen.TITLE_SCREEN;
            _FadeOut = true;
            _FadeIn = false;
        }
    }

    /// <summary>
    /// Frame of the last confirm on the link button. For example, confirms on frames 100, 101 and
    /// 102 open the link only at 100, while a new press at 105 opens it again.
    /// </summary>
    private int _LinkFrame;

    /// <summary>
    /// Handle credits screen button press
    /// </summary>
    private void HandleCreditsScreenButtonPress()
    {
        if (_FadeOut)
        {
            return;
        }

        if (_CurrentButton == 0)
        {
            // Opens once a press: a confirm still held from the frame before opens nothing.
            if (Time.frameCount - _LinkFrame > 1)
            {
                Application.OpenURL("http://twitter.com/renbenor");
            }
            _LinkFrame = Time.frameCount;
        }

        // Back
        if (_CurrentButton == 1)
        {
            _NextScreen = eScreen.TITLE_SCREEN;
            _FadeOut = true;
            _FadeIn = false;
        }
    }

    /// <summary>
    /// Handle pause screen button press
    /// </summary>
    private void HandlePauseScreenButtonPress()
    {
        // Continue and Quit both unpause first, and Quit then ends the game through Damage.
        // Confirm on the volume rows, 0 and 1, does nothing.
        if (!_GameJoyPad.IsPaused())
        {
            return;
        }

        // Continue
        if (_CurrentButton == 2)
        {
            _GameJoyPad.UnPause();
        }

        // Quit
        if (_CurrentButton == 3)
        {
            _GameJoyPad.UnPause();
            _Damage.EndGame();
        }
    }

    /// <summary>
    /// Handle hi scores screen button pressed
    /// </summary>
    private void HandleHiScoreScreenButtonPressed()
    {
        // Any confirm leaves the high-score screen for the title. Repeated confirms while the fade
        // runs just set the same target again.
        _NextScreen = eScreen.TITLE_SCREEN;
        _FadeOut = true;
        _FadeIn = false;
    }


    /// <summary>
    /// Display pause menu
    /// </summary>
    public void DisplayPause()
    {
        // Shows every pause element and resets the selection to 0, so each time the panel opens it
        // starts on the music volume row.
        _PauseMenu.enabled = true;
        _PauseText.enabled = true;

        _MusicVolumeImage.enabled = true;
        _SFXVolumeImage.enabled = true;

        _ContinueText.enabled = true;
        _QuitText.enabled = true;

        _PauseHelpText.enabled = true;

        _MusicVolumeText.enabled = true;
        _MusicVolumeChangeText.enabled = true;

        _SFXVolumeText.enabled = true;
        _SFXVolumeChangeText.enabled = true;

        for (int i = 0; i < _Buttons.Length; i++)
        {
            _Buttons[i].enabled = true;
        }

        _CurrentButton = 0;

        _PauseVisible = true;
    }

    /// <summary>
    /// Hide pause menu
    /// </summary>
    public void HidePause()
    {
        // Mirrors DisplayPause, except that _CurrentButton is left unchanged.
        _PauseMenu.enabled = false;
        _PauseText.enabled = false;

        _MusicVolumeImage.enabled = false;
        _SFXVolumeImage.enabled = false;

        _ContinueText.enabled = false;
        _QuitText.enabled = false;

        _PauseHelpText.enabled = false;

        _MusicVolumeText.enabled = false;
        _MusicVolumeChangeText.enabled = false;

        _SFXVolumeText.enabled = false;
        _SFXVolumeChangeText.enabled = false;


        for (int i = 0; i < _Buttons.Length; i++)
        {
            _Buttons[i].enabled = false;
        }

        _PauseVisible = false;
    }


}
