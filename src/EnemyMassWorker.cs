/*
 * Crowd enemy that heads toward x 0 and, on crossing world y 0, flies one circle of the given
 * radius over term seconds. It then resumes its saved speed and recycles off screen. PreMove
 * stores the flipped speed in initialSpeed so the exit leg uses it.
 */
using UnityEngine;

// 湧き出し：地方(3)会社員
public class EnemyMassWorker : EnemyMass
{
	// sinの周期
	[SerializeField]
	private float				term = 2.0f;

	// 振れ幅
	[SerializeField]
	private float				radius = 200.0f;

	private int					step;
	private float				roundTime;
	private bool				left;			// 左右どちらからくるか
	private Vector3				startPosition;	// 回転開始座標

	//------------------------------------------------
	//	追加の移動 Init時横の勢い
	//------------------------------------------------
	protected override void PreMove()
	{
		// 中央に移動しながら回る移動なので
		step = 0;
		// 移動している方向を発射方向にする
		if (transform.position.x * speed.x > 0.0f) {
			speed.x *= -1;
		}
		initialSpeed = speed;
	}

	//------------------------------------------------
	//	追加の移動 Update時
	//------------------------------------------------
	protected override void Move()
	{
		if (step == 0) {
			startPosition = transform.position;

			// x軸を通過する地点を知りたい
			float nextY = startPosition.y + speed.y * App.deltaTime;
			// A product of zero or less means y reaches or crosses 0 during this frame.
			if (startPosition.y * nextY <= 0.0f) {
				// 時間的な状態の突入
				roundTime  = aliveTime;
				step		 = 1;
				// 移動しない
				speed      = Vector2.zero;

				// インスペクタでこの座標を設定するか計算が要る
				left = (startPosition.x < 0.0f);
				// The circle centre lies radius units toward the middle, so at t 0 the position
				// equals the start. From (-300, 0) with radius 200 the centre is (-100, 0), and at
				// a quarter turn the enemy is at (-100, -200).
				startPosition.x += (left ? 1 : -1) * radius;
			}
		}
		else if (step == 1) {
			// 円を回る動き
			float t = aliveTime - roundTime;
			Vector3 pos = startPosition;
			pos.x += (left ? -1 : 1) * radius * Mathf.Cos(2*Mathf.PI * t / term);
			pos.y -= radius * Mathf.Sin(2*Mathf.PI * t / term);
			transform.position = pos;

			// 一周したら終了
			if (t >= term) {
				step	= 2;

				// 前の速度を引き継ぐ
				speed = initialSpeed;
			}
		}
		else if (viewPos.y > 1.2f || viewPos.y < -0.2f
			|| viewPos.x > 1.2f || viewPos.x < -0.2f) {
			// 画面外に出ていったら位置を初期化
			InitPosition();
		}
	}
}
