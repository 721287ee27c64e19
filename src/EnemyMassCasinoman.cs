/*
 * Crowd enemy aimed at the world origin at each spawn and recycle. RotateTowards with a 180 degree
 * limit turns speed fully onto that direction, and a magnitude step of 0 keeps its size.
 */
using UnityEngine;

// 湧き出し：地方(3)カジノ
public class EnemyMassCasinoman : EnemyMass
{
	//------------------------------------------------
	//	追加の移動 Init時
	//------------------------------------------------
	protected override void PreMove()
	{
		// 原点向き
		speed = Vector3.RotateTowards(speed, transform.position * -2.0f, 180 * Mathf.Deg2Rad, 0);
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
