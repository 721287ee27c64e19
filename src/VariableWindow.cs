/*
 * Builds a nine-slice window mesh on a 4 by 4 vertex grid. The corners and edges keep the
 * texture's border pixels while the centre stretches to w by h. Awake creates the renderer, filter
 * and mesh through Initialize. Update rebuilds the mesh in place when w or h differs from the last
 * build or when SetSize has flagged it.
 */
using UnityEngine;
using UnityEngine.Rendering;

[AddComponentMenu ("Common/VariableWindow")]
public class VariableWindow : MonoBehaviour
{
	[SerializeField] private Material material;
	/// <summary>
	/// Border widths are in texels for UVs and in mesh units for vertices.
	/// </summary>
	[SerializeField] private int left;
	[SerializeField] private int right;
	[SerializeField] private int top;
	[SerializeField] private int bottom;
	[SerializeField] private int w;
	[SerializeField] private int h;
	[SerializeField] private Color color;

	bool rebuild;
	int W,H;

	public void Awake()
	{
		Initialize();
	}

	// Use this for initialization
	public void Start ()
	{
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if (renderer == null) {
			Initialize ();
		}
		// Changing only color or the borders does not trigger a rebuild.
		rebuild |= (w != W || h != H);
		if (rebuild) {
			// Edits the shared mesh in place, so every filter holding that mesh changes too.
			SetupMesh(gameObject.GetComponent<MeshFilter>().sharedMesh);
		}
	}

	public void Initialize()
	{
		MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();
		if( meshRenderer == null )
		{
			meshRenderer = gameObject.AddComponent<MeshRenderer>();
		}

		meshRenderer.material = material;

		MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
		
		if( meshFilter == null )
		{
			meshFilter = gameObject.AddComponent<MeshFilter>();
		}

		if( meshFilter.sharedMesh == null )
		{
			meshFilter.sharedMesh = new Mesh();
		}
		
		Mesh mesh = meshFilter.sharedMesh;
		SetupMesh(mesh);
	}
	
	private void SetupMesh(Mesh mesh)
	{
		Vector3[] vertices = mesh.vertices;
		Vector3[] normals = mesh.normals;
		Color[] colors = mesh.colors;
		Vector2[] uv = mesh.uv;
		int[] triangles = mesh.triangles;

		// Arrays that already have the right size are reused. 9 quads of 2 triangles need 54
		// indices.
		if( vertices.Length != 4*4 )
		{
			vertices = new Vector3[4*4];
		}
		if( normals.Length != 4*4 )
		{
			normals = new Vector3[4*4];
		}
		if( uv.Length != 4*4 )
		{
			uv = new Vector2[4*4];
		}
		if( colors.Length != 4*4 )
		{
			colors = new Color[4*4];
		}
		if( triangles.Length != 3*3*2*3 )
		{
			triangles = new int[3*3*2*3];
		}

		float u0,u1;
		u0=u1=0;
		float u2,u3;
		u2=u3=1;
		float v0,v1;
		v0=v1=0;
		float v2,v3;
		v2=v3=1;
		// Without a texture the border UVs collapse to 0 and 1. For example, a 64-texel-wide
		// texture with left and right set to 16 gives u = 0, 0.25, 0.75, 1.
		if( material != null && material.mainTexture )
		{
			Texture tex = material.mainTexture;
			u1 = (float)left / tex.width;
			u2 = ((float)(tex.width-right)) / tex.width;
			v0 = (float)bottom / tex.height;
			v2 = ((float)(tex.height-top)) / tex.height;
		}
		
		for( int i=0; i<normals.Length; ++i )
		{
			normals[i] = Vector3.back;
		}
		for( int i=0; i<colors.Length; ++i )
		{
			colors[i] = color;
		}
		
		for( int j=0; j<4; ++j )
		{
			// Columns sit at -left, 0, w and w+right, and rows at top, 0, -h and -h-bottom, so the
			// local origin is the inner area's top-left corner.
			vertices[j*4+0].x = -left;
			vertices[j*4+1].x = 0;
			vertices[j*4+2].x = w;
			vertices[j*4+3].x = w+right;
			uv[j*4+0].x = u0;
			uv[j*4+1].x = u1;
			uv[j*4+2].x = u2;
			uv[j*4+3].x = u3;
		}
		
		for( int i=0; i<4; ++i )
		{
			vertices[0+i].y = top;
			vertices[4+i].y = 0;
			vertices[8+i].y = -h;
			vertices[12+i].y = -h-bottom;
			uv[0+i].y = v3;
			uv[4+i].y = v2;
			uv[8+i].y = v0;
			uv[12+i].y = v1;
		}
		
		for( int k=0; k<3; ++k )
		{
			for( int j=0; j<3; ++j )
			{
				// Cell (k, j) uses vertex a = k*4+j, with a+1 to its right, a+4 below and a+5
				// diagonal. For k=1, j=2, entries 30 to 35 are 6, 10, 7, 7, 10, 11.
				triangles[(k*3+j)*2*3+0] = k*4+j+0;
				triangles[(k*3+j)*2*3+1] = k*4+j+0+4;
				triangles[(k*3+j)*2*3+2] = k*4+j+1;
				triangles[(k*3+j)*2*3+3] = k*4+j+1;
				triangles[(k*3+j)*2*3+4] = k*4+j+0+4;
				triangles[(k*3+j)*2*3+5] = k*4+j+0+5;
			}
		}
		
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.colors = colors;
		mesh.uv = uv;
		mesh.triangles = triangles;
		
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();

		W = w;
		H = h;
		rebuild = false;
	}

	public void SetSize(int w, int h)
	{
		this.w = w;
		this.h = h;
		rebuild = true;
	}
}
