/*
 * Drifts straight down from its spawn point at speed.y per second with z set to y/1000. Hits only
 * play a sound and never lower life, so bullets cannot kill it.
 */
using UnityEngine;

// 湧き出し：原地点から下に動き続ける
public class EnemyBacula : Enemy
{
	// スピード
	[SerializeField]
	protected Vector2				speed = new Vector2(0.0f, -150);

	//------------------------------------------------
	//	更新時
	//------------------------------------------------
	protected override void Sync()
	{
		// 原地点から動かす
		Vector3 pos	  = this.transform.localPosition;
		pos.y		 += speed.y * App.deltaTime;
		pos.z         = pos.y / 1000.0f;
		this.transform.localPosition = pos;
	}

	//------------------------------------------------
	//	お札が当たった時の処理
	//------------------------------------------------
	public override void Hit(float power)
	{
		// 効果音再生
		App.soundManager.PlaySE(Constants.SE_BACULA);
	}
}
