/*
 * Moves a cloned shot from a start point to a GroundTarget over term seconds. On arrival it
 * attaches to the target, calls Hit and advances its animation, then destroys itself once that
 * animation has played. Create clones this object, and Init sets up the copy before it is
 * activated.
 */
using UnityEngine;

public class GroundShoot : MonoBehaviour
{
	[SerializeField]
	private float term = 0.0f;
	/// <summary>
	/// 始点
	/// </summary>
	private Vector3 src;
	/// <summary>
	/// 終点
	/// </summary>
	private GroundTarget dest;
	/// <summary>
	/// 経過時間
	/// </summary>
	private float activeTime = 0f;

	private int state = 0;

	public void Create(Vector3 pos, GroundTarget dest)
	{
		GameObject obj;
		obj = (GameObject)Instantiate(gameObject);
		obj.transform.SetParent(Game.Instance.transform, false);
		obj.GetComponent<GroundShoot>().Init(pos, dest);
		obj.SetActive(true);
	}

	public void Init(Vector3 pos, GroundTarget dest)
	{
		src = transform.position = pos;
		this.dest = dest;
		activeTime = 0f;
		state = 0;

		// A term of 0 means the flight time is not yet known, so it is taken from the animation's
		// current total time; the SMAnimExtender is added first if missing.
		if (term == 0)
		{
			SMAnimExtender anim;
			anim = gameObject.GetComponent<SMAnimExtender>();
			if (anim == null)
			{
				anim = gameObject.AddComponent<SMAnimExtender>();
			}
			term = anim.GetCurrentTotalTime();
			anim.SetExtraTimeSpan(Game.Instance.GetAnimationDeltaTime);
		}
	}

	public void Update()
	{
		activeTime += App.deltaTime;
		if (activeTime < term)
		{
			// The Lerp factor is activeTime/term, so with term 0.5 and activeTime 0.25 the shot
			// sits halfway; the end point follows the target if it moves.
			transform.position = Vector3.Lerp(src, dest.gameObject.transform.position, activeTime/term);
		}
		else
		{
			// State 0 runs the arrival step exactly once, and state 1 then waits for the animation
			// to finish before destroying the shot.
			if (state == 0)
			{
				transform.localPosition = Vector3.zero;
				transform.SetParent(dest.gameObject.transform, false);
				dest.Hit();

				SMAnimExtender anim;
				anim = gameObject.GetComponent<SMAnimExtender>();
				anim.Next();
				state += 1;
			}
			else
			{
				SMAnimExtender anim;
				anim = gameObject.GetComponent<SMAnimExtender>();
				if (anim.IsDoneOnce())
				{
					Destroy(gameObject);
				}
			}
		}
	}
}
