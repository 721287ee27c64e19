/*
 * EnemyS3 that grows in from zero scale. Spawn saves the scale and picks a destination 200 to 339
 * units to one side, and Init makes it invincible with spawners paused. For its first second on
 * screen, Move scales it up and eases it to the destination. It then restores scale, hit detection
 * and spawners, aims at the player again and runs the EnemyS3 swerve.
 */
using UnityEngine;
using System;

// 湧き出し：ハードモードになると増える敵
public class EnemyS5 : EnemyS3
{
	// 出現時の初期のスケール
	private Vector3 initScale;
	// 登場 + 移動した時の目的地
	private Vector3 destPos;
	// 登場時かどうか
	private bool intro;

	//------------------------------------------------
	//	スポーンした時
	//------------------------------------------------
	public override void Spawn(Vector3 pos, int count)
	{
		base.Spawn(pos, count);

		// 表示初期値を保存して、表示を0にする
		initScale = transform.localScale;
		transform.localScale = new Vector3(0,0,initScale.z);
		destPos = transform.localPosition;
		destPos.x += (UnityEngine.Random.Range(0,2)>0 ? 1:-1) * UnityEngine.Random.Range(200,340);
	}

	//------------------------------------------------
	//	表示調整
	//------------------------------------------------
	protected override void Init()
	{
		base.Init();
		intro = true;
		// 出現中は当たらず、湧き出しもしない
		invincible = true;
		pause = true;
	}

	//------------------------------------------------
	//	水平移動
	//------------------------------------------------
	protected override void Move()
	{
		if (intro) {
			// 1秒後に広がり終わるので、通常に戻る
			if (App.deltaTime+aliveTime >= 1.0f) {
				transform.localScale = initScale;
				intro = false;
				invincible = false;
				pause = false;
				LockOn();
			}
			else {
				// 1秒で1になるので乗算
				transform.localScale = initScale * aliveTime / 1.0f;
				float t = 1.0f - aliveTime;
				// t秒で着くように初期+1秒位置へ行く
				Vector3 delta = destPos - transform.localPosition;
				// Each frame covers deltaTime / (1 - aliveTime) of the remaining gap, so at
				// aliveTime 0.5 a 0.1 s frame covers 20%, and it arrives near the one-second mark.
				transform.localPosition = transform.localPosition + delta * App.deltaTime / t;
			}
		}
		// 通常状態
		if (!intro) {
			// 逃げると必ずスリープするので
			autoSleep = (escape != 0.0f);
			base.Move();
		}
	}
}
