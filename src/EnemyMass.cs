/*
 * Base for crowd enemies. Before the enemy enters the screen, Sync slides it toward the screen
 * through OutScreenMove; after that it runs the Move hook each frame and adds speed to the local
 * position. After death it drifts by destroyMove until the death animation ends. Init scales life
 * by difficulty, turns off auto sleep and saves the start position and speed, so InitPosition can
 * return the enemy to its spawn state and run PreMove again.
 */
using UnityEngine;
using System;

// 湧き出し：地方(3)
public class EnemyMass : Enemy
{
	// アニメ番号
	protected enum ANIM_NUM
	{
		NORMAL = 0,

		DAMAGED = 1,

		DEAD = 2,
	}

	// スピード
	[SerializeField]
	protected Vector2	speed = new Vector2(0.0f, -150);

	// 初期体力
	protected float		initLife;

	// 初期位置
	protected Vector3	initialPosition;

	// 初期速度
	protected Vector2	initialSpeed;

	// 撃破時の移動速度
	protected Vector2	destroyMove;

	//------------------------------------------------
	//	更新時
	//------------------------------------------------
	protected override void Sync()
	{
		if (status == STATUS.NORMAL) {
			// 登場時は画面中央移動
			if (aliveTime == 0.0f) {
				// aliveTime is zero until the enemy first enters the screen, and InitPosition sets
				// it back to zero.
				OutScreenMove();
			}
			// 登場後の立ち位置
			else {
				Move();
				// 原地点から、下に向かって動かす
				Vector3 pos     = this.transform.localPosition;
				pos.x 			+= speed.x * App.deltaTime;
				pos.y 			+= speed.y * App.deltaTime;
				pos.z			= pos.y / 1000.0f;
				this.transform.localPosition = pos;
			}
		}
		else if(status == STATUS.DEAD) {
			transform.Translate(destroyMove * App.deltaTime);
			// アニメーション終了待ち
			if (!IsPlayingAnim()) {
				Sleep();
			}
		}
	}

	//------------------------------------------------
	//	スポーンしたごとに1回呼ばれる
	//------------------------------------------------
	protected override void Init()
	{
		// 難易度ごとにHPを変更する
		life *= Game.Instance.gameScore.difficulty + 1;

		// 表示範囲外でスリープはしない
		autoSleep = false;

		// Life is multiplied by difficulty + 1, so difficulty 2 turns 5 into 15. initialSpeed is
		// saved before PreMove, so InitPosition restores that speed and PreMove reapplies its
		// changes.
		initialPosition		= transform.position;
		initialSpeed		= speed;

		// 初期体力取得
		initLife    = life;

		// 追加の移動
		PreMove();
	}

	//------------------------------------------------
	//	死亡時の処理
	//------------------------------------------------
	protected override void Dead()
	{
		// 効果音再生
		App.soundManager.PlaySE(Constants.SE_DESTROY_S);

		// 撃破アニメーション
		SetAnimIndex((int)ANIM_NUM.DEAD);

		// 適当な速度を算出する
		float angle = UnityEngine.Random.Range(0.0f, Mathf.PI/2) - Mathf.PI/4;
		// The angle lies between -45 and 45 degrees from straight up, at 500 units per second; an
		// angle of 0 gives (0, 500).
		destroyMove = new Vector2(Mathf.Sin(angle) * 500.0f, Mathf.Cos(angle) * 500.0f);
	}

	//------------------------------------------------
	//	位置と速度
	//------------------------------------------------
	protected void InitPosition()
	{
		transform.position	= initialPosition;
		speed               = initialSpeed;
		// Resetting aliveTime makes the enemy slide in again through OutScreenMove and drops it
		// from targeting and spawning until it re-enters.
		aliveTime           = 0.0f;
		PreMove();
	}

	//------------------------------------------------
	//	追加の移動
	//------------------------------------------------
	protected virtual void PreMove()
	{
	}

	//------------------------------------------------
	//	表示範囲外の位置を真ん中に近づける
	//------------------------------------------------
	protected virtual void OutScreenMove()
	{
		if (viewPos.x < 0.0f) {
			// Moves 500 units per second along local axes, away from whichever viewport edge was
			// crossed.
			transform.Translate(new Vector3(500.0f * App.deltaTime, 0.0f, 0.0f));
		}
		else if (viewPos.x > 1.0f) {
			transform.Translate(new Vector3(-500.0f * App.deltaTime, 0.0f, 0.0f));
		}
		if (viewPos.y < 0.0f) {
			transform.Translate(new Vector3(0.0f, 500.0f * App.deltaTime, 0.0f));
		}
		else if (viewPos.y > 1f - App.bannerRate) {
			transform.Translate(new Vector3(0.0f, -500.0f * App.deltaTime, 0.0f));
		}
	}

	//------------------------------------------------
	//	追加の移動
	//------------------------------------------------
	protected virtual void Move()
	{
	}

	//------------------------------------------------
	//	お札が当たった時の処理
	//------------------------------------------------
	public override void Hit(float power)
	{
		life -= power;
		if (life < 0.0f) {
			life  = 0.0f;
		}
		// Scale grows linearly to 1.25 at zero life: initLife 10 and life 6 give 1 + 0.25 * 4 / 10
		// = 1.1.
		float scale = 1.0f + 0.25f * (initLife - life) / initLife;
		transform.localScale = new Vector3(scale, scale, 1);

		// 被弾動作アニメーション
		SetAnimIndex((int)ANIM_NUM.DAMAGED);
	}
}
