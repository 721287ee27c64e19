/*
 * Base class for spawnable objects, with a shared pool that lets subclasses reuse sleeping
 * instances instead of instantiating new ones. Create either finds a sleeping instance in the list
 * stored for the object it is called on or instantiates a copy, attaches animation timing to fresh
 * copies, then calls the subclass's Spawn. The base versions of Sleep, CanSleep and IsSleep make a
 * seed unpooled: sleeping destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class SpawnSeed : MonoBehaviour {
	/// <summary>
	/// 次のスポーンシードです。
	/// </summary>
	public SpawnSeed sub;

	/// <summary>
	/// スポーンを出現させます。
	/// </summary>
	/// <param name="pos">出現位置。</param>
	/// <param name="count">pop時通し回数。</param>
	public abstract void Spawn(Vector3 pos, int count = 0);
	/// <summary>
	/// Chance that SpawnManager picks this seed over its sub; a playSE below zero plays no sound.
	/// </summary>
	public float rate = 1.0f;
	public int playSE = -1;

	/// <summary>
	/// Pools are keyed by the GameObject Create is called on and are shared by every seed type.
	/// </summary>
	protected static Dictionary<GameObject, List<SpawnSeed>> sleepListDictionary = new Dictionary<GameObject, List<SpawnSeed>>();

	/// <summary>
	/// スポーンを生成します。
	/// </summary>
	/// <returns>ゲームオブジェクト。</returns>
	/// <param name="pos">出現位置。</param>
	/// <param name="count">pop時通し回数。</param>
	public GameObject Create(Vector3 pos, int count = 0) {
		GameObject go = null;
		bool animEquip = false;
		if (this.CanSleep()) {
			List<SpawnSeed> sleepList;
			if (sleepListDictionary.TryGetValue(this.gameObject, out sleepList)) {
				for (int index = 0; index < sleepList.Count; ++index) {
					SpawnSeed spawnSeed = sleepList[index];

					// Destroyed entries are removed while searching, stepping the index back so
					// none is skipped.
					if (!spawnSeed) {
						sleepList.RemoveAt(index);
						--index;
					} else if (spawnSeed.IsSleep()) {
						go = spawnSeed.gameObject;
						break;
					}
				}
			} else {
				sleepList = new List<SpawnSeed>();
				sleepListDictionary.Add(this.gameObject, sleepList);
			}

			if (!go) {
				go = (GameObject)GameObject.Instantiate(this.gameObject);

				SpawnSeed spawnSeed = go.GetComponent<SpawnSeed>();
				sleepList.Add(spawnSeed);
				animEquip = true;
			}
		} else {
			go = (GameObject)GameObject.Instantiate(this.gameObject);
			animEquip = true;
		}

		if (animEquip) {
			// Only new instances are equipped; inactive children are included, and the extender is
			// added at most once per object.
			SmoothMoves.BoneAnimation[] bonAnimArray = go.GetComponentsInChildren<SmoothMoves.BoneAnimation>(true);
			foreach (SmoothMoves.BoneAnimation bonAnim in bonAnimArray) {
				if (bonAnim.gameObject.GetComponent<SMAnimExtender>() == null) {
					bonAnim.gameObject.AddComponent<SMAnimExtender>();
				}
				bonAnim.gameObject.GetComponent<SMAnimExtender>().SetExtraTimeSpan(Game.Instance.GetAnimationDeltaTime);
			}
		}

		SpawnSeed spawn = go.GetComponent<SpawnSeed>();
		spawn.Spawn(pos, count);
		return go;
	}

	/// <summary>
	/// ゲームオブジェクトをスリープさせます。
	/// </summary>
	public virtual void Sleep() {
		GameObject.Destroy(this.gameObject);
	}

	public virtual bool CanSleep() {
		return false;
	}

	public virtual bool IsSleep() {
		// Uses Unity's equality, which treats a destroyed object as null.
		return (this.gameObject == null);
	}
}
