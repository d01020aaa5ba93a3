// Stand-in for the game engine's objects: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform (a parent carries its children's positions; rotation and scale are each object's own),
// ScriptableObject and the inspector attributes. The engine cannot be had here; the frame that
// drives these is in Engine.cs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string _Name;
		public virtual string name { get => _Name; set => _Name = value; }
		/// <summary>As in the engine, an object reference tests true when it is set.</summary>
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _Components = new List<Component>();
		bool _Active = true;
		internal bool _Awake;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Register(this);
		}

		public bool activeSelf => _Active;
		public bool active { get => _Active; set => SetActive(value); }

		public void SetActive(bool value)
		{
			bool was = _Active;
			_Active = value;
			if (value && !was)
			{
				Engine.Activated(this);
			}
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in _Components)
			{
				if (c is T t)
				{
					return t;
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c._GameObject = this;
			_Components.Add(c);
			return c;
		}

		public static GameObject Find(string name) => Engine.Find(name);
	}

	public class Component : Object
	{
		internal GameObject _GameObject;
		public override string name { get => _GameObject.name; set => _GameObject.name = value; }
		public GameObject gameObject => _GameObject;
		public Transform transform => _GameObject.transform;
		public string tag => _GameObject.tag;
		public T GetComponent<T>() where T : class => _GameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _Started;
	}

	public class ScriptableObject : Object { }

	public class Transform : Component
	{
		Vector3 _Euler;
		Quaternion _Rotation = Quaternion.identity;
		Transform _Parent;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		/// <summary>As in the engine, a child keeps its world position when it is given a parent.</summary>
		public Transform parent
		{
			get => _Parent;
			set { Vector3 world = position; _Parent = value; position = world; }
		}
		public Vector3 position
		{
			get => _Parent == null ? localPosition : _Parent.localToWorldMatrix.MultiplyPoint3x4(localPosition);
			set => localPosition = _Parent == null ? value : _Parent.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => _Rotation;
			set { _Rotation = value; _Euler = value.eulerAngles; }
		}
		public Vector3 localEulerAngles
		{
			get => _Euler;
			set { _Euler = value; _Rotation = Quaternion.Euler(value); }
		}
		public Vector3 forward => _Rotation * Vector3.forward;
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(_Rotation) * (p - position);
			return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
		}
		public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, _Rotation, localScale);
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspectorAttribute : Attribute { }
}
