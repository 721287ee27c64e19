/*
 * Times and places enemy spawns for one entry of a stage: Sync is called once per frame, advances
 * a difficulty-scaled clock and, after spawnDelay, fires seeds either on every call or each time
 * the clock crosses a spawnInterval step. popupCount limits the number of fires; once it is
 * reached, Sync hands control to the chained SpawnManager. Init must come before Sync to prepare
 * instances and reset timing, and Term releases what Init made. Spawned seeds are kept in
 * spawnList so IsActive can report whether this entry, or its chain, still has anything alive or
 * left to spawn.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SpawnManager {
    /// <summary>
    /// spawnDelay 抽象的な出現遅延時間。
    /// スポーンマネージャーが生成されてから最初のスポーンまでの時間。
    /// </summary>
    [SerializeField]
    public float spawnDelay;
    /// <summary>
    /// spawnInterval 抽象的な出現感覚時間。
    /// 0 : 一時に全編成を出す。
    /// 正 : 一定の感覚で出す。
    /// </summary>
    [SerializeField]
    public float spawnInterval;
    

    [SerializeField]
    private SpawnSeed seed;
    [SerializeField]
    private List<Vector3> offsetList;
    [SerializeField]
    private float offsetIntervalTime = 0;
    [SerializeField]
    private float difficultyIntervalRate = 0;
    [SerializeField]
    private float difficultyIntervalRateCeiling = 0;
    
    public SpawnManager chain;
    public bool pause;

    private bool kill;

    
    [SerializeField]
    public bool serialSpawn;
    [SerializeField]
    public int popupCount = -1;
    private int popup;

    private float delayTime;

    private float aliveTime;

    private List<SpawnSeed> spawnList = new List<SpawnSeed>();
    private int offsetCount;

    private List<GameObject> cacheGameObjectList;
    

    /// <summary>
    /// The cache is built only while it is null, walking the sub chain: poolable seeds are created
    /// and put to sleep, others get an inactive copy kept until Term.
    /// </summary>
    public void Init() {
        if (this.cacheGameObjectList == null) {
            this.cacheGameObjectList = new List<GameObject>();
            for (SpawnSeed work = this.seed;work != null;work = work.sub) {
                GameObject prefab;
                if (work.CanSleep()) {
                    prefab = work.Create(Vector3.zero);
                    prefab.GetComponent<SpawnSeed>().Sleep();
                } else {
                    prefab = (GameObject)GameObject.Instantiate(work.gameObject);
                    prefab.SetActive(false);
                    cacheGameObjectList.Add(prefab);
                }
            }
        }

        // A cold restart keeps the current pause flag.
        this.Restart(true);

    	if (this.chain != null) {
    		this.chain.Init();
    	}
    }

    public void Term() {
    	if (this.chain != null) {
    		this.chain.Term();
    	}

        if (this.cacheGameObjectList != null) {
            foreach (GameObject gameObject in cacheGameObjectList) {
                GameObject.Destroy(gameObject);
            }
            this.cacheGameObjectList = null;
        }
    }

    /// <summary>
    /// 同期処理
    /// </summary>
    /// <param name="transform">出現位置の基準となるトランスフォーム.</param>
    public SpawnSeed Sync(Transform transform) {
    	if (this.kill) {
    		return null;
    	}

        if (this.pause) {
            return null;
        }

        // Scales time by difficulty: rate 0.1 at difficulty 5 gives 1.5, capped by a positive
        // ceiling such as 1.2; a negative ceiling acts as a lower bound instead.
        float difficulty = 1.0f + this.difficultyIntervalRate * Game.Instance.gameScore.difficulty;
        if ((this.difficultyIntervalRateCeiling > 0) && (difficulty > this.difficultyIntervalRateCeiling)) {
            difficulty = this.difficultyIntervalRateCeiling;
        } else if ((this.difficultyIntervalRateCeiling < 0) && (difficulty < this.difficultyIntervalRateCeiling)) {
            difficulty = this.difficultyIntervalRateCeiling;
        }

        SpawnSeed work = null;
        float deltaTime = App.deltaTime * difficulty;
        // Nothing fires, and the chain is not synced, until the scaled clock reaches delayTime.
        if (this.aliveTime >= this.delayTime) {
            if (this.popupCount < 0 || this.popup < this.popupCount) {
    	        bool popFlag = false;

    	        if (this.spawnInterval == 0) {
    	            popFlag = true;
    	        } else if (this.spawnInterval > 0) {
    	            // Fires when this step crosses a multiple of the interval: interval 2, elapsed
    	            // 3.9 and step 0.2 give 1 and 2, so one seed fires. The first fire comes one
    	            // interval after the delay, not at it.
    	            int intervalCount = (int)((this.aliveTime - this.delayTime) / this.spawnInterval);
    	            int intervalCountNext = (int)((this.aliveTime - this.delayTime + deltaTime) / this.spawnInterval);
    	            if (intervalCount != intervalCountNext) {
    	                popFlag = true;
    	            }
    	        }

    	        if (popFlag) {
            		work = Fire(transform);
            		// popup counts attempts, so a roll in Fire that picks no seed still uses up
            		// one pop.
            		this.popup++;
    	        }
            } else if (this.chain != null) {
                work = this.chain.Sync(transform);
            }
        }

        this.aliveTime += deltaTime;

        // Drops entries whose objects have been destroyed, stepping back so the next entry is not
        // skipped.
        for (int index = 0; index < this.spawnList.Count; ++index) {
        	SpawnSeed spawn = this.spawnList[index];
        	if (!spawn) {
        		this.spawnList.RemoveAt(index);
        		--index;
        	}
        }

        return work;
    }

    public void Restart(bool cold =false) {
        this.aliveTime = 0.0f;
        this.delayTime = this.spawnDelay;
        this.popup = 0;
        this.offsetCount = 0;
        this.kill = false;

        if (!cold) {
            this.pause = false;
        }
    }

    protected SpawnSeed Fire(Transform transform) {
        SpawnSeed curSeed = this.seed;
    	// Each seed in the sub chain is taken with probability rate, otherwise the next one is
    	// tried; if every roll fails nothing spawns.
    	for (; curSeed != null && Random.Range(0f, 1f) > curSeed.rate;) {
    		curSeed = curSeed.sub;
    	}
    	if (curSeed == null) {
    		return null;
    	}

    	Vector3 offset = Vector3.zero;
    	if (this.offsetList != null && this.offsetList.Count > 0) {
    		// Offsets are used in turn; after a full round delayTime moves to now plus
    		// offsetIntervalTime, pausing fires between rounds.
    		offset = this.offsetList[this.offsetCount];
    		this.offsetCount++;
    		this.offsetCount %= this.offsetList.Count;

    		if (this.offsetCount == 0) {
    			this.delayTime = this.aliveTime + this.offsetIntervalTime;
    		}
    	}

    	// The offset is in the local space of the given transform, and popup passes the zero-based
    	// fire count.
    	GameObject go = curSeed.Create(transform.TransformPoint(offset), this.popup);
    	go.SetActive(true);

    	SpawnSeed ss = go.GetComponent<SpawnSeed>();

    	this.spawnList.Add(ss);

    	if (curSeed.playSE >= 0) {
			App.soundManager.PlaySE (curSeed.playSE);
		}
    	return ss;
    }

    public bool IsActive() {
    	if (this.kill) {
    		return false;
    	}
    	// A finite entry that has used all its pops stays active while its spawns live, then
    	// reports its chain's state; an infinite or unfinished entry is always active.
    	if (this.popupCount >= 0 && this.popupCount <= this.popup) {
    		if (this.spawnList.Count > 0) {
    			return true;
    		}
    		if (this.chain != null) {
    			return this.chain.IsActive();
    		}
    		return false;
    	} else {
    		return true;
    	}
    }

    public void ForceKill() {
    	this.kill = true;
    }

    public bool IsInfinityPop() {
    	if (this.popupCount >= 0) {
    		return false;
    	} else {
    		return true;
    	}
    }

    public bool IsStopList() {
    	return this.serialSpawn;
    }

    public SpawnSeed GetSeed() {
        return this.seed;
    }
}
