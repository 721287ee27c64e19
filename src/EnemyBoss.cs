/*
 * Boss built on EnemyMass that stays invincible while descending. Once its world y is 200 or lower
 * it stops moving vertically and becomes hittable, and a hit that leaves it alive plays a damage
 * sound one time in twenty.
 */
using UnityEngine;
using System;

// 湧き出し：地方(3)総理大臣
public class EnemyBoss : EnemyMass
{
	//------------------------------------------------
	//	追加の移動 Init時
	//------------------------------------------------
	protected override void PreMove()
	{
		this.invincible = true;
	}

	//------------------------------------------------
	//	追加の移動 Update時
	//------------------------------------------------
	protected override void Move()
	{
		// 所定の高さまで降りたら止まって被弾するようになる
		float y = this.transform.position.y;
		if (y > 200.0f) {
			return;
		}

		this.invincible	  = false;
		this.speed.y	  = 0.0f;
	}

	//------------------------------------------------
	//	お札が当たった時の処理
	//------------------------------------------------
	public override void Hit(float power)
	{
		base.Hit(power);

		// 効果音再生
		if (life > 0.0f && UnityEngine.Random.Range(0, 20) == 0) {
			App.soundManager.PlaySE(Constants.SE_DAMAGE);
		}
	}
}
