using UnityEngine;

/// <summary>
/// Fades a looping sound in while something is inside its zone and out after.
/// </summary>
public class ComputerSound : MonoBehaviour {

    AudioSource _Audio;

    float _Volume;

    float _Scale;

    int _Semaphore;

    Damage _Damage;
    // Use this for initialization
    void Start () {
        _Audio = GetComponent<AudioSource>();
        _Volume = _Audio.volume;

        _Scale = 0.0f;

        _Semaphore = 0;

        _Damage = GameObject.Find("Damage").GetComponent<Damage>();
    }
	
	// Update is called once per frame
	void Update () {

        if (_Damage.IsLevelOver())
        {
            // Level end forces the fade-out regardless of entries.
            _Semaphore = 0;
        }

        if (_Semaphore > 0)
        {
            _Scale += Time.deltaTime;

            if (_Scale > 1)
            {
                // The scale holds at 1, so the volume stays full while occupied.
                _Scale = 1;
            }
        }
        else
        {
            _Scale -= Time.deltaTime;
            if (_Scale < 0)
            {
                _Scale = 0;
            }
        }

        _Audio.volume = _Volume * _Scale;
	}

    public void Enter()
    {
        _Semaphore += 1;
    }

    public void Leave()
    {
        // Any single leave clears all entries, not just one.
        _Semaphore = 0;
    }
}
