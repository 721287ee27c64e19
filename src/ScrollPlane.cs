/*
 * Scrolls its own local position by dragging the first touch, with a per-axis dead zone, momentum
 * that decays after release, and clamping between zero and screen. It can also snap to page
 * multiples. Update first runs any timed auto-scroll. It then tracks the touch, unlocks each axis
 * once its travel passes the threshold, moves and clamps, and finally decays speed or snaps to a
 * page once the axis slows. While an axis moves, button presses are cancelled through
 * SMAnimationButton.ReleaseAll.
 */
using UnityEngine;

public class ScrollPlane : MonoBehaviour
{
	/// <summary>
	/// Pixels of finger travel an axis needs before it scrolls, so taps on buttons inside the panel
	/// do not move it.
	/// </summary>
	const float MOVE_THRESHOLD = 8f;
	/// <summary>
	/// Speed taken off per frame by Break.
	/// </summary>
	const float moveBreak = 0.5f;
	/// <summary>
	/// Signed extent per axis: position is clamped between 0 and this value, and 0 keeps that axis
	/// still.
	/// </summary>
	[SerializeField] public Vector2 screen = new Vector2(); // スクロール範囲
	[SerializeField] public float scale = 1f;
	/// <summary>
	/// Page length per axis; 0 turns snapping off.
	/// </summary>
	[SerializeField] public Vector2 pageSize = Vector2.zero;
	bool[] move = new bool[2]; // 移動状態（タッチ操作による指の追従）
	bool touch = false; // タッチ有り

	Vector2 moveMass; // 移動量のベクトル成分
	Vector2 moveSpeed; // 移動ベクトル
	Vector2 touchPos; // タッチ位置

	float autoScrollTime = 0f; // オートスクロール時間
	Vector2 autoDestination; // オートスクロール目的地

	public void OnEnable()
	{
		move[0] = move[1] = false;
		touch = false;
		this.transform.localPosition = Vector3.zero;
	}
	
	// Update is called once per frame
	public void Update()
	{
		// オートスクロール
		if (autoScrollTime > 0f)
		{

			autoScrollTime -= Time.deltaTime;
			if (autoScrollTime < 0f)
			{
				autoScrollTime = 0f;
				this.transform.localPosition = autoDestination;
			} else
			{
				Vector2 move = autoDestination - (Vector2)this.transform.localPosition;
				// Moves the share of the remaining distance that this frame is of the remaining
				// time; e.g. 10 units and 0.1 s left with a 0.02 s frame moves 2 units.
				move = move * Time.deltaTime / (autoScrollTime + Time.deltaTime);
				this.transform.localPosition = (Vector2)this.transform.localPosition + move;

				// Touch handling is skipped while an auto-scroll runs.
				return;
			}

		}
		
		// 前回タッチ入力取得状況
		if (touch)
		{
			// 前回タッチ有りの場合
			if (Input.touchCount > 0)
			{
				Touch t = Input.GetTouch(0);
				if (t.phase == TouchPhase.Stationary || t.phase == TouchPhase.Moved)
				{
					// 終了時フレームでは、Phase==Moveで終了
					moveSpeed = t.position - touchPos;
					touchPos = t.position;
				}
			} else
			{
				// On lift, moveSpeed keeps the last frame's finger delta and becomes the fling
				// speed.
				touch = false;
			}
		} else // 前回タッチなしの場合
		{
			if (Input.touchCount > 0)
			{
				Touch t = Input.GetTouch(0);
				if (t.phase == TouchPhase.Began)
				{
					touch = true;
					touchPos = t.position;
				}
			}
		}
		
		if (!touch)
		{
			// After release the axes lock again every frame, so momentum keeps moving an axis only
			// while its speed alone exceeds the threshold.
			move[1] = move[0] = false;
			moveMass.y = moveMass.x = 0f;
		}
		
		// 移動量判定
		for (int i = 0; i < 2; i++)
		{
			if (screen[i] != 0f && !move[i])
			{
				
				// 移動量の絶対値を取得
				if (moveSpeed[i] < 0f)
				{
					moveMass[i] -= moveSpeed[i];
				} else
				{
					moveMass[i] += moveSpeed[i];
				}
				
				// 移動量を超えた場合は移動許可状態にする
				if ((moveMass[i] * moveMass[i]) > MOVE_THRESHOLD*MOVE_THRESHOLD)
				{
					move[i] = true;
				}
			}
		}
		
		// 移動
		Vector2 position = this.transform.localPosition;
		for (int i = 0; i < 2; i++)
		{
			if (move[i])
			{

			SMAnimationButton.ReleaseAll();
				if (!touch)
				{
					if (pageSize[i] > 0)
					{
						// 跨いだかチェック
						int page, pageOld;
						// If this frame's fling step would cross a page boundary, the panel stops
						// on it; e.g. page 100, position 150, speed +60 stops at 200.
						pageOld = (int)Mathf.Floor(position[i] / pageSize[i]);
						page = (int)Mathf.Floor((position[i] + moveSpeed[i]*scale) / pageSize[i]);
						if (page != pageOld)
						{
							if (moveSpeed[i] < 0)
								position[i] = pageOld * pageSize[i];
							else
								position[i] = page * pageSize[i];
							moveSpeed[i] = 0f;
						}
					}
				}

				position[i] += moveSpeed[i]*scale;
				
				// Present移動制限
				float min = Mathf.Min(0f,screen[i]);
				float max = Mathf.Max(0f,screen[i]);
				if (position[i] < min)
				{
					position[i] = min;
				}
				if (position[i] > max)
				{
					position[i] = max;
				}
			}
		}
		
		this.transform.localPosition =  position;
		
		// Move減速
		for (int i = 0; i < 2; i++)
		{
			// Once released and slower than 1 per frame, the axis snaps to GetPage's page;
			// otherwise the speed decays.
			if (!touch && (moveSpeed[i] * moveSpeed[i]) < 1f)
			{
				if (pageSize[i] > 0)
				{
					ScrollPage(i, GetPage(i), 0.5f);
				}
				continue;
			} else
			{
				moveSpeed[i] = Break(moveSpeed[i]);
				continue;
			}			
		}
	}
	
	// 移動ベクトル減衰
	private float Break(float src)
	{
		// Moves speed toward zero without crossing it; e.g. 1.2 becomes 0.7 and 0.3 becomes 0.
		if (src > 0)
		{
			if (src > moveBreak)
			{
				src -= moveBreak;
			} else
			{
				src = 0f;
			}
		} else if (src < 0)
		{
			if (src < -moveBreak)
			{
				src += moveBreak;
			} else
			{
				src = 0f;
			}
		}
		return src;
	}
	
	/// <summary>
	/// Cancels any drag; a positive time spreads the move over that many seconds through Update,
	/// otherwise it jumps at once.
	/// </summary>
	public void SetScrollPos(Vector2 dest, float time = 0.0f)
	{
		move[0] = move[1] = false;
		touch = false;
		
		if (time > 0f)
		{
			autoScrollTime = time;
			autoDestination = dest;
		} else
		{
			this.transform.localPosition = dest;
		}
	}
	
	// ページ数、ページの１次元のみ
	public int GetVPageNum()
	{
		return GetPageNum(0);
	}
	
	public int GetHPageNum()
	{
		return GetPageNum(1);
	}
	
	/// <summary>
	/// Absolute extent over page size, rounded up; e.g. screen -450 and page 200 give 3. Either
	/// size being 0 counts as one page.
	/// </summary>
	public int GetPageNum(int dir)
	{
		if (this.screen[dir] == 0)
			return 1;
		if (this.pageSize[dir] == 0)
			return 1;
		
		float page = this.screen[dir] / this.pageSize[dir];
		if (page < 0f)
		{
			page = -page;
		}
		int ret = (int)Mathf.Ceil(page);
		return ret;
	}
	
	public int GetVPage()
	{
		return GetPage(0);
	}
	
	public int GetHPage()
	{
		return GetPage(1);
	}
	
	public int GetPage(int dir)
	{
		if (this.pageSize[dir] == 0)
			return 0;
		Vector2 pos = this.transform.localPosition;
		// Half a page is subtracted before the truncating division; e.g. with page 200, positions
		// 0 to 299 give 0 and 300 to 499 give 1.
		int ret = (int)((pos[dir] - pageSize[dir] / 2f) / this.pageSize[dir]);
		if (ret < 0)
			ret *= -1;
		
		return ret;
	}
	
	public void ScrollVPage(int page, float time = 0.5f)
	{
		ScrollPage(0, page, time);
	}
	
	public void ScrollPage(int dir, int page, float time = 0.5f)
	{
		if (this.pageSize[dir] == 0)
			return;
		
		Vector2 pos = transform.localPosition;
		float scrollPos = (float)page * this.pageSize[dir];
		if (this.screen[dir] < 0f)
			scrollPos *= -1;
		
		// Time scales with the square of the distance in pages: half a page takes a quarter of the
		// time, and no distance jumps at once.
		time = time * (pos[dir] - scrollPos) * (pos[dir] - scrollPos) / (this.pageSize[dir] * this.pageSize[dir]);
		
		pos[dir] = scrollPos;
		
		SetScrollPos(pos, time);
	}
}
