/*
 * Gives the direction along which Particles places line particles.
 */
using UnityEngine;

public class ParticleData : MonoBehaviour {

	public Vector3 _Direction;
}
