/*
 * Crowd enemy that turns its speed toward the player's position at each spawn and recycle, without
 * changing its size. It then flies straight and recycles once it is 20% past any viewport edge.
 */
using UnityEngine;

// 湧き出し：地方(3)鉱夫
public class EnemyMassMiner : EnemyMass
{
	//------------------------------------------------
	//	追加の移動 Init時
	//------------------------------------------------
	protected override void PreMove()
	{
		// 床判定のほう向き
		Vector3 fw = Game.Instance.GetPlayer().transform.position - transform.position;
		speed = Vector3.RotateTowards(speed, fw, 180 * Mathf.Deg2Rad, 0);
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
