/*
 * Fades a full-screen quad by writing alpha into its mesh vertex colours. ExecFadeIn or
 * ExecFadeOut records a start time and duration, then each Update measures elapsed real time and
 * sets the alpha until the duration passes.
 */
using UnityEngine;

public class FadeQuad : MonoBehaviour
{
		const int EXEC_FADE_NONE = 0;
		const int EXEC_FADE_IN = 1;
		const int EXEC_FADE_OUT = 2;
		/// <summary>
		/// Holds one of the EXEC_FADE constants; time is elapsed real seconds, term the duration
		/// and alpha the last alpha written.
		/// </summary>
		int exec;
		float time;
		float term;
		float alpha;

		float startTime;

		public FadeQuad ()
		{
		}

		// 初期化
		public void Start ()
		{
				renderer.material.mainTexture = Texture2D.whiteTexture;
		}

		// 更新
		public void Update ()
		{
				switch (exec) {
				case EXEC_FADE_IN:
						if (time >= term) {
								exec = EXEC_FADE_NONE;
								gameObject.SetActive (false);
						} else {
								// Uses the time measured on the previous frame, so with term 0.5
								// and time 0.25 the alpha is 0.5; a term of zero ends on the first
								// Update.
								SetAlpha (1.0f - time / term);
								time = Time.realtimeSinceStartup - startTime; // real time since startup (ignore slow motion / time scale )
						}

						break;
				case EXEC_FADE_OUT:
						if (time >= term) {
								// Forces exactly 1 so that IsFadeOut turns true.
								SetAlpha (1.0f);
								exec = EXEC_FADE_NONE;
						} else {
								SetAlpha (time / term);
								time = Time.realtimeSinceStartup - startTime; // real time since startup (ignore slow motion / time scale )
						}

						break;
				}
		}

		public void SetRGBA (float r, float g, float b, float a)
		{
				SetColor (new Color (r, g, b, a));
		}

		public void SetAlpha (float alpha)
		{
				this.alpha = alpha;
				Mesh mesh = gameObject.GetComponent<MeshFilter> ().mesh;
				Vector3[] vertices = mesh.vertices;
				Color[] colors = new Color[vertices.Length];
				for (int i = 0; i < vertices.Length; i++) {
						// Vertices beyond the mesh's colour count copy the previous vertex's
						// colour, and a first vertex without one stays black.
						if (mesh.colors.Length > i) {
								colors [i] = mesh.colors [i];
						} else {
								if (i > 0)
										colors [i] = colors [i - 1];
						}
						colors [i].a = alpha;
				}
				mesh.colors = colors;
		}

		public void SetColor (Color color)
		{
				alpha = color.a;
				Mesh mesh = gameObject.GetComponent<MeshFilter> ().mesh;
				Vector3[] vertices = mesh.vertices;
				Color[] colors = new Color[vertices.Length];
				for (int i = 0; i < vertices.Length; i++) {
						colors [i] = color;
				}
				mesh.colors = colors;
		}

		public void ExecFadeIn (float time = 0.5f)
		{
				exec = EXEC_FADE_IN;
				startTime = Time.realtimeSinceStartup;
				this.time = 0.0f;
				term = time;
				gameObject.SetActive (true);
				SetAlpha (1.0f);
		}

		public void ExecFadeOut (float time = 0.5f)
		{
				exec = EXEC_FADE_OUT;
				startTime = Time.realtimeSinceStartup;
				this.time = 0.0f;
				term = time;
				gameObject.SetActive (true);
				SetAlpha (0.0f);
		}

		public bool IsFade ()
		{
				return exec != EXEC_FADE_NONE;
		}

		public bool IsFadeOut ()
		{
				// Exact comparison, so only a finished fade out or an alpha of exactly 1 reports
				// true.
				return alpha == 1.0f;
		}
}
