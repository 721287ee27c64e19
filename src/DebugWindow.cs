/*
 * On-screen log window: Log echoes each line to the Unity console and keeps the latest lineNum
 * lines in a TextMesh. With autoSnap, the background is fitted to the text's size after every
 * change; otherwise DispOn just switches the background and text on or off.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// デバッグ用のログ出力ウィンドウ
/// </summary>
[AddComponentMenu ("DebugWindow/VariableWindow")]
public class DebugWindow : MonoBehaviour {
	// インスタンス
	private static DebugWindow	_instance;

	[SerializeField]
	bool autoSnap;

	// 背景
	[SerializeField]
	private GameObject bg;
	// 出力テキスト
	public TextMesh textMesh;
	// 表示行数
	public int lineNum = 8;
	// 出力文字列リスト
	List<string> stringList = null;
	bool disp = false;

	/// <summary>
	/// インスタンス
	/// </summary>
	public static DebugWindow Instance {
      get {
         if (_instance == null) {
            // Found by the object name "DebugWindow" on first access and then cached.
            _instance = GameObject.Find("DebugWindow").GetComponent<DebugWindow>();
         }
         return (_instance);
      }
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Start () {

	}

	/// <summary>
	/// 更新
	/// </summary>
	public void Update () {
		
	}

   // ディスプレイのオンオフ
   public void DispOn(bool disp=true) {
		this.disp = disp;
		if (autoSnap) {
			UpdateWindow();
		}
		else {
		   this.bg.SetActive(disp);
		   this.textMesh.gameObject.SetActive(disp);
		}
	}

	/// <summary>
	/// ログ出力
	/// </summary>
	/// <param name="log">Log.</param>
	public void Log(string log) {
		if (stringList == null) {
			stringList = new List<string>();
		}

		Debug.Log(log);
		stringList.Add(log);

		// The oldest lines are dropped first: with lineNum 8, the ninth Log removes the first
		// line.
		while (stringList.Count > lineNum) {
			stringList.RemoveAt(0);
		}

		// The whole text is rebuilt from the list, one entry per line, each ending in a newline.
		textMesh.text = string.Empty;
		foreach (string str in stringList) {
			textMesh.text = textMesh.text + str + "\n";
		}

		// BGサイズ更新
		if (autoSnap) {
			UpdateWindow();
		}
	}

	/// <summary>
	/// クリア
	/// </summary>
	public void Clear() {
		if (stringList == null) {
			stringList = new List<string>();
		}
		stringList.Clear();
		textMesh.text = string.Empty;

		if (autoSnap) {
			UpdateWindow();
		}
	}

	//------------------------------------------------------------
	// 表示更新
	//------------------------------------------------------------
	private void UpdateWindow() {
		// Hidden, or displayed with an empty list, both parts are hidden; otherwise the background is
		// scaled to the text renderer's bounds and shifted by half that size right and down.
		if (disp) {
			if ((stringList == null) || (stringList.Count == 0)) {
				this.bg.SetActive(false);
				this.textMesh.gameObject.SetActive(false);
			}
			else {
				this.bg.SetActive(true);
				this.textMesh.gameObject.SetActive(true);
				MeshRenderer mr = this.textMesh.GetComponent<MeshRenderer>();
				if (mr) {
					this.bg.transform.localScale = mr.bounds.size;
					this.bg.transform.localPosition = new Vector3(mr.bounds.extents.x,-mr.bounds.extents.y,0);
				}
			}
		}
		else {
			this.bg.SetActive(false);
			this.textMesh.gameObject.SetActive(false);
		}
	}
}
