/*
 * Crowd enemy that zigzags, switching every fleq seconds between a horizontal leg and a downward
 * leg at the same speed. It returns to its spawn state once it is 20% past any viewport edge.
 */
using UnityEngine;

// 湧き出し：地方(3)銀行
public class EnemyMassBanker : EnemyMass
{
	private bool remember;		// 左右どちらから右回りしているか

	// 縦から横に変換する頻度範囲
	[SerializeField]
	private float	fleq = 1.0f;

	//------------------------------------------------
	//	追加の移動 Init時
	//------------------------------------------------
	protected override void PreMove()
	{
		//xが0でなく、なおかつyが0の場合
		if (speed.x != 0.0f && speed.y == 0.0f) {
			speed.y				= speed.x;
			if (speed.y > 0.0f) {
				speed.y		   *= -1;
			}
			speed.x				= 0.0f;
		}

		// 真ん中から左側カーブ
		remember = (transform.position.x > 0.0f);
	}

	//------------------------------------------------
	//	追加の移動 Update時
	//------------------------------------------------
	protected override void Move()
	{
		// ｘとｙの往復
		var frame = (int)(aliveTime / fleq);
		// Even periods are horizontal, so with fleq 1 the enemy moves sideways from 0 to 1 s and
		// down from 1 to 2 s. The XOR makes the sideways leg head right when the enemy started at
		// x <= 0 and left when it started at x > 0.
		var horizontal = (frame & 0x01) == 0;
		if (horizontal) {
			if (speed.y != 0.0f) {
				speed.x = speed.y;
				if ((speed.x < 0.0f) ^ remember) {
					speed.x *= -1;
				}
				speed.y  = 0.0f;
			}
		}
		else {
			if (speed.x != 0.0f) {
				speed.y  = speed.x;
				if (speed.y > 0.0f) {
					speed.y *= -1;
				}
				speed.x  = 0.0f;
			}
		}

		// 画面外に出ていったら位置を初期化
		if (viewPos.y > 1.2f || viewPos.y < -0.2f
			|| viewPos.x > 1.2f || viewPos.x < -0.2f) {
			InitPosition();
		}
	}
}
