/*
 * Steps through _SequencerData in order, holding each entry's y in _NextWave for that entry's x
 * seconds, and goes inactive after the last entry.
 */
using UnityEngine;

public class Sequencer : MonoBehaviour
{
	// Each waves' setup; Delay between waves, index to next wave.
	public Vector4[] _SequencerData;
    public int _CurrentWaveIndex;
    public float _CurrentDelay;
    public int _NextWave;
    public bool _Active;

    private void Start()
    {
        _CurrentWaveIndex   = 0;
        // With an empty array this block does not set _Active.
        if(_SequencerData.Length != 0) {
            _Active         = true;
            _CurrentDelay   = _SequencerData[0].x;
            _NextWave       = (int)_SequencerData[0].y;
        }
    }

    private void Update()
    {
        if (_Active == false) {
            return;
        }

        _CurrentDelay -= Time.deltaTime;
        if(_CurrentDelay <= 0.0f) {
            // For data (3, 1) then (5, 2), _NextWave is 1 for 3 seconds, then 2 for 5 seconds, and
            // then the sequence stops.
            _CurrentWaveIndex++;
            if(_CurrentWaveIndex == _SequencerData.Length) {
                _Active = false;
            }
            else {
				_CurrentDelay   = _SequencerData[_CurrentWaveIndex].x;
				_NextWave       = (int)_SequencerData[_CurrentWaveIndex].y;
            }
        }
    }
}
