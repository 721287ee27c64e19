/*
 * Adds one homing shot to each normal volley while fewer homing shots exist than the shoot power
 * level allows.
 */
using UnityEngine;

public class ShipH : Ship
{
	public override void Fire()
	{
		if (state == STATE_MISS)
		{
			return;
		}
		base.Fire();

		if (homingShoot != null && HomingShoot.homingCount < PlayerRecord.GetShootPowerLevel(Game.Instance.gameScore.shootPower))
		{
			GameObject obj;
			obj = homingShoot.Create(transform.position, 0);
			obj.SetActive(true);
		}
	}
}
