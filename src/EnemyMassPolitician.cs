/*
 * Crowd enemy that falls at speed.y while Move writes x directly as a sine wave around the spawn
 * x, recycling below -0.15 viewport height.
 */
using UnityEngine;

// 湧き出し：地方(3)
public class EnemyMassPolitician : EnemyMass
{
	// sinの周期
	[SerializeField]
	private float		fleq = 2.0f;

	// 振れ幅
	[SerializeField]
	private float		amplitude = 200.0f;


	//------------------------------------------------
	//	追加の移動 Init時横の勢い
	//------------------------------------------------
	protected override void PreMove()
	{
		speed.x = 0.0f;

	}

	//------------------------------------------------
	//	追加の移動 Update時 ふらふらする
	//------------------------------------------------
	protected override void Move()
	{
		// sinで移動する
		Vector3 pos = transform.position;
		// With fleq 2 and amplitude 200, aliveTime 0.5 gives sin(pi / 2) = 1, so x is the spawn x
		// plus 200.
		pos.x   = amplitude * Mathf.Sin(2 * Mathf.PI * aliveTime / fleq) + initialPosition.x;
		transform.position = pos;

		if (viewPos.y < -0.15f) {
			InitPosition();
		}
	}
}
