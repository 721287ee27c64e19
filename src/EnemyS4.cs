/*
 * EnemyS that stops for good once its local y falls below 220, since nothing here restores speed.
 */
using UnityEngine;

// 湧き出し：ハードモードになると増える敵
public class EnemyS4 : EnemyS
{

	//------------------------------------------------
	//	追加の移動
	//------------------------------------------------
	protected override void Move()
	{
		if (transform.localPosition.y < 220) {
			speed = Vector3.zero;
		}
	}
}
