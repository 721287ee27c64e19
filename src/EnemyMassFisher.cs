/*
 * Crowd enemy whose horizontal speed is flipped to head toward x 0. It bounces upward at 15% of
 * the viewport height and recycles once it rises past the top.
 */
using UnityEngine;

// 湧き出し：地方(3)
public class EnemyMassFisher : EnemyMass
{
	//------------------------------------------------
	//	追加の移動 Init時 横向きの勢いを反対にします
	//------------------------------------------------
	protected override void PreMove()
	{
		if (transform.position.x * speed.x > 0.0f) {
			speed.x *= -1;
		}
	}

	//------------------------------------------------
	//	追加の移動 Update時
	//------------------------------------------------
	protected override void Move()
	{
		// 下へは画面下部で折り返す  上へは画面外に出たら初期位置に戻る
		if (speed.y < 0.0f && viewPos.y < 0.15f) {
			speed.y *= -1;
		}
		else if (speed.y > 0.0f && viewPos.y > 1.0f) {
			InitPosition();
		}
	}
}
