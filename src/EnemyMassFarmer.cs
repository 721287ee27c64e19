/*
 * Crowd enemy that keeps its speed and recycles once it falls below -0.15 viewport height.
 */
using UnityEngine;

// 湧き出し：地方(3)
public class EnemyMassFarmer : EnemyMass
{
	//------------------------------------------------
	//	追加の移動 Update時 真横になだれる
	//------------------------------------------------
	protected override void Move()
	{
		if (viewPos.y < -0.15f) {
			InitPosition();
		}
	}
}
