/*
 * Holds one particle's state and advances it through its life; Update returns false only once the
 * particle has died.
 */
using UnityEngine;

public class Particle {

	public float _SpawnDelay;
	public float _Life;
	public float _TTL;
	public float _X;
	public float _Y;
	public float _Z;
	public float _EndX;
	public float _EndY;
	public float _EndZ;
	public float _CurrentX;
	public float _CurrentY;
	public float _CurrentZ;
	public float _Scale;
	public float _EndScale;
	public float _CurrentScale;
	public float _VX;
	public float _VY;
	public float _VZ;
	public float _Speed;
	public float _ScaleSpeed;
	public float _Red;
	public float _Green;
	public float _Blue;
	public float _Alpha;
	public float _Angle;
	public float _AngleSpeed;
	public bool _LocalSpace;
	public bool _Reverse;
	public float _T;
	public float _Colour;
	public float _DistanceToPlayer;
	public bool _IsAnEnvironmentalParticle;
	public bool _IsLine;
	public float _DistanceAlongLine;
	public Emitter _Emitter;
	public Transform _Parent;
	public ParticleData _ParticleData;
	public bool _IsFlipBook;
	public int _FlipBookFrame;

	public bool Update(float fTimeDelta) {

		// The spawn delay counts down first; until it runs out, the particle stays alive but
		// unchanged, and Particles does not draw it.
		_SpawnDelay -= fTimeDelta;
		if (_SpawnDelay > 0.0f) {
			return true;
		}
		_SpawnDelay = 0.0f;
		_TTL += fTimeDelta;
		// At the end of its life, an environmental particle is handed back to its emitter and
		// stays alive; any other particle reports death.
		if (_TTL >= _Life) {
			if (_IsAnEnvironmentalParticle) {
				_Emitter.SpawnEnvironmentalParticle (this);
				return true;
			}
			return false;
		}
		if (_IsFlipBook) {
			// The frame grows with age: with _FlipBookSizeF 16, half its life gives frame 8.
			float fT = _TTL / _Life;
			_FlipBookFrame = (int)(fT * _Emitter._FlipBookSizeF);
		}
		// With _Life 2 and _TTL 0.5, _Alpha is 0.75 and _T is 0.25, a quarter of the way from
		// start to end; when reversed, _T is 0.75 and _Colour 0.25.
		_Alpha = 1.0f - (_TTL / _Life);
		_Colour = _Alpha;
		_T = 0.0f;
		if (_Reverse) {
			_T = _Alpha;
			_Colour = 1.0f - _Colour;
		} else {
			_T = 1.0f - _Alpha;
		} 
		_CurrentX = _X + _T * (_EndX - _X);
		_CurrentY = _Y + _T * (_EndY - _Y);
		_CurrentZ = _Z + _T * (_EndZ - _Z);
		_CurrentScale = _Scale + _T * (_EndScale - _Scale);
		_Angle += _AngleSpeed * fTimeDelta;
		// Wraps by at most one turn per step.
		if (_Angle > 360.0f) {
			_Angle -= 360.0f;
		}
		if (_Angle < 0.0f) {
			_Angle += 360.0f;
		} 
		return true;
	}
}
