/*
 * Crowd enemy that keeps its inspector speed and returns to its spawn point once it is more than
 * 20% of the viewport beyond any edge.
 */
using UnityEngine;

// 湧き出し：地方(3)サラリーマン
public class EnemyMassBusinessman : EnemyMass
{
	//------------------------------------------------
	//	追加の移動 Init時
	//------------------------------------------------
	protected override void PreMove()
	{
		// 方向は初期設定を採用
	}

	//------------------------------------------------
	//	追加の移動 Update時
	//------------------------------------------------
	protected override void Move()
	{
		// 画面外に出ていったら位置を初期化
		if (viewPos.y > 1.2f || viewPos.y < -0.2f
			|| viewPos.x > 1.2f || viewPos.x < -0.2f) {
			InitPosition();
		}
	}
}
