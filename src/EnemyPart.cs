/*
 * Enemy that can attach itself to a bone of another animation and starts in INTRO, so Enemy.Update
 * neither kills it nor runs its spawners until its status is set to NORMAL elsewhere. Init scales
 * life and score by mode and difficulty and hides the animation object. Dead shows that object
 * again and tints the dead bones with DeadColor.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using SmoothMoves;

// 湧き出し：ほとんど使わない
public class EnemyPart : Enemy
{
	// 死亡アニメ
	[SerializeField]
	protected BoneAnimation		deadAnimation;

	// 死亡対象レイヤリスト
	[SerializeField]
	protected List<string>		deadBoneNameList;

	// 付属現象アニメ
	[SerializeField]
	protected BoneAnimation		attachAnimation;

	// 付属ボーン名
	[SerializeField]
	protected string			attachBoneName;

	//------------------------------------------------
	//	モードによる補正と表示調整
	//------------------------------------------------
	protected override void Init()
	{
		// モードごとに2倍にする！
		for (int i = App.mode;i > 0;i--) {
			// Life doubles once per mode, so mode 2 gives four times the life.
			life *= 2.0f;
		}

		// 難易度による補正　難しいと100から1000単位で大きなスコアになる
		life += life * Game.Instance.gameScore.difficulty / 2.0f;
		// Score is rounded down to a multiple of 10: score 105 at difficulty 1 gives 157.5, then
		// 15, then 150.
		score = 10 * (int)((score + score * Game.Instance.gameScore.difficulty / 2.0f) / 10.0f);

		// 常時表示アニメ
		if (anim) {
			anim.SetActive(false);
		}

		// 戦闘開始まで動かない
		this.status = STATUS.INTRO;

		// 死亡時アニメの初期化
		if (deadAnimation) {
			if (deadBoneNameList == null || deadBoneNameList.Count == 0) {
				deadBoneNameList = SMAnimExtender.GetBoneNameList(deadAnimation);
			}
		}

		// 付属現象の初期化
		if (attachAnimation) {
			Transform attachTrans = SMAnimExtender.GetBoneNodeTransform(attachAnimation, attachBoneName);
			transform.SetParent(attachTrans, false);
		}
	}

	//------------------------------------------------
	//	更新
	//------------------------------------------------
	protected override void Sync()
	{
		if (status == STATUS.INTRO) {
			return;
		}
		if (status == STATUS.NORMAL) {
		}
	}

	//------------------------------------------------
	//	死亡時
	//------------------------------------------------
	protected override void Dead()
	{
		// 効果音再生
		App.soundManager.PlaySE(Constants.SE_DESTROY_S);
		
		// アニメがあるなら表示する
		if (anim) {
			anim.SetActive(true);
		}

		// DeadColorに各レイヤーを再着色する死亡演出
		if (deadAnimation) {
			foreach (string boneName in deadBoneNameList) {
				SMAnimExtender.ChangeBoneShader(deadAnimation, boneName, "DeadColor", true);
			}
		}
	}
}
