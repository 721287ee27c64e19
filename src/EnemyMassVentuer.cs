/*
 * Crowd enemy that is aimed at the player at spawn and swerves away once the player's quadrant
 * relative to it changes. It recycles once it is 20% past any viewport edge.
 */
using UnityEngine;

// 湧き出し：地方(3)
public class EnemyMassVentuer : EnemyMass
{
	// 曲がる向き
	private float escape;
	// 象限
	private int quadrant;

	//------------------------------------------------
	//	追加の移動 Init時
	//------------------------------------------------
	protected override void PreMove()
	{
		// カーブリセット
		escape = 0.0f;
		quadrant = -1;
		// 床判定のほう向き
		Vector3 fw = Game.Instance.GetPlayer().transform.position - transform.position;
		speed = Vector3.RotateTowards(speed, fw, 180 * Mathf.Deg2Rad, 0);
	}

	//------------------------------------------------
	//	追加の移動 Update時 床判定には逃げていく
	//------------------------------------------------
	protected override void Move()
	{
		// 自分の象限を逃げる
		Vector3 pos = Game.Instance.GetPlayer().transform.position - transform.position;
		int q = 0;
		q += (pos.x < 0) ? 1 : 0;
		// Quadrant bits are 1 when the player is to the left and 2 when below, so left and below
		// gives 3.
		q += (pos.y < 0) ? 2 : 0;
		// 初めてでなく、前回とは違う象限で、曲がっていない場合
		if (quadrant != -1 && escape == 0.0f && quadrant != q) {
			// xとyの符号が異なるか、xとyの符号が等しいか　に応じて決める
			if ((quadrant & 0x01) != 0) {
				// If the player was on the left, escape is +1 and speed.x grows rightward by the
				// initial speed's magnitude per second; otherwise it grows leftward. Once set,
				// escape stays until PreMove clears it.
				escape = 1.0f;
			}
			else {
				escape = -1.0f;
			}
			// ちょっと横に逃げて、縦の速度を半減　Time.deltaTimeのファクター
			speed.x = 0.0f;
			speed.y *= 0.5f;
		}
		// カーブしていたら速度追加
		else if (escape != 0.0f) {
			speed.x += initialSpeed.magnitude * escape * App.deltaTime;
		}

		quadrant = q;
		if (viewPos.y > 1.2f || viewPos.y < -0.2f
			|| viewPos.x > 1.2f || viewPos.x < -0.2f) {
			InitPosition();
		}
	}
}
