// Stand-in for the game engine's physics: Rigidbody integrated each fixed step, and trigger and
// collision messages for pairs of colliders that start or stop overlapping. The game is seen from
// above and its objects sit at different heights on purpose, so overlap is measured on x and z.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezeRotation = 112
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		Vector3 _Force;
		Vector3 _Torque;

		/// <summary>
		/// There is no mass here: a force goes straight into velocity over the step, which matches
		/// Unity only for a body whose mass is 1.
		/// </summary>
		public void AddForce(Vector3 force) { _Force += force; }
		public void AddTorque(Vector3 torque) { _Torque += torque; }
		public void AddTorque(float x, float y, float z) { _Torque += new Vector3(x, y, z); }

		internal void Step(float dt)
		{
			velocity += _Force * dt;
			if (useGravity)
			{
				velocity.y -= 9.81f * dt;
			}
			velocity *= Math.Max(0.0f, 1.0f - drag * dt);
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0.0f;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0.0f;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0.0f;
			transform.position += velocity * dt;

			angularVelocity += _Torque * dt;
			angularVelocity *= Math.Max(0.0f, 1.0f - angularDrag * dt);
			if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) angularVelocity.x = 0.0f;
			if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) angularVelocity.y = 0.0f;
			if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) angularVelocity.z = 0.0f;
			float speed = angularVelocity.magnitude;
			if (speed > 1e-6f)
			{
				transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, angularVelocity / speed) * transform.rotation;
			}
			_Force = Vector3.zero;
			_Torque = Vector3.zero;
		}
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		/// <summary>The reach of the collider on the x-z plane, in world units.</summary>
		internal abstract float Reach { get; }
		internal abstract Vector3 Centre { get; }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center;
		internal override float Reach => radius * Math.Max(Math.Abs(transform.localScale.x), Math.Abs(transform.localScale.z));
		internal override Vector3 Centre => transform.localToWorldMatrix.MultiplyPoint3x4(center);
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> _Touching = new HashSet<(Collider, Collider)>();

		internal static void Clear() { _Touching.Clear(); }

		internal static void Step(float dt, List<GameObject> objects)
		{
			foreach (GameObject go in objects.ToList())
			{
				Rigidbody rb = go.GetComponent<Rigidbody>();
				if (go.activeSelf && rb != null)
				{
					rb.Step(dt);
				}
			}

			List<Collider> colliders = objects.Where(o => o.activeSelf).Select(o => o.GetComponent<Collider>()).Where(c => c != null && c.enabled).ToList();
			Vector3[] centres = colliders.Select(c => c.Centre).ToArray();
			float[] reaches = colliders.Select(c => c.Reach).ToArray();
			bool[] moving = colliders.Select(c => c.GetComponent<Rigidbody>() != null).ToArray();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					float dx = centres[i].x - centres[j].x, dz = centres[i].z - centres[j].z, reach = reaches[i] + reaches[j];
					if ((moving[i] || moving[j]) && dx * dx + dz * dz < reach * reach)
					{
						now.Add((colliders[i], colliders[j]));
					}
				}
			}

			HashSet<(Collider, Collider)> before = _Touching;
			_Touching = now;
			// Only Enter and Exit messages exist in this stub; Unity also sends OnTriggerStay and
			// OnCollisionStay on each step while a pair keeps touching.
			foreach ((Collider a, Collider b) in now.Where(p => !before.Contains(p)).ToList())
			{
				Contact(a, b, "Enter");
			}
			foreach ((Collider a, Collider b) in before.Where(p => !now.Contains(p) && p.Item1.enabled && p.Item2.enabled && p.Item1.gameObject.activeSelf && p.Item2.gameObject.activeSelf).ToList())
			{
				// OnCollisionExit is never sent in this stub, because a parting pair without a
				// trigger gets no message; Unity sends it when two colliders stop touching.
				if (a.isTrigger || b.isTrigger)
				{
					Contact(a, b, "Exit");
				}
			}
		}

		static void Contact(Collider a, Collider b, string phase)
		{
			if (a.isTrigger || b.isTrigger)
			{
				Engine.Send(a.gameObject, "OnTrigger" + phase, b);
				Engine.Send(b.gameObject, "OnTrigger" + phase, a);
			}
			else
			{
				Engine.Send(a.gameObject, "OnCollision" + phase, new Collision { gameObject = b.gameObject });
				Engine.Send(b.gameObject, "OnCollision" + phase, new Collision { gameObject = a.gameObject });
			}
		}
	}
}
