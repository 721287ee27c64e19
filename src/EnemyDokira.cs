/*
 * Second boss built on EnemyMass, with the same state machine as EnemyBoss2 but a faster wind-up
 * and dive. With escape set, a kill skips the base death effects: Dead sets an upward drift, and
 * Sync applies it for ESCAPE_TIME seconds before sleeping. Dead runs while status is still NORMAL,
 * so escapeTime is reset before the first DEAD Sync.
 */
using UnityEngine;
using System;

// 湧き出し：地方(3)ボスの二号
public class EnemyDokira : EnemyMass
{
	private const float		ESCAPE_TIME	  = 3.0f;

	private int				state;			// ステート番号
	private float			stateTime;		// ステートを遷移した時間
	private float			swingTime;		// 横移動時間

	//逃げるタイプ
	[SerializeField]
	private bool				escape				= false;
	private float			escapeTime;

	//------------------------------------------------
	//	追加の移動 Init時
	//------------------------------------------------
	protected override void PreMove()
	{
		this.invincible	  = true;
		state             = 0;
	}

	//------------------------------------------------
	//	逃げる場合に位置更新を書き換え
	//------------------------------------------------
	protected override void Sync()
	{
		if (escape) {
			if (status == STATUS.NORMAL) {
				base.Sync();
			}
			else if (status == STATUS.DEAD) {
				escapeTime += App.deltaTime;
				// Translate works in local space, so destroyMove moves the enemy along its own
				// axes.
				transform.Translate(destroyMove * App.deltaTime);
				if (escapeTime > ESCAPE_TIME) {
					Sleep();
				}
			}
		}
		else {
			base.Sync();
		}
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
			this.speed.x	  = 250.0f * Mathf.Cos(2*Mathf.PI * this.swingTime / 5);

			// レア確率で突っ込む
			if (UnityEngine.Random.Range(0, 500) == 0) {
				this.state		  = 2;
				this.speed.x	  = 0.0f;
			}
			break;
		case 2:
			// 予兆
			if (this.aliveTime - this.stateTime > 1.25f) {
				this.state		  = 3;
				this.speed.y	  = -1200.0f;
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

	//------------------------------------------------
	//	追加の死亡時処理
	//------------------------------------------------
	protected override void Dead()
	{
		// 逃げていく
		if (escape) {
			float y = this.transform.position.y;
			// The speed is chosen to reach y 640 in ESCAPE_TIME seconds: from y 200 that is (640 -
			// 200) / 3, about 146.7 units per second.
			this.destroyMove				= new Vector2(0f, (640.0f - y)/ESCAPE_TIME);
			this.escapeTime					= 0f;
		}
		// 逃げない場合は基底
		else {
			base.Dead();
		}
	}
}
