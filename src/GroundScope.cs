/*
 * Each unpaused frame, looks for a ground target under this object's position. On a hit, it plays
 * the blaster sound and locks the target so the lookup no longer returns it. It then launches a
 * GroundShoot from the player toward the target and plays animation 1.
 */
using UnityEngine;

public class GroundScope : MonoBehaviour
{
	[SerializeField]
	private GameObject anim;
	[SerializeField]
	private GroundShoot shoot;

	public void Awake()
	{
		// A prefab reference that is not active in the hierarchy is cloned and parented here, so
		// anim refers to the live copy from then on.
		if (anim != null && !anim.activeInHierarchy)
		{
			GameObject obj = anim;
			anim = (GameObject)Instantiate(obj);
			anim.name = obj.name;
			anim.transform.SetParent(transform, false);
		}
	}

	public void Update()
	{
		if (!App.pause)
		{
			GroundTarget aTarget;
			aTarget = GroundTarget.GetOverlapTarget(transform.position);
			
				if (aTarget != null)
				{
					App.soundManager.PlaySE(Constants.SE_BLASTER);
					aTarget.LockOn();
					shoot.Create(Game.Instance.GetPlayer().gameObject.transform.position, aTarget);
					SMAnimExtender aAnim = anim.GetComponent<SMAnimExtender>();
					if (aAnim != null)
					{
						aAnim.Play(1);
					}
				}
		}		
	}
}
