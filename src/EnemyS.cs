/*
 * Small enemy that, once on screen, runs the Move hook and translates by speed along its local
 * axes. In any status other than NORMAL it waits for the animation to finish and then sleeps. Init
 * scales life by mode and difficulty and derives the score from the final life, replacing the
 * inspector value.
 */
using UnityEngine;

/// 湧き出し：ハードモードになると増える敵
public class EnemyS : Enemy
{
	// アニメ番号
	protected enum ANIM_NUM
	{
		NORMAL = 0,

		DEAD = 1,
	}

	// スピード
	[SerializeField]
	protected Vector2	speed = new Vector2(0.0f, -1.5f);

	//------------------------------------------------
	//	更新時
	//------------------------------------------------
	protected override void Sync()
	{
		// 状態の遷移
		if (status == STATUS.NORMAL) {
			// 登場時は画面表示域内にいる位置以外は
			if (aliveTime == 0.0f) {
				// Until the enemy enters the screen, it is nudged 1.5 units per second back toward
				// the viewport.
				if (viewPos.x < 0.0f) {
					transform.Translate(new Vector3(1.5f * App.deltaTime, 0.0f, 0.0f));
				}
				else if (viewPos.x > 1.0f) {
					transform.Translate(new Vector3(-1.5f * App.deltaTime, 0.0f, 0.0f));
				}
				if (viewPos.y < 0.0f) {
					transform.Translate(new Vector3(0.0f, 1.5f * App.deltaTime, 0.0f));
				}
				else if (viewPos.y > 1 - App.bannerRate) {
					transform.Translate(new Vector3(0.0f, -1.5f * App.deltaTime, 0.0f));
				}
			}
			// 登場後の立ち位置
			else {
				Move();
				// 原地点から、下に向かって動かす
				transform.Translate(speed * App.deltaTime);
			}
		}
		// 死亡状態
		else {
			// アニメーション終了待ち
			if (!IsPlayingAnim()) {
				Sleep();
			}
		}
	}

	//------------------------------------------------
	//	表示調整
	//------------------------------------------------
	protected override void Init()
	{
		// ハードモードでHPを補正　モードごとに4倍
		for (int i = App.mode;i > 0;i--) {
			// Life is multiplied four times per mode, and each difficulty step then adds a
			// quarter. For the score, life 1.25 gives 10 * (int)(130 / 10) = 130, and life 1.0
			// gives 10 * (int)10.5 = 100.
			life *= 4.0f;
		}

		// 難易度による補正　難しいと100から1000単位で大きなスコアになる
		life += life * Game.Instance.gameScore.difficulty / 4.0f;
		// floatのまま100倍して5を足して10で割った値を切り捨て10を掛けて戻す
		score = 10 * (int)((life * 100.0f + 5) / 10);
	}

	//------------------------------------------------
	//	死亡時の処理
	//------------------------------------------------
	protected override void Dead()
	{
		App.soundManager.PlaySE(Constants.SE_DESTROY_S);

		// 撃破アニメーション
		SetAnimIndex((int)ANIM_NUM.DEAD);
	}

	//------------------------------------------------
	//	追加の移動
	//------------------------------------------------
	protected virtual void Move()
	{
	}
}
