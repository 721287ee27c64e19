/*
 * Keeps a static registry of enabled ground targets for GetOverlapTarget and steps each target
 * through NORMAL, LOCKON, HIT and REBORN. OnEnable and OnDisable maintain the list. LockOn removes
 * the target early and disables its collider, so it is not returned again. Hit plays the hit
 * animation and may pop an item.
 */
using UnityEngine;
using System.Collections.Generic;

public class GroundTarget : MonoBehaviour
{
	enum STATE
	{
		NORMAL,
		LOCKON,
		HIT,
		REBORN,
	}

	[SerializeField]
	private GameObject anim;

	[SerializeField]
	protected Item popupItem;
	[SerializeField]
	protected float popupRate;

	protected Collider2D col;
	SMAnimExtender animEx;
	private STATE state;

	static List<GroundTarget> groundTargetList = new List<GroundTarget>();
	/// <summary>
	/// Returns the first registered target whose collider contains pos, in registration order, or
	/// null if none matches; entries that compare equal to null or have no collider are skipped.
	/// </summary>
	public static GroundTarget GetOverlapTarget(Vector2 pos)
	{
		foreach (GroundTarget ga in groundTargetList)
		{
			if (ga != null && ga.col != null && ga.col.OverlapPoint(pos))
			{
				return ga;
			}
		}
		return null;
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
		// animEx is fetched after any cloning, so it belongs to the live animation object rather
		// than the prefab.
		animEx = anim.gameObject.GetComponent<SMAnimExtender>();
		if (animEx == null)
		{
			animEx = anim.gameObject.AddComponent<SMAnimExtender>();
		}
	}

	public void Start()
	{
		state = STATE.NORMAL;
		col = gameObject.GetComponent<Collider2D>();
		if (col != null)
		{
			col.enabled = true;	
		}
	}

	public void Update()
	{
		switch (state)
		{
			// Only HIT is handled: once the hit animation has played, animation 3 starts and the
			// state becomes REBORN, which has no further transition here.
			case STATE.HIT:
				if (animEx.IsDoneOnce())
				{
					state = STATE.REBORN;
					animEx.Play(3);					
				}
				break;
		}
	}

	public void OnEnable()
	{
		if (!groundTargetList.Contains(this))
		{
			groundTargetList.Add(this);
		}
	}

	public void OnDisable()
	{
		if (groundTargetList.Contains(this))
		{
			groundTargetList.Remove(this);
		}
	}

	public void LockOn()
	{
		if (col != null)
		{
			col.enabled = false;	
		}
		if (groundTargetList.Contains(this))
		{
			groundTargetList.Remove(this);
		}
		state = STATE.LOCKON;
		animEx.Play(1);
	}

	public void Hit()
	{
		state = STATE.HIT;
		animEx.Play(2);
		// popupRate is a percentage: Random.Range(0, 100) yields 0 to 99, so a rate of 30 pops the
		// item on 30 of the 100 values.
		if (popupItem != null && Random.Range(0, 100) < popupRate)
		{
			popupItem.Popup(Game.Instance.transform, transform.position);
		}
	}
}
