using UnityEngine;
using System.IO;
using System.Text;

/// <summary>
/// When _ExportOBJ is set, merges the _DummyLevel meshes into this object's mesh and writes it to
/// Level.obj.
/// </summary>
public class LevelDesign : MonoBehaviour 
{
	public bool _ExportOBJ;

	public MeshFilter[] _DummyLevel;
	
	// Use this for initialization
	void Start() 
	{
		if (_ExportOBJ == true)
		{
			// Combine all the _DummyLevel meshes into a single combined mesh.
			
			CombineInstance[] combine = new CombineInstance[_DummyLevel.Length];
			
			for (int i = 0; i < _DummyLevel.Length; i++)
			{
				combine[i].mesh = _DummyLevel[i].mesh;
				combine[i].transform = _DummyLevel[i].transform.localToWorldMatrix;
				// Source pieces are hidden so only the combined mesh shows.
				_DummyLevel[i].gameObject.active = false;
			}
			
			transform.GetComponent<MeshFilter>().mesh = new Mesh();
			transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
			transform.gameObject.active = true;
			
			// Flip the x-axis of the mesh (as OBJ is right handed).
			Mesh mesh = transform.GetComponent<MeshFilter>().mesh;
			Vector3[] vertices = mesh.vertices;
			
			for (int u = 0; u < vertices.Length; u++)
			{
				// Negating x mirrors the mesh, which reverses triangle winding; the face lines
				// below swap the first and last index to restore it.
				vertices[u].x *= -1.0f;
			}

			mesh.vertices = vertices;
			// Normals are recalculated after the mirror so they match the new vertex positions. The
			// mirror reversed the winding, so they come out inward and are turned back.
			mesh.RecalculateNormals();
			Vector3[] normals = mesh.normals;
			for (int u = 0; u < normals.Length; u++)
			{
				normals[u] *= -1.0f;
			}
			mesh.normals = normals;

			MeshFilter mf = transform.GetComponent<MeshFilter>();
			
			Mesh m = transform.GetComponent<MeshFilter>().mesh;
			Material[] mats = mf.GetComponent<Renderer>().sharedMaterials;
			
			StringBuilder sb = new StringBuilder();
			sb.Append("g ").Append(mf.name).Append("\n");

			foreach(Vector3 v in m.vertices) 
			{
				sb.Append(string.Format("v {0} {1} {2}\n", v.x, v.y, v.z));
			}

			sb.Append("\n");

			foreach (Vector3 normal in m.normals)
			{
				sb.Append(string.Format("vn {0} {1} {2}\n", normal.x, normal.y, normal.z));
			}
			
			sb.Append("\n");

			foreach(Vector3 v in m.uv) 
			{
				sb.Append(string.Format("vt {0} {1}\n", v.x, v.y));
			}
			
			for (int material=0; material < m.subMeshCount; material ++) 
			{
				sb.Append("\n");
				// Assumes one shared material per submesh; fewer materials than submeshes throws
				// here.
				sb.Append("usemtl ").Append(mats[material].name).Append("\n");
				sb.Append("usemap ").Append(mats[material].name).Append("\n");
				
				int[] triangles = m.GetTriangles(material);
				
				for (int i=0;i<triangles.Length;i+=3) 
				{
					// OBJ indices start at 1, hence the plus one on every index.
					sb.Append(string.Format("f {2}/{2}/{2} {1}/{1}/{1} {0}/{0}/{0}\n", triangles[i]+1, triangles[i+1]+1, triangles[i+2]+1));
				}
			}
			
			Debug.Log("Geometry = " + sb.ToString());
			
			// Written relative to the working directory, overwriting any previous export.
			using (StreamWriter writer = new StreamWriter("Level.obj"))
			{
				writer.Write(sb.ToString());
			}
		}
	}
}
