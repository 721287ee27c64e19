/*
 * EnemyS that starts falling at strength per second. During its first 2 seconds on screen it turns
 * toward the player by up to 2 radians per second without changing speed. It then reverses once at
 * 1.25 times the speed, so strength 2 leaves at 2.5.
 */
using UnityEngine;

// 湧き出し：ハードモードになると増える敵
public class EnemyS2 : EnemyS
{
	//強さ
	[SerializeField]
	private float strength;

	//逃げるフラグ
	private bool	escape;

	//------------------------------------------------
	//	表示調整
	//------------------------------------------------
	protected override void Init()
	{
		base.Init();
		escape = false;
		speed.x = 0.0f;
		speed.y = -strength;
	}

	//------------------------------------------------
	//	追加の移動
	//------------------------------------------------
	protected override void Move()
	{
		// ロックオン中
		if (aliveTime < 2.0f) {
			Vector3 pos = Game.Instance.GetPlayer().transform.position - transform.position;
			// 正位置へ近づく
			float maxRadianDelta = 2.0f * App.deltaTime;
			speed = Vector3.RotateTowards(speed, pos, maxRadianDelta, 0);
		}
		// ロックオンオフ
		else {
			if (escape == false) {
				escape = true;
				speed *= -1.25f;
			}
		}
	}
}
