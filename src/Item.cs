/*
 * Drifts a pickup by speed each frame, scaled to 60 fps. When the pickup leaves the viewport or
 * enters the top banner strip, it is turned toward the player. Popup spawns 1 + App.mode copies
 * through the overridable CreateInstance and scales each copy's speed by its index.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
	[SerializeField]
	public Constants.Item sort;
	[SerializeField]
	private Vector3 speed;

	protected float aliveTime;

	public void Start()
	{
		aliveTime = 0.0f;
	}

	public void Update()
	{
		// speed is per 1/60 s, so at an App.deltaTime of 1/30 the item moves speed*2.
		transform.Translate(speed*60*App.deltaTime);
		Sync();

		Vector3 p = Camera.main.WorldToViewportPoint(transform.position);
		// The redirect step moves by the full speed once, unscaled by time; aliveTime only grows
		// while the item is on screen.
		if (p.x < 0 || p.y < 0 || p.x > 1 || p.y > 1 - App.bannerRate)
		{
			Vector3 a = Game.Instance.GetPlayer().transform.position - transform.position;
			speed = a.normalized*speed.magnitude;
			speed.z = 0;
			transform.Translate(speed);
		}
		else
		{
			aliveTime += App.deltaTime;
		}
	}

	protected virtual void Sync()
	{
	}

	private void InitNumber(int num)
	{
		speed *= num;
	}

	public void Popup(Transform parent, Vector3 position)
	{
		for (int no = 1 + App.mode;no > 0;no--)
		{
			GameObject obj = CreateInstance();
			if (obj)
			{
				obj.transform.SetParent(parent, false);
				obj.transform.position = position;
				Item item = obj.GetComponent<Item>();
				if (item)
				{
					item.InitNumber(no);
				}
				obj.SetActive(true);
			}
		}
	}

	public virtual GameObject CreateInstance()
	{
		return (GameObject)Instantiate(gameObject);
	}

	public Vector3 GetSpeed()
	{
		return speed;
	}

	public void SetSpeed(Vector3 speed)
	{
		this.speed = speed;
	}
}
