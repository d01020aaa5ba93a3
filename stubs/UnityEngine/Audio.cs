// Stand-in for the game engine's audio: sources keep their clip, volume, pitch and play state (time
// runs on while playing), and the mixer keeps the values set on it. Nothing is heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1.0f;
		public float pitch = 1.0f;
		public float time;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }

		public void Stop()
		{
			isPlaying = false;
			time = 0.0f;
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> _Values = new Dictionary<string, float>();

		public bool SetFloat(string name, float value)
		{
			_Values[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value) => _Values.TryGetValue(name, out value);
	}
}
