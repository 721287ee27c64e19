/*
 * On one volley in every ten, adds a burst of homing-prefab shots, twice the shoot power level in
 * number, each created with its own index. The static counter cycles from 0 to 9, and the burst
 * fires only when it reads 0.
 */
using UnityEngine;
public class ShipR : Ship
{
	public override void Fire()
	{
		if (state == STATE_MISS)
		{
			return;
		}
		base.Fire();

		if (homingShoot != null)
		{
			if (RadialShoot.fireCount == 0)
			{
				int num = PlayerRecord.GetShootPowerLevel(Game.Instance.gameScore.shootPower) * 2;
				for (int i = 0;i < num;i++)
				{
					GameObject obj = homingShoot.Create(transform.position, i);
					obj.SetActive(true);
				}
			}

			RadialShoot.fireCount++;
			RadialShoot.fireCount %= 10;
		}
	}
}
