/*
 * Fixed array of reusable particles whose live ones are packed below _FP. Allocate takes the next
 * free slot, and a dead particle is swapped with the last live one, so Begin and GetNextParticle
 * always walk a dense range.
 */
using UnityEngine;

public class ParticlePool {

	Particle[] _Particles;
	int _TotalCount;
	int _LP;
	int _FP;
	int _CP;

	public ParticlePool(int iCount) {

		_Particles = new Particle[iCount];
		for (int i = 0; i < iCount; i++) {
			_Particles [i] = new Particle ();
		}
		_TotalCount = iCount;
		_FP = 0;
		_LP = 0;
	}

	public Particle Begin() {
		
		_CP = 0;
		if (_CP == 0 && _LP == 0 && _FP == 0) {
			return null;
		}
		return _Particles [_CP];
	}

	public Particle GetNextParticle() {

		if (_CP == _FP) {
			return null;
		}
		_CP++;
		return _Particles [_CP-1];
	}

	/// <summary>
	/// Swaps the dead particle with the last live one and steps the cursor back, so the moved
	/// particle is visited next: live A, B, C with B dead becomes A, C, B with _FP 2.
	/// </summary>
	public void CurrentParticleIsDead() {

		Particle pLP = _Particles [_LP];
		Particle pCP = _Particles [_CP - 1];
		_Particles [_LP] = pCP;
		_CP--;
		_Particles [_CP] = pLP;
		if (_LP > 0) {
			_LP--;
		}
		_FP--;
	}

	/// <summary>
	/// Returns null when full; slots are reused with their old field values.
	/// </summary>
	public Particle Allocate() {

		if (_FP == _TotalCount) {
			return null;
		}
		_FP++;
		_LP = _FP - 1;
		return _Particles [_FP - 1];
	}

	public void DisplayDebug() {

		Debug.Log (string.Empty);
		Debug.Log ("CP = " + _CP + " LP = " + _LP + " FP = " + _FP);
	}

	public void Purge() {

		_CP = 0;
		_LP = 0;
		_FP = 0;
	}
}
