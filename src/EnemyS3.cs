/*
 * EnemyS that flies straight at the player's position at speed strength and swerves sideways once
 * it is nearly level with or past the player.
 */
using UnityEngine;
using System;

// 湧き出し：ハードモードになると増える敵
public class EnemyS3 : EnemyS
{
	//強さ
	[SerializeField]
	private float strength;

	//逃げる向き
	protected float		escape;


	//------------------------------------------------
	//	表示調整
	//------------------------------------------------
	protected override void Init()
	{
		base.Init();
		escape = 0.0f;
		LockOn();
	}

	//ロックオン
	protected void LockOn()
	{
		// 正位置へ近づく
		Vector3 pos = Game.Instance.GetPlayer().transform.position - transform.position;
		speed = pos;
		speed.Normalize();
		// 敵の速度は1秒移動速度になる力
		speed *= strength;
	}

	//------------------------------------------------
	//	追加の移動
	//------------------------------------------------
	protected override void Move()
	{
		Vector3 pos = Game.Instance.GetPlayer().transform.position - transform.position;
		// Pの左右どちらかに移動する
		if (pos.x * pos.x < 0.2f || pos.y * pos.y < 0.2f || pos.x * speed.x < 0.0f) {
			// 逃げていく
			if (escape == 0.0f) {
				// The swerve triggers when either offset is under about 0.45 units (its square is
				// below 0.2) or speed.x points away from the player. escape is +1 when the player
				// is to the left, so the enemy curves right, gaining 0.5 * strength per second in
				// speed.x.
				if (pos.x < 0.0f) {
					escape = 1.0f;
				}
				else {
					escape = -1.0f;
				}
				// ちょっと横に逃げて、縦の速度を半減　Time.deltaTimeのファクター
				speed.x = 0.0f;
				speed.y *= 0.5f;
			}
		}
		// 象限を逃げて行く
		if (escape != 0.0f) {
			speed.x += 0.5f * escape * strength * App.deltaTime;
		}
	}
}
