/*
 * Moves a piece within rangeMove on command and chooses a banking animation from its horizontal
 * motion. Each frame, Sync compares the position with the previous frame's to step a small state
 * machine (normal, left and right bank levels 1 and 2, miss). It counts the time spent in the
 * current state and switches to stateAnim[state] once the current animation has played. Movement
 * and firing are ignored in STATE_MISS.
 */
using UnityEngine;

public class Option : MonoBehaviour
{
	protected const int STATE_NORMAL = 0;
	protected const int STATE_LEFT_1 = 1;
	protected const int STATE_LEFT_2 = 2;
	protected const int STATE_RIGHT_1 = 3;
	protected const int STATE_RIGHT_2 = 4;
	protected const int STATE_MISS = 5;
	protected const int STATE_NUM = 6;

	/// <summary>
	/// bankStateへの切り替わりの速さ.
	/// </summary>
	public const float BANK_TIME = 0.25f;

	[SerializeField]
	protected Shoot shoot;

	/// <summary>
	/// 移動範囲.
	/// </summary>
	[SerializeField]
	protected Rect rangeMove;
	/// <summary>
	/// 速度.
	/// </summary>
	[SerializeField]
	protected float speed = 0.1f;

	/// <summary>
	/// Maps each state to an animation index for Sync, so it needs STATE_NUM entries.
	/// </summary>
	[SerializeField]
	protected int[] stateAnim = new int[STATE_NUM];

	/// <summary>
	/// visual stateを算出するため、最後にいた場所を記録する
	/// </summary>
	protected Vector3 lastPosition;
	/// <summary>
	/// 状態.
	/// </summary>
	public int state = 0;
	/// <summary>
	/// 現在のstate状態になってからの経過時間
	/// </summary>
	protected float stateCount = 0.0f;

	[SerializeField]
	protected GameObject anim;

	public void SetState(int state)
	{
		this.state = state;
	}

	public void Awake()
	{
		if (anim != null && !anim.activeInHierarchy)
		{
			GameObject obj = anim;
			anim = (GameObject)Instantiate(obj);
			anim.name = obj.name;
			anim.transform.SetParent(transform, false);
		}
	}

	public void Start()
	{
		Init();
	}

	public virtual void Init()
	{
		state = STATE_NORMAL;
		lastPosition = transform.position;

		// Makes sure the animation object has an SMAnimExtender before Sync reads it.
		if (anim.GetComponent<SMAnimExtender>() == null)
		{
			anim.AddComponent<SMAnimExtender>();
		}
		SMAnimExtender anim_;
		anim_ = anim.GetComponent<SMAnimExtender>();
		anim_.SetExtraTimeSpan(Game.Instance.GetAnimationDeltaTime);
	}

	public void Update()
	{
		Sync();
	}

	protected void Sync()
	{
		int lastState = state;
		Vector3 curPosition = transform.position;
		// Moving right takes normal or any left state to RIGHT_1, and RIGHT_1 deepens to RIGHT_2
		// after BANK_TIME (0.25 s) in it; moving left mirrors this.
		if (lastPosition.x < curPosition.x)
		{
			switch (state)
			{
				case STATE_NORMAL:
				case STATE_LEFT_1:
				case STATE_LEFT_2:
					state = STATE_RIGHT_1;
				break;
				case STATE_RIGHT_1:
					if (BANK_TIME <= stateCount)
					{
						state = STATE_RIGHT_2;
					}
				break;
			}
		}
		else if (lastPosition.x > curPosition.x)
		{
			switch (state)
			{
				case STATE_NORMAL:
				case STATE_RIGHT_1:
				case STATE_RIGHT_2:
					state = STATE_LEFT_1;
				break;
				case STATE_LEFT_1:
					if (BANK_TIME <= stateCount)
					{
						state = STATE_LEFT_2;
					}
				break;
			}
		}
		else
		{
			// When not moving, level 2 drops to level 1 at once, and level 1 returns to NORMAL
			// after 0.25 s; STATE_MISS matches no case and is kept.
			switch (state)
			{
				case STATE_NORMAL:
					break;
				case STATE_LEFT_2:
					state = STATE_LEFT_1;
					break;
				case STATE_RIGHT_2:
					state = STATE_RIGHT_1;
					break;
				case STATE_LEFT_1:
				case STATE_RIGHT_1:
					if (BANK_TIME <= stateCount)
					{
						state = STATE_NORMAL;
					}
					break;
			}
		}
		SMAnimExtender anim_;
		anim_ = anim.GetComponent<SMAnimExtender>();
		// A new animation waits until the current one has played once; while paused, its first
		// frame is baked.
		if (stateAnim[state] != anim_.playingAnim)
		{
			if (anim_.IsDoneOnce())
			{
				anim_.Play(stateAnim[state]);
				if (App.pause)
				{
					anim_.BakeFirstFrame();
				}
			}
		}

		// stateCount restarts on any state change, so BANK_TIME is measured from entering the
		// current state.
		if (lastState != state)
		{
			stateCount = 0.0f;
		}
		else
		{
			stateCount += App.deltaTime;
		}

		// Recorded after the state step, so movement made before the next Sync counts as that
		// frame's motion.
		lastPosition = transform.position;
	}

	public void Left(float val = 1.0f)
	{
		if (state == STATE_MISS)
		{
			return;
		}
		transform.Translate(new Vector3(-speed*val, 0, 0));
		EvalPosition();
	}

	public void Right(float val = 1.0f)
	{
		if (state == STATE_MISS)
		{
			return;
		}
		transform.Translate(new Vector3(speed*val, 0, 0));
		EvalPosition();
	}

	public void Up(float val = 1.0f)
	{
		if (state == STATE_MISS)
		{
			return;
		}
		transform.Translate(new Vector3(0, speed*val, 0));
		EvalPosition();
	}

	public void Down(float val = 1.0f)
	{
		if (state == STATE_MISS)
		{
			return;
		}
		transform.Translate(new Vector3(0, -speed*val, 0));
		EvalPosition();
	}

	protected void EvalPosition()
	{
		// The clamp works on localPosition, so rangeMove is relative to the parent, which is the
		// ship for options parented under it.
		Vector3 pos = transform.localPosition;
		if (pos.x < rangeMove.xMin)
		{
			pos.x = rangeMove.xMin;
		}
		if (pos.x > rangeMove.xMax)
		{
			pos.x = rangeMove.xMax;
		}
		if (pos.y < rangeMove.yMin)
		{
			pos.y = rangeMove.yMin;
		}
		if (pos.y > rangeMove.yMax)
		{
			pos.y = rangeMove.yMax;
		}

		transform.localPosition = pos;
	}

	public virtual void Fire()
	{
		if (state == STATE_MISS)
		{
			return;
		}
		GameObject obj;
		obj = shoot.Create(transform.position, 0);
		obj.SetActive(true);
		App.soundManager.PlaySE(Constants.SE_SHOOT);
	}

	public void Move(Vector2 move)
	{
		if (state == STATE_MISS)
		{
			return;
		}
		// Signed values through Right and Up cover all four directions, and each axis is clamped
		// after its own step.
		Right(move.x);
		Up(move.y);
	}
}
