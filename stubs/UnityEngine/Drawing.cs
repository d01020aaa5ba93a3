// Stand-in for the game engine's drawing state. No renderer is rebuilt: renderers, materials,
// shader globals, meshes, sprites, the camera and the screen keep the values the scripts set, and
// the mesh and camera maths (and so what the camera sees) is done for real.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, float> _Floats = new Dictionary<string, float>();
		readonly Dictionary<string, Color> _Colors = new Dictionary<string, Color>();

		public Material(string name) { this.name = name; }

		public Material(Material source)
		{
			name = source.name + " (Instance)";
			_Floats = new Dictionary<string, float>(source._Floats);
			_Colors = new Dictionary<string, Color>(source._Colors);
		}

		public void SetFloat(string property, float value) { _Floats[property] = value; }
		public float GetFloat(string property) => _Floats.TryGetValue(property, out float v) ? v : 0.0f;
		public void SetColor(string property, Color value) { _Colors[property] = value; }
		public Color GetColor(string property) => _Colors.TryGetValue(property, out Color c) ? c : Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] _Materials = new Material[1];
		bool _Own;

		public Material[] sharedMaterials { get => _Materials; set { _Materials = value; _Own = false; } }
		public Material sharedMaterial { get => _Materials[0]; set { _Materials[0] = value; _Own = false; } }

		/// <summary>The first read gives this renderer its own copy, so changes to it touch no other object.</summary>
		public Material material
		{
			get
			{
				if (!_Own && _Materials[0] != null)
				{
					_Materials[0] = new Material(_Materials[0]);
					_Own = true;
				}
				return _Materials[0];
			}
			set { _Materials[0] = value; _Own = true; }
		}
	}

	public static class Shader
	{
		static readonly Dictionary<string, float> _Floats = new Dictionary<string, float>();
		static readonly Dictionary<string, Vector4> _Vectors = new Dictionary<string, Vector4>();

		public static void SetGlobalFloat(string name, float value) { _Floats[name] = value; }
		public static float GetGlobalFloat(string name) => _Floats.TryGetValue(name, out float v) ? v : 0.0f;
		public static void SetGlobalVector(string name, Vector4 value) { _Vectors[name] = value; }
		public static Vector4 GetGlobalVector(string name) => _Vectors.TryGetValue(name, out Vector4 v) ? v : default;
	}

	public class Mesh : Object
	{
		List<int[]> _SubMeshes = new List<int[]> { new int[0] };
		Vector3[] _Vertices = new Vector3[0];
		Vector3[] _Normals = new Vector3[0];
		Vector2[] _UV = new Vector2[0];
		Color[] _Colors = new Color[0];

		// As in the engine, a mesh keeps a copy of each array it is given, so the caller may go
		// on writing its own.
		public Vector3[] vertices { get => _Vertices; set => _Vertices = (Vector3[])value.Clone(); }
		public Vector3[] normals { get => _Normals; set => _Normals = (Vector3[])value.Clone(); }
		public Vector2[] uv { get => _UV; set => _UV = (Vector2[])value.Clone(); }
		public Color[] colors { get => _Colors; set => _Colors = (Color[])value.Clone(); }

		public int subMeshCount => _SubMeshes.Count;
		public int[] triangles
		{
			get => _SubMeshes.SelectMany(t => t).ToArray();
			set => _SubMeshes = new List<int[]> { value };
		}
		public int[] GetTriangles(int submesh) => _SubMeshes[submesh];

		/// <summary>Merges the pieces into one submesh, each piece moved by its matrix.</summary>
		public void CombineMeshes(CombineInstance[] combine)
		{
			List<Vector3> v = new List<Vector3>(), n = new List<Vector3>();
			List<Vector2> u = new List<Vector2>();
			List<int> t = new List<int>();
			foreach (CombineInstance c in combine)
			{
				int start = v.Count;
				v.AddRange(c.mesh.vertices.Select(p => c.transform.MultiplyPoint3x4(p)));
				n.AddRange(c.mesh.normals.Select(p => c.transform.MultiplyVector(p).normalized));
				u.AddRange(c.mesh.uv);
				t.AddRange(c.mesh.triangles.Select(i => i + start));
			}
			vertices = v.ToArray();
			normals = n.Count == v.Count ? n.ToArray() : new Vector3[v.Count];
			uv = u.Count == v.Count ? u.ToArray() : new Vector2[v.Count];
			triangles = t.ToArray();
		}

		/// <summary>Each vertex normal is the normalised sum of the normals of the faces that use it.</summary>
		public void RecalculateNormals()
		{
			Vector3[] sum = new Vector3[vertices.Length];
			int[] tris = triangles;
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				Vector3 a = vertices[tris[i]], b = vertices[tris[i + 1]], c = vertices[tris[i + 2]];
				Vector3 face = Vector3.Cross(b - a, c - a);
				sum[tris[i]] += face;
				sum[tris[i + 1]] += face;
				sum[tris[i + 2]] += face;
			}
			normals = sum.Select(s => s.normalized).ToArray();
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component
	{
		Mesh _Mesh;
		public Mesh mesh { get => _Mesh ?? (_Mesh = new Mesh { name = name }); set => _Mesh = value; }
	}

	public class Sprite : Object { }

	public class Camera : Component
	{
		public float fieldOfView = 60.0f;

		public static Camera main => Engine.Objects.Where(o => o.activeSelf && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		/// <summary>A screen point (pixels, depth in world units in front of the camera) to the world.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float half = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * p.z;
			float aspect = (float)Screen.width / Screen.height;
			Vector3 local = new Vector3((p.x / Screen.width * 2.0f - 1.0f) * half * aspect, (p.y / Screen.height * 2.0f - 1.0f) * half, p.z);
			return transform.position + transform.rotation * local;
		}

		/// <summary>Whether a world point lies inside the view: ScreenToWorldPoint the other way round.</summary>
		internal bool Sees(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float half = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * local.z;
			float aspect = (float)Screen.width / Screen.height;
			return local.z > 0.0f && Math.Abs(local.y) <= half && Math.Abs(local.x) <= half * aspect;
		}
	}

	public struct Resolution
	{
		public int width;
		public int height;
		public int refreshRate;
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
		public static bool fullScreen = true;
		public static Resolution[] resolutions =
		{
			new Resolution { width = 1280, height = 720, refreshRate = 60 },
			new Resolution { width = 1920, height = 1080, refreshRate = 60 },
			new Resolution { width = 2560, height = 1440, refreshRate = 60 },
		};

		public static void SetResolution(int w, int h, bool full)
		{
			width = w;
			height = h;
			fullScreen = full;
		}
	}

	public static class Cursor
	{
		public static bool visible = true;
	}

	/// <summary>Editor drawing: there is no editor here, so nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireSphere(Vector3 centre, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
