/*
 * Crowd enemy that queues in columns, using a static map shared by all instances and keyed by
 * spawn x. Init registers an enemy under its key, and Term, called from OnDisable, removes it and
 * drops empty lists. Above world y 0 an enemy halts while another in its column is less than 170
 * units below it. Once below 0 it walks sideways, wrapping to the mirrored x when it leaves the
 * screen.
 */
using UnityEngine;
using System.Collections.Generic;

// 湧き出し：地方(3)
public class EnemyMassSportsman : EnemyMass
{
	// 登録したX位置
	private float key;

	//------------------------------------------------
	//	X軸の位置ごとの移動する人マップ
	//------------------------------------------------
	private static Dictionary<float, List<EnemyMassSportsman>> positionListMap = new Dictionary<float, List<EnemyMassSportsman>>();
	protected override void Init()
	{
		base.Init();

		// Xの位置を登録
		key = transform.position.x;
		List<EnemyMassSportsman> list;
		if (!positionListMap.TryGetValue(key, out list))
		{
			list = new List<EnemyMassSportsman>();
			// Keys compare the float x exactly, so only enemies spawned at the same x share a
			// column.
			positionListMap.Add(key, list);
		}

		list.Add(this);
	}

	//------------------------------------------------
	//	解除
	//------------------------------------------------
	protected override void Term()
	{
		base.Term();

		if (positionListMap.ContainsKey(key))
		{
			List<EnemyMassSportsman> list = positionListMap[key];
			list.Remove(this);
			if (list.Count == 0) {
				positionListMap.Remove(key);
			}
		}
	}

	//------------------------------------------------
	//	追加の移動 Init時
	//------------------------------------------------
	protected override void PreMove()
	{
		// 方向は初期設定を採用
	}

	//------------------------------------------------
	//	追加の移動 Update時
	//------------------------------------------------
	protected override void Move()
	{
		float positionY = transform.position.y;
		// 上から来ている
		if (positionY > 0.0f) {
			bool canMove = true;
			// その下を移動してきている人で自分のx座標にいる人がいて近かったら止まる
			if (positionListMap.ContainsKey(key)) {
				List<EnemyMassSportsman> list = positionListMap[key];
				foreach (EnemyMassSportsman target in list) {
					if (target == this) {
						continue;
					}
					float targetPositionY = target.transform.position.y;
					// 自分より下にいて
					if (targetPositionY < positionY)
					{
						// 一定数距離が近ければ止まる
						if (targetPositionY + 170.0f > positionY) {
							// For example, self at y 300 and another at y 200 gives 200 + 170 =
							// 370 > 300, so it waits.
							canMove = false;
							break;
						}
					}
				}
			}

			// 近い奴がいなければ移動する
			if (!canMove) {
				speed.y		= 0.0f;
			}
			else {
				speed.y		= initialSpeed.y;
			}
		}
		// 下にいったら横に移動する
		else {
			// 縦移動してたら横移動開始
			if(speed.y != 0.0f) {
				speed.y = 0.0f;
				// The sideways speed is a quarter of the initial vertical speed, so -150 gives
				// -37.5, moving left.
				speed.x = initialSpeed.y / 4.0f;
			}

			// 画面外に出たら反転して戻る
			if (viewPos.x > 1.2f || viewPos.x < -0.2f) {
				Vector3 pos = this.transform.position;
				pos.x = -pos.x + speed.x * App.deltaTime;
				this.transform.position = pos;
			}
		}
	}
}
