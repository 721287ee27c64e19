/*
 * Boss built on EnemyMass and run by a state machine in Move. It descends invincible to y 200,
 * swings sideways, winds up at random, dives to y -500, climbs back to 200 and swings again.
 * stateTime records aliveTime at each state change so state 2 can time its wait.
 */
using UnityEngine;
using System;

// 湧き出し：地方(3)ボス
public class EnemyBoss2 : EnemyMass
{
	private int				state;			// ステート番号
	private float			stateTime;		// ステートを遷移した時間
	private float			swingTime;		// 横移動時間

	//------------------------------------------------
	//	追加の移動 Init時
	//------------------------------------------------
	protected override void PreMove()
	{
		this.invincible	  = true;
		state             = 0;
	}

	//------------------------------------------------
	//	追加の移動 Update時
	//------------------------------------------------
	protected override void Move()
	{
		int oldState = state;
		float y = this.transform.position.y;
		switch (state) {
		case 0:
			// 地方ボス：攻撃状態でその後、突進
			// 所定の高さまで降りたら止まって被弾するようになる
			if (y <= 200.0f) {
				this.state		  = 1;
				this.swingTime	  = 0;
				this.speed.y	  = 0.0f;
				this.invincible	  = false;
			}
			break;
		case 1:
			// 横移動
			this.swingTime += App.deltaTime;
			// A cosine swing with a period of 5 seconds and a peak of 250 units per second.
			// swingTime is not reset on returning from state 4, so the swing continues its phase.
			this.speed.x	  = 250.0f * Mathf.Cos(2*Mathf.PI * this.swingTime / 5);

			// レア確率で突っ込む
			if (UnityEngine.Random.Range(0, 600) == 0) {
				this.state		  = 2;
				this.speed.x	  = 0.0f;
			}
			break;
		case 2:
			// 予兆
			if (this.aliveTime - this.stateTime > 2.0f) {
				this.state		  = 3;
				this.speed.y	  = -800.0f;
			}
			break;
		case 3:
			// 画面下に行ったら戻る
			if (y <= -500.0f) {
				this.state		  = 4;
				this.speed.y	  = 200.0f;
			}
			break;
		case 4:
			// 初期位置に帰る
			if (y >= 200.0f) {
				this.state		  = 1;
				this.speed.y	  = 0.0f;
			}
			break;
		}
		// ステートが変わった
		if (oldState != state) {
			stateTime = aliveTime;
		}
	}

	//------------------------------------------------
	//	お札が当たった時の処理
	//------------------------------------------------
	public override void Hit(float power)
	{
		base.Hit(power);

		// 効果音再生
		if (life > 0.0f && UnityEngine.Random.Range(0, 20) == 0) {
			App.soundManager.PlaySE(Constants.SE_DAMAGE);
		}
	}
}
