// Stand-in for the pad input library (InControl). No pad can be read here: the host attaches a
// device and holds its controls by name; the manager works out WasPressed and raises OnUpdate once
// a frame. Its events are static and outlast a scene, as statics do in the engine.
using System;
using System.Collections.Generic;

namespace InControl
{
	public class InputControl
	{
		bool _Last;
		public float Value;
		public bool IsPressed => Value != 0.0f;
		/// <summary>True for the one update after the control is pressed.</summary>
		public bool WasPressed { get; private set; }

		public static implicit operator float(InputControl c) => c.Value;

		internal void Update()
		{
			WasPressed = IsPressed && !_Last;
			_Last = IsPressed;
		}

		internal void Clear()
		{
			WasPressed = false;
			_Last = IsPressed;
		}
	}

	public class InputDevice
	{
		public string Name;
		public InputControl LeftStickX = new InputControl(), LeftStickY = new InputControl();
		public InputControl RightStickX = new InputControl(), RightStickY = new InputControl();
		public InputControl Command = new InputControl(), Action1 = new InputControl(), Action2 = new InputControl();
		public InputControl LeftBumper = new InputControl(), RightBumper = new InputControl();
		public InputControl LeftTrigger = new InputControl(), RightTrigger = new InputControl();
		public InputControl DPadUp = new InputControl(), DPadDown = new InputControl();
		public InputControl DPadLeft = new InputControl(), DPadRight = new InputControl();

		public InputDevice(string name) { Name = name; }

		/// <summary>The control with the given field name, for example "Action1"; null when there is none.</summary>
		public InputControl Control(string name) => GetType().GetField(name)?.GetValue(this) as InputControl;

		public IEnumerable<InputControl> Controls()
		{
			foreach (var field in GetType().GetFields())
			{
				if (field.GetValue(this) is InputControl c)
				{
					yield return c;
				}
			}
		}
	}

	public static class InputManager
	{
		static readonly List<InputDevice> _Devices = new List<InputDevice>();
		static readonly InputDevice _NullDevice = new InputDevice("None");
		static InputDevice _Active;

		public static event Action<InputDevice> OnDeviceAttached;
		public static event Action<InputDevice> OnDeviceDetached;
		public static event Action<InputDevice> OnActiveDeviceChanged;
		public static event Action<ulong, float> OnUpdate;

		public static IReadOnlyList<InputDevice> Devices => _Devices;
		/// <summary>The last attached device, or a device with nothing pressed when none is attached.</summary>
		public static InputDevice ActiveDevice => _Active ?? _NullDevice;

		public static void AttachDevice(InputDevice device)
		{
			_Devices.Add(device);
			_Active = device;
			OnDeviceAttached?.Invoke(device);
			OnActiveDeviceChanged?.Invoke(device);
		}

		public static void DetachDevice(InputDevice device)
		{
			_Devices.Remove(device);
			_Active = _Devices.Count > 0 ? _Devices[_Devices.Count - 1] : null;
			OnDeviceDetached?.Invoke(device);
		}

		/// <summary>Forgets the presses seen so far: a control still held is not pressed again.</summary>
		public static void ClearInputState()
		{
			foreach (InputDevice d in _Devices)
			{
				foreach (InputControl c in d.Controls())
				{
					c.Clear();
				}
			}
		}

		internal static void Update(ulong tick, float dt)
		{
			foreach (InputDevice d in _Devices)
			{
				foreach (InputControl c in d.Controls())
				{
					c.Update();
				}
			}
			OnUpdate?.Invoke(tick, dt);
		}
	}
}
