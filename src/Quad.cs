using UnityEngine;

[RequireComponent(typeof(MeshFilter),typeof(MeshRenderer)) ]
public class Quad : MonoBehaviour {

    public Material Mat;
	public static float QuadSize = 1;
	/// <summary>
	/// These initialisers read QuadSize once per instance, so changing QuadSize later does not
	/// affect quads that already exist.
	/// </summary>
	private float m_width = QuadSize;
	private float m_length = QuadSize;
	
	private void Start () {
		CreateQuad();
		
	}
	public void CreateQuad()
	{
		//点位
		Vector3[] _vertices = new Vector3[]{
			new Vector3(-0.5f, -0.5f, 0),
			new Vector3(-0.5f, 0.5f, 0),
			new Vector3(0.5f, 0.5f, 0),
			new Vector3(0.5f, -0.5f, 0)
		};
		//法线
		Vector3[] _normals = new Vector3[]{
			Vector3.back,
			Vector3.back,
			Vector3.back,
			Vector3.back
		};
		//贴图坐标
		Vector2[] _uvs = new Vector2[]{
			new Vector2(0,0),
			new Vector2(0,1),
			new Vector2(1,1),
			new Vector2(1,0)
		};
		//三角索引
		int[] _triangles = new int[]{0,1,2,0,2,3};
		
		//创建新mesh
		Mesh _mesh = new Mesh();
		//mesh赋值
		_mesh.vertices = _vertices;
		// All four normals point along -Z, the side the triangles face, which lights the quad as a flat face.
		_mesh.normals = _normals;
		_mesh.uv = _uvs;
		//将索引赋给mesh的三角
		_mesh.triangles = _triangles;
		//刷新mesh边界
		_mesh.RecalculateBounds();
		
		//组件
		MeshFilter _meshFilter = GetComponent<MeshFilter>();
		// These fallbacks add the components if they are absent; the mesh and material are
		// assigned as shared, not per instance.
		if (_meshFilter == null) {
			_meshFilter = gameObject.AddComponent<MeshFilter>();
		}
		if (_meshFilter != null) {
			_meshFilter.sharedMesh = _mesh;
		}
        MeshRenderer _meshRender = this.GetComponent<MeshRenderer>();
        if (_meshRender == null)
        {
            _meshRender = this.gameObject.AddComponent<MeshRenderer>();
        }
        _meshRender.sharedMaterial = Mat;
	}
	// Update is called once per frame
	void Update () {
	}
}
