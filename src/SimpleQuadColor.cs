/*
 * Tints a quad with one flat colour by giving its material a white texture and writing colours
 * into the mesh's vertex colours.
 */
using UnityEngine;

public class SimpleQuadColor : MonoBehaviour
{
	[SerializeField]
	Color color;

	// Use this for initialization
	public void Start()
	{
		// renderer.material gives this object its own material copy, so the texture change leaves
		// other objects alone.
		renderer.material.mainTexture = Texture2D.whiteTexture;
		SetColor(color);
	}
	
	// Update is called once per frame
	public void Update()
	{
		
	}
	
	public void SetRGBA(float r, float g, float b, float a)
	{
		SetColor(new Color(r,g,b,a));
	}

	public void SetAlpha(float alpha)
	{
		// Keeps each vertex's colour and replaces only alpha; vertices past the existing colour
		// array copy the previous one.
		Mesh m = gameObject.GetComponent<MeshFilter>().mesh;
		Vector3[ ] v = m.vertices;
		UnityEngine.Color[ ] cs = new UnityEngine.Color[v.Length];
		for (int i = 0; i < v.Length; ++i)
		{
			if (m.colors.Length > i)
			{
				cs[i] = m.colors[i];
			} else if (i > 0)
			{
				cs[i] = cs[i - 1];
			}
			cs[i].a = alpha;
		}
		m.colors = cs;
	}

	public void SetColor(Color color)
	{
		// MeshFilter.mesh gives this object its own mesh copy, so other objects sharing the mesh
		// keep their colours.
		Mesh m = gameObject.GetComponent<MeshFilter>().mesh;
		Vector3[ ] v = m.vertices;
		UnityEngine.Color[ ] cs = new UnityEngine.Color[v.Length];
		for (int i = 0; i < v.Length; ++i)
		{
			cs[i] = color;
		}
		m.colors = cs;
	}
}
