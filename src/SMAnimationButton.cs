/*
 * Drives touch buttons from one shared pass per frame. Whichever button updates first runs the
 * static CheckTouch, which raycasts touches at 2D colliders and tracks which finger holds which
 * button in a static dictionary. It then moves each button between NORMAL, ACTIVE, SELECT and
 * DISABLE. Each button's Update maps its state to an animation index and plays it through an
 * SMAnimExtender, which Awake adds when missing. Optional callbacks can refuse a touch start or a
 * selection by returning false. The static freeze flag suspends the pass, and the first frame
 * after unfreezing is skipped too.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Common/SMAnimationButton")]
[RequireComponent (typeof(Collider2D))]
public class SMAnimationButton : MonoBehaviour
{
	public enum STATE
	{
		NONE,
		NORMAL,
		ACTIVE,
		SELECT,
		DISABLE,
	}

	/// <summary>
	/// Frame in which CheckTouch last ran; Update compares it with Time.frameCount so the shared
	/// pass runs once per frame however many buttons exist.
	/// </summary>
	static private int checkFrameCount = 0;
	static private List<SMAnimationButton> animationButtonList = null;

	public int id = 0;
	/// <summary>
	/// Object whose SMAnimExtender plays the state animations; Awake falls back to this button's
	/// own object when this is left unset.
	/// </summary>
	[SerializeField] private GameObject anim = null;

	/// <summary>
	/// Animation indices per state; -1 for active, select or disable means the normal index is
	/// played in that state instead.
	/// </summary>
	[SerializeField] public int normal = 0;
	[SerializeField] public int active = -1;
	[SerializeField] public int select = -1;
	[SerializeField] public int disable = -1;
	/// <summary>
	/// When set, a SELECT button returns to NORMAL once its select animation has finished (see
	/// Update).
	/// </summary>
	[SerializeField] public bool autoRelease = true;
	/// <summary>
	/// When set, a touch begin selects at once, without entering ACTIVE or binding the finger, so
	/// no lift is needed.
	/// </summary>
	[SerializeField] public bool touchSelect = false;

	public STATE state
	{
		get
		{
			return m_state;
		}
		private set
		{
			m_state = value;
		}
	}


	/// <summary>
	/// Buttons that became SELECT by a finger lifting in the latest pass; cleared at the start of
	/// each pass.
	/// </summary>
	static private List<SMAnimationButton> releaseButtonList = new List<SMAnimationButton>();
	/// <summary>
	/// Finger id to the button that finger pressed; an entry lives while the finger stays down,
	/// even if it has slid off and the button shows NORMAL.
	/// </summary>
	static private Dictionary<int, SMAnimationButton> touchButtonDictionary = new Dictionary<int, SMAnimationButton>();
	/// <summary>
	/// Must run at most once per frame, since it reads this frame's touches and compares them with
	/// the fingers bound last time.
	/// </summary>
	static public void CheckTouch()
	{
		checkFrameCount = Time.frameCount;
		// While frozen every pass is skipped, and sleep makes the first pass after unfreezing skip
		// as well, so touches from the frozen period are not acted on.
		if (freeze)
		{
			sleep = true;
			return;
		}
		if (sleep)
		{
			sleep = false;
			return;
		}
		// Only fingers already holding a button, in any phase, or fingers that began this frame
		// are handled, so sliding onto a button never presses it.
		Dictionary<int, Vector2> frameTouchDictionary = new Dictionary<int, Vector2>();
		releaseButtonList.Clear();

		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			int fingerId = touch.fingerId;
			if (touchButtonDictionary.ContainsKey(fingerId))
			{
				frameTouchDictionary.Add(fingerId, touch.position);
			} else
			{
				if (touch.phase == TouchPhase.Began)
				{
					frameTouchDictionary.Add(fingerId, touch.position);
				}
			}
		}

		List<int> releaseTouchList = new List<int>();
		// Release.
		foreach (int fingerId in touchButtonDictionary.Keys)
		{
			Vector2 position;
			// A bound finger missing from this frame's touches has lifted: an ACTIVE button
			// selects unless onSelectedFunc returns false, while a button slid off (NORMAL) is
			// just let go.
			if (!frameTouchDictionary.TryGetValue(fingerId, out position))
			{
				// Release button.
				SMAnimationButton releaseButton = touchButtonDictionary[fingerId];
				if (releaseButton.state == STATE.ACTIVE)
				{
					if (releaseButton.onSelectedFunc == null || releaseButton.onSelectedFunc(releaseButton))
					{
						releaseButton.state = STATE.SELECT;
						releaseButtonList.Add(releaseButton);
					}
				}
				releaseTouchList.Add(fingerId);
			} else
			{
				// Removing the finger leaves only new touches in frameTouchDictionary for the
				// begin loop below.
				frameTouchDictionary.Remove(fingerId);

				SMAnimationButton toTouchButton = null;
				// A raycast with a zero direction tests only the point under the finger.
				var hits = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(position), Vector2.zero);
				if ((hits.collider != null))
				{
					var hitObject = hits.collider.gameObject;
					toTouchButton = hitObject.GetComponent<SMAnimationButton>();
				}

				// keep?.
				if (toTouchButton == touchButtonDictionary[fingerId])
				{
					toTouchButton.state = STATE.ACTIVE;
				} else
				{
					// Sliding off shows NORMAL but keeps the finger bound, so sliding back turns
					// the button ACTIVE again and lifting elsewhere does not select.
					touchButtonDictionary[fingerId].state = STATE.NORMAL;
				}
			}
		}
		// Removals happen after the loop because the dictionary cannot change while its keys are
		// enumerated.
		foreach (int fingerId in releaseTouchList)
		{
			touchButtonDictionary.Remove(fingerId);
		}

		foreach (int fingerId in frameTouchDictionary.Keys)
		{
			SMAnimationButton touchButton = null;
			var hits = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(frameTouchDictionary[fingerId]), Vector2.zero);
			if ((hits.collider != null))
			{
				var hitObject = hits.collider.gameObject;
				touchButton = hitObject.GetComponent<SMAnimationButton>();
			}
			// A button already held by another finger, or disabled, ignores new touches.
			if (touchButton != null && !touchButtonDictionary.ContainsValue(touchButton) && touchButton.state != STATE.DISABLE)
			{
				if (touchButton.onTouchBeginFunc == null || touchButton.onTouchBeginFunc(touchButton))
				{
					if (touchButton.touchSelect)
					{
						if (touchButton.onSelectedFunc == null || touchButton.onSelectedFunc(touchButton))
						{
							touchButton.state = STATE.SELECT;
						}
					} else
					{
						touchButtonDictionary.Add(fingerId, touchButton);
						touchButton.state = STATE.ACTIVE;
					}
				}
			}
		}
	}

	/// <summary>
	/// Unbinds every finger and shows their buttons as NORMAL without selecting; ScrollPlane calls
	/// this while it scrolls, so a drag cancels presses.
	/// </summary>
	static public void ReleaseAll()
	{
		foreach (int fingerId in touchButtonDictionary.Keys)
		{
			touchButtonDictionary[fingerId].state = STATE.NORMAL;
		}
		touchButtonDictionary.Clear();
	}

	static public bool IsCold()
	{
		return touchButtonDictionary.Count == 0;
	}

	public void SetNormal()
	{
		state = STATE.NORMAL;
	}

	public void SetDisable()
	{
		ButtonEnable(false);
	}

	public void SetTouchBeginFunc(System.Func<SMAnimationButton, bool> onTouchBeginFunc)
	{
		this.onTouchBeginFunc = onTouchBeginFunc;
	}

	public void SetSelectedFunc(System.Func<SMAnimationButton, bool> onSelectedFunc)
	{
		this.onSelectedFunc = onSelectedFunc;
	}

	System.Func<SMAnimationButton, bool> onTouchBeginFunc = null;
	System.Func<SMAnimationButton, bool> onSelectedFunc = null;

	STATE m_state;
	static public bool freeze = false;
	static bool sleep = false;

	// Use this for initialization
	public void Awake()
	{
		if (anim == null)
		{
			anim = this.gameObject;
		}

		if (anim)
		{
			SMAnimExtender animEx = anim.gameObject.GetComponent<SMAnimExtender>();
			if (!animEx)
			{
				anim.gameObject.AddComponent<SMAnimExtender>();
			}
		}
	}

	// Use this for initialization
	public void Start()
	{

	}

	public void OnEnable()
	{
		if (animationButtonList == null)
		{
			animationButtonList = new List<SMAnimationButton>();
		}
		if (!animationButtonList.Contains(this))
		{
			animationButtonList.Add(this);
		}

		// Re-enabling keeps DISABLE but otherwise resets to NORMAL, dropping any SELECT or ACTIVE
		// left from before.
		if (state != STATE.DISABLE)
		{
			state = STATE.NORMAL;
		}
	}

	public void Update()
	{
		if (Time.frameCount != checkFrameCount)
		{
			CheckTouch();
		}

		SMAnimExtender animEx = anim.gameObject.GetComponent<SMAnimExtender>();

		int nextAnim = normal;
		switch (state)
		{
		case STATE.ACTIVE:
			if (active != -1)
			{
				nextAnim = active;
			}
			break;
		case STATE.SELECT:
			if (select != -1)
			{
				nextAnim = select;
			}

			// Example: with select 2 and autoRelease on, the button stays SELECT until the
			// extender reports index 2 finished, then the next Update plays normal.
			if (animEx.playingAnim == nextAnim && autoRelease && animEx.IsFinish())
			{
				state = STATE.NORMAL;
			}

			break;
		case STATE.DISABLE:
			if (disable != -1)
			{
				nextAnim = disable;
			}
			break;
		}

		// Play is called only on a change, so a running animation is not restarted every frame.
		if (animEx.playingAnim != nextAnim)
		{
			animEx.Play(nextAnim);
		}
	}

	public void OnDisable()
	{
		if (animationButtonList.Contains(this))
		{
			animationButtonList.Remove(this);
		}
	}

	public void ButtonEnable(bool enable)
	{
		if (enable)
		{
			if (state == STATE.DISABLE)
			{
				state = STATE.NORMAL;
			}
		} else
		{
			if (state != STATE.DISABLE)
			{
				// Fingers holding this button are unbound, so a later lift cannot select it while
				// disabled.
				if (touchButtonDictionary.ContainsValue(this))
				{
					List<int> fingerIds = new List<int>();
					foreach (int fingerId in touchButtonDictionary.Keys)
					{
						if (this.Equals(touchButtonDictionary[fingerId]))
						{
							fingerIds.Add(fingerId);
						}
					}
					foreach (int fingerId in fingerIds)
					{
						touchButtonDictionary.Remove(fingerId);
					}
				}
				state = STATE.DISABLE;
			}
		}
	}
}
