using UnityEngine;

/// <summary>
/// Batches camera-facing quads into one mesh. AddQuad fills the next of _Count slots, and Render
/// writes the batch to the mesh, collapsing the slots not filled this frame, then starts a new one.
/// </summary>
public class QuadRender
{
	private int			_Count;
	private Mesh		_Mesh;
	private Transform	_Transform;
	private Vector3[]	_Vertices;
	private Vector2[]	_UV;
	private Color[]		_Colours;
	private int			_Quads;
	public float		_HeightScale = 1.0f;

	public QuadRender(int iCount, Mesh pMesh, bool bDynamic)
	{
		_Count = iCount;
		_Mesh = pMesh;
		_Vertices = new Vector3[iCount * 4];
		_UV = new Vector2[iCount * 4];
		_Colours = new Color[iCount * 4];
	}

	public void SetTransform(Transform pTransform)
	{
		_Transform = pTransform;
	}

	/// <summary>
	/// One quad centred on the world point, width by height times _HeightScale on the x-z plane,
	/// turned by fAngle degrees about y, with the uv rectangle (fU0, fV0) to (fU1, fV1) and the
	/// corner values c0 to c3 as colours. Quads past the count are dropped.
	/// </summary>
	public void AddQuad(float fX, float fY, float fZ, float fWidth, float fHeight, float c0, float c1, float c2, float c3, float fU0, float fV0, float fU1, float fV1, float fAngle, bool bFlag)
	{
		if (_Quads >= _Count)
		{
			return;
		}
		Vector3 Centre = new Vector3(fX, fY, fZ);
		if (_Transform != null)
		{
			Centre = _Transform.InverseTransformPoint(Centre);
		}
		Quaternion Turn = Quaternion.Euler(0.0f, fAngle, 0.0f);
		float HalfWidth = fWidth * 0.5f;
		float HalfHeight = fHeight * _HeightScale * 0.5f;
		int v = _Quads * 4;
		_Vertices[v + 0] = Centre + Turn * new Vector3(-HalfWidth, 0.0f, -HalfHeight);
		_Vertices[v + 1] = Centre + Turn * new Vector3(-HalfWidth, 0.0f, HalfHeight);
		_Vertices[v + 2] = Centre + Turn * new Vector3(HalfWidth, 0.0f, HalfHeight);
		_Vertices[v + 3] = Centre + Turn * new Vector3(HalfWidth, 0.0f, -HalfHeight);
		_UV[v + 0] = new Vector2(fU0, fV0);
		_UV[v + 1] = new Vector2(fU0, fV1);
		_UV[v + 2] = new Vector2(fU1, fV1);
		_UV[v + 3] = new Vector2(fU1, fV0);
		_Colours[v + 0] = new Color(c0, c0, c0, c0);
		_Colours[v + 1] = new Color(c1, c1, c1, c1);
		_Colours[v + 2] = new Color(c2, c2, c2, c2);
		_Colours[v + 3] = new Color(c3, c3, c3, c3);
		_Quads++;
	}

	public void Render()
	{
		for (int v = _Quads * 4; v < _Vertices.Length; v++)
		{
			_Vertices[v] = Vector3.zero;
		}
		_Mesh.vertices = _Vertices;
		_Mesh.uv = _UV;
		_Mesh.colors = _Colours;
		_Mesh.triangles = XGDKIndexCache.GetIndexTable(_Count * 6);
		_Quads = 0;
	}
}
