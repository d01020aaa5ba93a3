/*
 * Spins a pod until the player comes within _MinDistance, then makes it swell and jitter before
 * hiding it, shattering its debris and releasing its hidden swarmers. Each frame, the Shatter
 * object is set to the pod's position, rotation and scale, so the debris breaks apart from where
 * the pod stands.
 */
using UnityEngine;

public class SwarmPod : MonoBehaviour
{
	private Transform _Transform;
	private Transform _PlayerTransform;
	private Vector3 _Scale;
	public float _ScaleRange;
	private float _BaseScale;

	private Vector3 _Angles;
	private float _AngleSpeed;

	private float _ExplodeTime;
	public float _ExplodeSpeed;
	private bool _Triggered;

    public float _MinDistance;

    public Shatter _Shatter;

	public Swarmer[] _Swarmers;

	// Use this for initialization
	void Start()
    {
		_Transform          = GetComponent<Transform>();
		_PlayerTransform    = GameObject.Find("Player").GetComponent<Transform>();
		_Scale              = new Vector3(1.0f, 1.0f, 1.0f);
		_BaseScale          = _Transform.localScale.x;

		_Angles             = new Vector3(Random.Range(0.0f, 360.0f), Random.Range(0.0f, 360.0f), Random.Range(0.0f, 360.0f));
		_AngleSpeed         = Random.Range(10.0f, 20.0f);

		// Setup swarmers.
		for (int i = 0; i < _Swarmers.Length; i++) {
			// Each swarmer is placed at the pod and switched off until Swarm is called.
			_Swarmers[i].Setup(_Transform.position);
		}
	}

	private void Update()
    {
		// Distance to player.
		float Distance      = Vector3.Distance(_Transform.position, _PlayerTransform.position);

		// Check if triggered.
		if (Distance <= _MinDistance) {
			// Once set, the trigger stays on even if the player moves away again.
			_Triggered = true;
		}

		// If needed, spawn swarm and destroy this thing.
		if (_Triggered == true) {
			// _ExplodeTime rises from 0 to 1 at _ExplodeSpeed per second, so a speed of 0.5 takes
			// two seconds.
			_ExplodeTime += (_ExplodeSpeed * Time.deltaTime);
			if (_ExplodeTime > 1.0f) {
				_ExplodeTime = 1.0f;
				// Deactivating stops later Updates, but the rest of this frame still runs.
				gameObject.SetActive(false);

                // Shatter!
                // Debris.
                if(_Shatter != null) {
                    _Shatter.DoShatter();
                }

				// Spawn all the bad guys.
				for (int i = 0; i < _Swarmers.Length; i++) {
					_Swarmers[i].Swarm();
				}
			}

			// The jitter grows with _ExplodeTime: with a base of 1, a range of 0.5 and a time of
			// 0.4, each axis lands between 0.8 and 1.2.
			_Scale.x            = _BaseScale + (Random.Range(-_ScaleRange, _ScaleRange) * _ExplodeTime);
			_Scale.y            = _BaseScale + (Random.Range(-_ScaleRange, _ScaleRange) * _ExplodeTime);
			_Scale.z            = _BaseScale + (Random.Range(-_ScaleRange, _ScaleRange) * _ExplodeTime);

			_Transform.localScale   = _Scale;
		}

		// Spin the object.
		_Angles.x  += _AngleSpeed * Time.deltaTime;
		if (_Angles.x > 360.0f) {
			_Angles.x  -= 360.0f;
		}
		_Angles.y  += _AngleSpeed * Time.deltaTime;
		if (_Angles.y > 360.0f) {
			_Angles.y  -= 360.0f;
		}
		_Transform.localEulerAngles = _Angles;

        // Position the 'Shatter' thing.
        if(_Shatter != null) {
            _Shatter._Transform.position = _Transform.position;
			_Shatter._Transform.localEulerAngles = _Transform.localEulerAngles;
			_Shatter._Transform.localScale = _Transform.localScale;
        }
	}
}
