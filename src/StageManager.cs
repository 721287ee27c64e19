/*
 * Runs a stage's ordered list of SpawnManager entries. Update initialises one entry per frame
 * until all are prepared, then syncs the entries in order each frame and passes every spawned
 * object to the static delegate set by Init. Serial entries (IsStopList) act as barriers: later
 * entries are synced only once no finite entry up to the barrier is still active, and infinite
 * entries before a passed barrier are killed. The remaining methods report whether entries are
 * finished and share a total score across mass enemies.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageManager : MonoBehaviour {
    public delegate void OnFireDelegate(GameObject go);

    [SerializeField]
    private List<SpawnManager> spawnList;

    public bool pause;
    public int progress;

    /// <summary>
    /// Shared by every StageManager, since it is static.
    /// </summary>
    private static OnFireDelegate onFireDelegate = null;
    public static void Init(OnFireDelegate onFireDelegate) {
        StageManager.onFireDelegate = onFireDelegate;
    }

    public void Start() {
        Prepare();

        // 各敵の出現待ち時間を調整.
        float delayTime = 0;
        foreach (SpawnManager spawn in this.spawnList) {
            // Turns delays into offsets from the previous serial entry: with serial entries of
            // delay 3 and 5, the second becomes 2. Because later entries are not synced until the
            // barrier is passed, their clocks start only then.
            spawn.spawnDelay -= delayTime;
            if (spawn.IsStopList()) {
                delayTime += spawn.spawnDelay;
            }
        }
    }

    public int prepare;

    public void Update() {
        progress = 0;

        // Spreads Init over frames, one entry each; syncing starts only on the frame after the
        // last one.
        if (this.spawnList != null && this.prepare < this.spawnList.Count) {
            this.spawnList[this.prepare].Init();
            this.prepare++;
        } else {
            if (!this.pause && !App.pause && this.spawnList != null) {
                // 連射は中間に位置するスポナの横列ズレの危険性をチェックして右から処理する.
                List<SpawnManager> infinityList = new List<SpawnManager>();
                bool infinityStock = false;
    			foreach (SpawnManager spawn in this.spawnList) {
                    SpawnSeed seed;
                    if ((seed = spawn.Sync(transform)) != null) {
                        if (onFireDelegate != null) {
                            onFireDelegate(seed.gameObject);
                        }
                    }
    				// Infinite entries never hold a barrier; finite ones hold it while IsActive.
    				if (spawn.IsInfinityPop()) {
    					infinityList.Add(spawn);
    				} else {
    					infinityStock = infinityStock || spawn.IsActive();
    				}

    				if (spawn.IsStopList()) {
    					// The serial entry's own state counts too, and progress is not incremented
    					// for the entry that stops the loop.
    					if (infinityStock) {
    						// もう中間の横列が始まっている時点で後続はチェックしなくて良い.
    						break;
    					} else {
    						// 連射を強制終了させて横列ずれ防止.
    						foreach (SpawnManager infinity in infinityList) {
    							infinity.ForceKill();
    						}
    						infinityList.Clear();
    					}
    				}
                    progress++;
    			}
            }
        }
    }

    public void OnDestroy() {
    	this.Term();
    }

    /// <summary>
    /// 再開用.
    /// </summary>
    public void Prepare() {
        // Resetting prepare makes Update call Init again; Init rebuilds the cache only if Term has
        // cleared it.
        this.prepare = 0;
        this.progress = 0;
    }

    public void Term() {
    	if (this.spawnList != null) {
    		foreach (SpawnManager spawn in this.spawnList) {
    			spawn.Term();
    		}
    	}
    }

    public List<SpawnManager> GetSpawnList() {
        return this.spawnList;
    }

    public bool IsCold() {
    	bool cold = true;
    	if (this.spawnList != null) {
    		foreach (SpawnManager spawn in this.spawnList) {
    			if (!spawn.IsInfinityPop() && spawn.IsActive()) {
    				cold = false;
    				break;
    			}
    		}
    	}
    	return cold;
    }

    public bool IsCold(int index) {
        bool cold = true;
        // An index past the end of the list counts as cold.
        if ((this.spawnList != null) && (this.spawnList.Count > index)) {
            SpawnManager spawn = this.spawnList[index];
            if (spawn.IsActive()) {
                cold = false;
            }
        }
        return cold;
    }

    /// <summary>
    /// 集合体のスコア計算.
    /// </summary>
    /// <param name="total">集合体の総計スコア.</param>
    public void SetMassScore(long total) {
        List<EnemyMass> massList = new List<EnemyMass>();

        int sum = 0;
        if (this.spawnList != null) {
    		foreach (SpawnManager spawn in this.spawnList) {
                // This restart is warm, so pause flags are cleared as well.
                spawn.Restart();
                
                SpawnSeed seed = spawn.GetSeed();
                if (seed is EnemyMass) {
                    // Entries with a popupCount of zero or below give their mass seed a score of
                    // 0.
                    if (spawn.popupCount > 0) {
                        sum += spawn.popupCount;
                        massList.Add((EnemyMass)seed);
                    } else {
                        ((EnemyMass)seed).score = 0;
                    }
                }
            }
        }
        if (massList.Count > 0) {
            // Splits the total by pop count, rounding up: a total of 1000 over 3 + 4 pops gives
            // (1000 + 6) / 7 = 143 per mass seed.
            int value = (int)((total + sum - 1) / sum);
            foreach (EnemyMass obj in massList) {
                obj.score = value;
            }
        }
    }
}
