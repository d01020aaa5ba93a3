/*
 * Owns a fixed pool of particles sized by _QuadCount and draws them as quads in one QuadRender
 * mesh. Callers take particles through GetParticle or Duplicate and fill in their fields. Each
 * LateUpdate walks the live range, advances each particle, releases dead ones, adds a quad for
 * each one past its spawn delay, then renders. When a Director exists, its roll is added to every
 * drawn angle. A second, list-based path (Initialise, UpdateAndRenderAll, DrawParticle) keeps its
 * own pool and active list and can sort by progress.
 */
using UnityEngine;
using System.Collections.Generic;

public class Particles : MonoBehaviour {

	Director _Director;
	LinkedList<Particle> _Pool;
	LinkedList<Particle> _Active;
	List<Particle> _ClearList;
	List<Particle> _SortedList;
	QuadRender _QR;
	public int _QuadCount;
	public float _HeightScale;
	public int _ActiveCount;
	int _DebugCount;
	[HideInInspector]
	public bool _Visible;
	public bool _Sort;
	ParticlePool _ParticlePool;
	bool _DisableDraw;

	// Use this for initialization
	void Awake () {

		// The Director is optional; without it, angles get no roll.
		GameObject ob = GameObject.Find ("Director");
		if (ob != null) {
			_Director = ob.GetComponent<Director> ();
		}
		_Pool = null;
		_Active = null;
		MeshFilter pMeshFilter = GetComponent<MeshFilter> ();
		// The renderer and the array pool are both sized by _QuadCount.
		_QR = new QuadRender (_QuadCount, pMeshFilter.mesh, true);
		Transform pTransform = GetComponent<Transform> ();
		_QR.SetTransform (pTransform);
		_QR._HeightScale = _HeightScale;
		Initialise (_QuadCount);
		_ActiveCount = 0;
		_DebugCount = 0;
		_ParticlePool = new ParticlePool (_QuadCount);
	}

	/// <summary>
	/// Unity calls these when the renderer becomes visible or invisible to any camera.
	/// </summary>
	void OnBecameVisible() {
		_Visible = true;
	}

	void OnBecameInvisible() {
		_Visible = false;
	}

	// Update is called once per frame
	void LateUpdate () {
	
		// These UVs are the whole texture, except for a flipbook particle, which sets them to its
		// frame's cell.
		float fTimeDelta = Time.deltaTime;
		Particle pParticle;
		float us = 0.0f;
		float vs = 0.0f;
		float uT = 1.0f;
		float vT = 1.0f;

		// Begin only tells whether anything is live; the loop then takes particles from
		// GetNextParticle until it returns null.
		pParticle = _ParticlePool.Begin ();
		while (pParticle != null) {
			pParticle = _ParticlePool.GetNextParticle ();
			if (pParticle != null) {
				// The dead particle is swapped out and the cursor stepped back, so the particle
				// moved into its slot is still processed this frame.
				if (pParticle.Update (fTimeDelta) == false) {
					_ActiveCount--;
					_ParticlePool.CurrentParticleIsDead();
				} else {
					// Particles still in their spawn delay are updated but not drawn.
					if (pParticle._SpawnDelay <= 0.0f) {
						float fAngle = pParticle._Angle;
						if (_Director != null) {
							fAngle += _Director._Roll;
						}
						// Only one turn is taken off: an angle of 350 with a roll of 20 draws at
						// 10.
						if (fAngle > 360.0f) {
							fAngle -= 360.0f;
						}
						if (pParticle._IsFlipBook) {
							// The cell's corner comes from the emitter's tables: a corner of
							// (0.25, 0.5) with sizes 0.25 spans u 0.25 to 0.5 and v 0.5 to 0.75.
							us = pParticle._Emitter._FlipbookU[pParticle._FlipBookFrame];
							vs = pParticle._Emitter._FlipbookV[pParticle._FlipBookFrame];
							uT = us + pParticle._Emitter._USize;
							vT = vs + pParticle._Emitter._VSize;
						} else {
							us = 0.0f;
							vs = 0.0f;
							uT = 1.0f;
							vT = 1.0f;
						}
						// With drawing disabled, particles still age and die, but no quads are
						// added.
						if (_DisableDraw == false) {
							// Local-space particles are offset by their parent's current position,
							// so they follow it; line particles ignore the interpolated position
							// and sit _DistanceAlongLine along their ParticleData direction from
							// the parent.
							if (pParticle._LocalSpace) {
								_QR.AddQuad (pParticle._CurrentX + pParticle._Parent.position.x, pParticle._CurrentY + pParticle._Parent.position.y, pParticle._CurrentZ + pParticle._Parent.position.z, pParticle._CurrentScale, pParticle._CurrentScale, pParticle._Colour, pParticle._Colour, pParticle._Colour, pParticle._Colour, us, vs, uT, vT, fAngle, false);
							} else if (pParticle._IsLine) {
								float fX = pParticle._Parent.position.x + pParticle._ParticleData._Direction.x * pParticle._DistanceAlongLine;
								float fY = pParticle._Parent.position.y + pParticle._ParticleData._Direction.y * pParticle._DistanceAlongLine;
								float fZ = pParticle._Parent.position.z + pParticle._ParticleData._Direction.z * pParticle._DistanceAlongLine;
								_QR.AddQuad (fX, fY, fZ, pParticle._CurrentScale, pParticle._CurrentScale, pParticle._Colour, pParticle._Colour, pParticle._Colour, pParticle._Colour, us, vs, uT, vT, fAngle, false);
							} else {
								_QR.AddQuad (pParticle._CurrentX, pParticle._CurrentY, pParticle._CurrentZ, pParticle._CurrentScale, pParticle._CurrentScale, pParticle._Colour, pParticle._Colour, pParticle._Colour, pParticle._Colour, us, vs, uT, vT, fAngle, false);
							}
						}
					}
				}
			}
		}
		_QR.Render ();
	}

	public int GetQuadCount() {
		return _QuadCount;
	}

	/// <summary>
	/// The lists are created only on the first call, so a later call adds iCount more particles to
	/// the same pool.
	/// </summary>
	void Initialise(int iCount) {

		if (_Pool == null) {
			Debug.Log ("Creating pools " + gameObject.name + " Count = " + iCount);
			_Pool = new LinkedList<Particle>();
			_Active = new LinkedList<Particle>();
			_ClearList = new List<Particle>();
			_SortedList = new List<Particle>();
		}
		for (int i = 0; i < iCount; i++) {
			Particle pParticle = new Particle();
			_Pool.AddLast (pParticle);
		}
	}

	void UpdateAndRenderAll(float fTimeDelta) {

		if (_Active.Count == 0) {
			return;
		}
		// Sorting draws the particles with the highest _T, furthest along their path, first.
		if (_Sort) {
			_SortedList.Clear ();
			for (LinkedListNode<Particle> it = _Active.First; it != null; it = it.Next) {
				_SortedList.Add (it.Value);
			}
			_SortedList.Sort ((Particle x, Particle y) => {return y._T.CompareTo(x._T);});
			for (int i = 0; i < _SortedList.Count; i++) {
				DrawParticle (_SortedList[i], fTimeDelta);
			}
		} else {
			for (LinkedListNode<Particle> it = _Active.First; it != null; it = it.Next) {
				DrawParticle (it.Value, fTimeDelta);
			}
		}
		// Dead particles move back to _Pool only after drawing, so _Active is not changed while it
		// is being walked.
		for (int i = 0; i < _ClearList.Count; i++) {
			_Active.Remove (_ClearList [i]);
			_Pool.AddLast (_ClearList [i]);
		}
		_ClearList.Clear ();
	}
		
	void DrawParticle(Particle pParticle, float fTimeDelta) {

		if (pParticle.Update (fTimeDelta) == false) {
			_ClearList.Add (pParticle);
			_ActiveCount--;
			return;
		}
		if (pParticle._SpawnDelay > 0.0f) {
			return;
		}
		float fAngle = pParticle._Angle;
		if (_Director != null) {
			fAngle += _Director._Roll;
		}
		if (fAngle > 360.0f) {
			fAngle -= 360.0f;
		}
		if (_DisableDraw == false) {
			if (pParticle._LocalSpace) {
				_QR.AddQuad (pParticle._CurrentX + pParticle._Parent.position.x, pParticle._CurrentY + pParticle._Parent.position.y, pParticle._CurrentZ + pParticle._Parent.position.z, pParticle._CurrentScale, pParticle._CurrentScale, pParticle._Colour, pParticle._Colour, pParticle._Colour, pParticle._Colour, 0.0f, 0.0f, 1.0f, 1.0f, fAngle, false);
			} else {
				_QR.AddQuad (pParticle._CurrentX, pParticle._CurrentY, pParticle._CurrentZ, pParticle._CurrentScale, pParticle._CurrentScale, pParticle._Colour, pParticle._Colour, pParticle._Colour, pParticle._Colour, 0.0f, 0.0f, 1.0f, 1.0f, fAngle, false);
			}
		}
	}

	/// <summary>
	/// Returns null when all _QuadCount slots are live; each successful take is counted in
	/// _ActiveCount.
	/// </summary>
	public Particle GetParticle() {

		Particle pParticle = _ParticlePool.Allocate ();
		if (pParticle != null) {
			_ActiveCount++;
		}
		return pParticle;
	}
	
	/// <summary>
	/// Copies the listed fields onto a freshly taken slot; fields not copied keep whatever that
	/// slot held before. Returns null when the pool is full.
	/// </summary>
	public Particle Duplicate(Particle pParticle) {

		Particle pNewParticle = GetParticle();
		if (pNewParticle != null) {
			pNewParticle._SpawnDelay = pParticle._SpawnDelay;
			pNewParticle._Life = pParticle._Life;
			pNewParticle._TTL = pParticle._TTL;
			pNewParticle._X = pParticle._X;
			pNewParticle._Y = pParticle._Y;
			pNewParticle._Z = pParticle._Z;
			pNewParticle._EndX = pParticle._EndX;
			pNewParticle._EndY = pParticle._EndY;
			pNewParticle._EndZ = pParticle._EndZ;
			pNewParticle._CurrentX = pParticle._CurrentX;
			pNewParticle._CurrentY = pParticle._CurrentY;
			pNewParticle._CurrentZ = pParticle._CurrentZ;
			pNewParticle._Scale = pParticle._Scale;
			pNewParticle._EndScale = pParticle._EndScale;
			pNewParticle._CurrentScale = pParticle._CurrentScale;
			pNewParticle._VX = pParticle._VX;
			pNewParticle._VY = pParticle._VY;
			pNewParticle._VZ = pParticle._VZ;
			pNewParticle._Speed = pParticle._Speed;
			pNewParticle._ScaleSpeed = pParticle._ScaleSpeed;
			pNewParticle._Angle = pParticle._Angle;
			pNewParticle._AngleSpeed = pParticle._AngleSpeed;
			pNewParticle._LocalSpace = pParticle._LocalSpace;
			pNewParticle._Reverse = pParticle._Reverse;
			pNewParticle._T = pParticle._T;
			pNewParticle._Colour = pParticle._Colour;
			pNewParticle._DistanceToPlayer = pParticle._DistanceToPlayer;
			pNewParticle._Parent = pParticle._Parent;
		}
		return pNewParticle;
	}

	/// <summary>
	/// Drops every live particle at once by resetting the array pool's indices; the particle
	/// objects are kept for reuse.
	/// </summary>
	public void Purge() {
		_ParticlePool.Purge ();
	}

	public void DisableDraw() {
		_DisableDraw = true;
	}

	public void EnableDraw() {
		_DisableDraw = false;
	}
}
