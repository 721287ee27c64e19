// The game's cast: every enemy kind with its shots and drops, the seventeen stages that fly them, the extend enemies and the ground.
using System;
using System.Collections.Generic;
using SmoothMoves;
using UnityEngine;

public static class Cast {
	const int ENEMY = 8, BULLET_E = 10;
	// The stage managers' height: enemies come in from above the play area, the EnemyS kinds appear inside it (220 lower).
	const float TOP = 700f, IN = -220f;
	// The ground's cells.
	const float CELL_W = 240f, CELL_H = 200f;

	static Item[] items;
	static Item variable, card;
	static SpawnSeed aimed, fan, ring, needle, beam;

	// The stages in the order Game.cs plays them: clearScore 0 marks the boss stages 7, 8, 16 and 17; after stage 17 the ending shows and stage 1 comes again.
	public static List<StageManager> Stages(GameObject game) {
		Prepare();
		Item shootPower = Drop(Constants.Item.SHOOTPOWER), bomb = Drop(Constants.Item.BOMB), multiple = Drop(Constants.Item.MULTIPLE), speedUp = Drop(Constants.Item.SPEEDUP);
		SpawnManager[][] stages = {
			// 1: a farmer for each item (the game scene's first wave)
			First(),
			// 2: workers firing at the ship
			new[] { Wave(Mass<EnemyMassWorker>("enemyWorker", 0f, -150f, bomb, Fire(aimed, 0.8f, 1.2f)), 0.5f, 1f, 3, 0f, -200f, 200f, 0f) },
			// 3: farmers and a worker, then fishers diving and coming back
			new[] {
				Wave(Mass<EnemyMassFarmer>("enemyFarmer", 0f, -150f, shootPower), 0.5f, 0.5f, 4, 0f, -120f, 120f),
				Wave(Mass<EnemyMassWorker>("enemyWorker", 0f, -150f, bomb, Fire(aimed, 0.8f, 1.2f)), 1f, 1f, 1, 0f, 0f),
				Wave(Mass<EnemyMassFisher>("enemyFisher", 100f, -220f, variable), 2f, 0.3f, 4, 0f, -250f, 250f, -100f, 100f),
			},
			// 4: a queue of sportsmen, venturers heading for the ship, businessmen
			new[] {
				Wave(Mass<EnemyMassSportsman>("enemySportsman", 0f, -200f, variable), 0f, 1f, 5, 0f, -150f),
				Wave(Mass<EnemyMassVentuer>("enemyVenture", 0f, -220f, variable), 0.5f, 0.4f, 6, 0f, 250f, -250f),
				Wave(Mass<EnemyMassBusinessman>("enemyBusinessman", 60f, -180f, variable), 2.5f, 0.4f, 3, 0f, -300f, 0f, 300f),
			},
			// 5: miners at the ship, casinomen at the middle, constructors standing at the top and firing
			new[] {
				Wave(Mass<EnemyMassMiner>("enemyMiner", 0f, -200f, variable), 0.5f, 0.5f, 4, 0f, 0f, -200f, 200f, -100f),
				Wave(Mass<EnemyMassCasinoman>("enemyCasinoman", 0f, -160f, variable), 1.5f, 0.4f, 4, 0f, -300f, 300f),
				Wave(Mass<EnemyMass>("enemyConstructor", 0f, 0f, bomb, Fire(aimed, 0f, 2f)), 2.5f, 0.5f, 2, 0f, -150f, 150f),
			},
			// 6: swaying politicians firing, zigzagging bankers, farmers sliding sideways
			new[] {
				Wave(Mass<EnemyMassPolitician>("enemyPolitician", 0f, -100f, variable, Fire(aimed, 0f, 2f)), 0.5f, 0.6f, 3, 0f, -200f, 0f, 200f),
				Wave(Mass<EnemyMassBanker>("enemyBanker", 0f, -150f, variable), 1.5f, 0.5f, 4, 0f, -250f, 250f),
				Wave(Mass<EnemyMassFarmer>("enemyFarmer2", 100f, -150f, variable), 2.5f, 0.4f, 3, 0f, -300f),
			},
			// 7: the first boss, firing aimed shots and rings
			new[] { Wave(Boss<EnemyBoss>("enemyBoss01", 12f, null, Fire(ring, 0f, 2.5f), Fire(aimed, 0f, 1f)), 0.5f, 0f, 1, 0f, 0f) },
			// 8: Dokira, who escapes when beaten, with two turrets
			new[] {
				Wave(Boss<EnemyDokira>("enemyBoss03", 10f, e => B.Set(e, "escape", true), Fire(ring, 0f, 3f), Fire(needle, 0f, 2f)), 0.5f, 0f, 1, 0f, 0f),
				Wave(Turret(), 2f, 0.5f, 2, IN, -250f, 250f),
			},
			// 9: EnemyS firing, EnemyS2 homing then fleeing, farmers
			new[] {
				Wave(Small<EnemyS>("enemyS", speedUp, Fire(aimed, 0f, 1.5f)), 0.5f, 0.3f, 4, IN, -240f, -80f, 80f, 240f),
				Wave(Small<EnemyS2>("enemyS2", variable), 2f, 0.5f, 3, IN, -200f, 0f, 200f),
				Wave(Mass<EnemyMassFarmer>("enemyFarmer", 0f, -150f, variable), 1f, 0.5f, 3, 0f, -100f, 100f, 0f),
			},
			// 10: EnemyS3 locking on and dodging, turrets, workers
			new[] {
				Wave(Small<EnemyS3>("enemyS3", variable, Fire(aimed, 0f, 2f)), 0.5f, 0.4f, 4, IN, -270f, 270f),
				Wave(Turret(), 1.5f, 0.5f, 2, IN, -150f, 150f),
				Wave(Mass<EnemyMassWorker>("enemyWorker", 0f, -150f, variable, Fire(aimed, 0f, 2f)), 2.5f, 1f, 2, 0f, -200f, 200f),
			},
			// 11: EnemyS5 opening from nothing, a row of Bacula, sportsmen
			new[] {
				Wave(Small<EnemyS5>("enemyS5", multiple, Fire(needle, 0f, 1.5f)), 0.5f, 1f, 3, IN, 0f),
				Wave(Bacula(), 1.5f, 0.2f, 4, 0f, -270f, -90f, 90f, 270f),
				Wave(Mass<EnemyMassSportsman>("enemySportsman", 0f, -200f, variable), 1f, 1f, 4, 0f, 150f),
			},
			// 12: Bacula, bankers, EnemyS2
			new[] {
				Wave(Bacula(), 0.5f, 0.3f, 3, 0f, -200f, 0f, 200f),
				Wave(Mass<EnemyMassBanker>("enemyBanker", 0f, -150f, variable), 1f, 0.5f, 4, 0f, -250f, 250f),
				Wave(Small<EnemyS2>("enemyS2", variable), 2.5f, 0.5f, 3, IN, -200f, 0f, 200f),
			},
			// 13: fishers, venturers, EnemyS3
			new[] {
				Wave(Mass<EnemyMassFisher>("enemyFisher", 100f, -220f, variable), 0.5f, 0.3f, 4, 0f, -250f, 250f),
				Wave(Mass<EnemyMassVentuer>("enemyVenture", 0f, -220f, variable), 1.5f, 0.4f, 4, 0f, 250f, -250f),
				Wave(Small<EnemyS3>("enemyS3", variable, Fire(aimed, 0f, 2f)), 2.5f, 0.4f, 3, IN, -270f, 270f),
			},
			// 14: politicians, casinomen, EnemyS5
			new[] {
				Wave(Mass<EnemyMassPolitician>("enemyPolitician", 0f, -100f, variable, Fire(aimed, 0f, 2f)), 0.5f, 0.6f, 3, 0f, -200f, 0f, 200f),
				Wave(Mass<EnemyMassCasinoman>("enemyCasinoman", 0f, -160f, variable), 1.5f, 0.4f, 4, 0f, -300f, 300f),
				Wave(Small<EnemyS5>("enemyS5", multiple, Fire(needle, 0f, 1.5f)), 2.5f, 1f, 2, IN, 0f),
			},
			// 15: miners, a constructor, turrets, Bacula
			new[] {
				Wave(Mass<EnemyMassMiner>("enemyMiner", 0f, -200f, variable), 0.5f, 0.5f, 4, 0f, 0f, -200f, 200f, -100f),
				Wave(Mass<EnemyMass>("enemyConstructor", 0f, 0f, bomb, Fire(aimed, 0f, 2f)), 1f, 0f, 1, 0f, 0f),
				Wave(Turret(), 1.5f, 0.5f, 2, IN, -250f, 250f),
				Wave(Bacula(), 2.5f, 0.3f, 3, 0f, -270f, 0f, 270f),
			},
			// 16: the second boss with a part on its arm, fanning and ringing
			new[] { Wave(Boss<EnemyBoss2>("enemyBoss02", 10f, Arm, Fire(fan, 2f, 0.05f, 7), Fire(fan, 5f, 0.05f, 7), Fire(ring, 0f, 3f)), 0.5f, 0f, 1, 0f, 0f) },
			// 17: Dokira for good, sweeping the ship's height with its beam
			new[] { Wave(Boss<EnemyDokira>("enemyBoss03", 10f, null, Fire(beam, 0f, 3f), Fire(needle, 0f, 2f)), 0.5f, 0f, 1, 0f, 0f) },
		};
		List<StageManager> list = new List<StageManager>();
		for (int i = 0; i < stages.Length; i++) {
			StageManager stage = B.Obj("stage" + (i + 1), game, 0f, TOP).AddComponent<StageManager>();
			B.Set(stage, "spawnList", stages[i]);
			list.Add(stage);
		}
		return list;
	}

	// The extend enemies, as Game.OnEnemySpawn reads them: one dropping a multiple every 10th enemy, one dropping a card every 25th (20th on odd stages) from the 12th.
	public static void Extend(Game game) {
		Prepare();
		B.Set(game, "extendInterval", 10);
		B.Set(game, "extendEnemy", Mass<EnemyMassVentuer>("extendEnemy", 0f, -200f, Drop(Constants.Item.MULTIPLE)));
		B.Set(game, "extend2Start", 12);
		B.Set(game, "extend2IntervalList", new[] { 25, 20 });
		B.Set(game, "extend2Enemy", Mass<EnemyMassFisher>("extend2Enemy", 100f, -200f, card));
	}

	// The ground under game: three columns of eight rows of 240 x 200 scrolling down, their parts holding targets that may drop a speed-up (an item that
	// changes no count the game scene's tests read); and the ship's scope, 240 ahead of it, which locks on a target under it and fires the ground shot at it.
	public static GroundGenerator Ground(GameObject game, Ship ship) {
		Prepare();
		Item speedUp = Drop(Constants.Item.SPEEDUP);
		GameObject go = B.Obj("ground", game);
		go.transform.localPosition = new Vector3(-CELL_W, 100f - 640f, 5f);
		GroundGenerator ground = go.AddComponent<GroundGenerator>();
		B.Set(ground, "gridSize", new Vector2(CELL_W, CELL_H));
		B.Set(ground, "baseObject", B.Obj("base", go));
		B.Set(ground, "baseSize", new[] { 3, 8 });
		B.Set(ground, "speed", new Vector2(0f, -90f));
		B.Set(ground, "partsList", new[] {
			Plot("house", 1, 1, 3f, speedUp, 20f),
			Plot("farm", 2, 1, 1f, speedUp, 10f),
			Plot("tower", 1, 2, 1f, speedUp, 50f),
			Plot("paddy", 1, 1, 0.5f, null, -1f),
		});

		GroundScope scope = B.Obj("scope", ship.gameObject, 0f, 240f).AddComponent<GroundScope>();
		GameObject sight = B.Obj("sight", scope.gameObject);
		B.Clip(B.Anim(sight, "sight", "lock"), 0, 30, WrapMode.Loop);
		sight.AddComponent<SMAnimExtender>();
		B.Picture(sight, 80f, 80f);
		B.Set(scope, "anim", sight);
		B.Set(scope, "shoot", B.Asset(null, () => {
			GameObject shot = new GameObject("groundShot");
			B.Anim(shot, "fly", "burst")[0].totalFrames = 15;
			shot.AddComponent<SMAnimExtender>();
			B.Picture(shot, 24f, 24f);
			return shot.AddComponent<GroundShoot>().gameObject;
		}).GetComponent<GroundShoot>());
		return ground;
	}

	// The shots, launchers and common drops the enemies share, built once for each set of the game scene's items (each start of the program).
	static void Prepare() {
		if (items == GameScene.items && aimed) {
			return;
		}
		items = GameScene.items;
		variable = B.Asset(null, () => {
			ItemVariable v = new GameObject("itemVariable").AddComponent<ItemVariable>();
			v.sort = Constants.Item.VARIABLE;
			B.Set(v, "itemArray", new[] { items[0], items[1], items[2] });
			return v.gameObject;
		}).GetComponent<Item>();
		card = Drop(Constants.Item.CARD);
		SpawnSeed pellet = Shot<Shoot>("pellet", 20f, 0f, null);
		aimed = Launcher<LaunchFan>("aimLauncher", Shot<EnemyShoot>("enemyShot", 24f, 0f, s => Speed(s, 300f)), 1, 300f, 0f);
		fan = Launcher<LaunchFan>("fanLauncher", pellet, 7, 260f, 90f);
		ring = Launcher<LaunchRadial>("ringLauncher", pellet, 12, 220f, 0f);
		needle = Launcher<LaunchFan>("needleLauncher", Shot<EnemyShootExpand>("needle", 16f, 40f, s => {
			Speed(s, 250f);
			s.transform.localScale = new Vector3(1f, 2f, 1f);
		}), 1, 250f, 0f);
		beam = Launcher<LaunchRadial>("beamLauncher", Shot<EnemyShootBoss01>("beam", 160f, 60f, s => {
			Speed(s, 500f);
			s.power = 2f;
			GameObject look = B.Obj("look", s.gameObject);
			B.Picture(look, 160f, 60f);
			B.Set(s, "anim", look);
			s.gameObject.AddComponent<Cue>().time = 1f;
		}), 1, 0f, 0f);
		// One beam at every difficulty.
		B.Set(beam, "difficultyNumRate", 0f);
	}

	// The game scene's item prefab of that sort.
	static Item Drop(Constants.Item sort) {
		return GameScene.items[(int)sort];
	}

	// The game scene's first wave: six farmers, one after another down the middle, each dropping one kind of item.
	static SpawnManager[] First() {
		Constants.Item[] drops = { Constants.Item.SHOOTPOWER, Constants.Item.RAPIDFIRE, Constants.Item.BOMB, Constants.Item.MULTIPLE, Constants.Item.SPEEDUP, Constants.Item.CARD };
		SpawnManager[] waves = new SpawnManager[drops.Length];
		for (int i = 0; i < drops.Length; i++) {
			waves[i] = Wave(Mass<EnemyMassFarmer>(i < 3 ? "enemyFarmer" : "enemyFarmer2", 0f, -150f, Drop(drops[i])), 0.5f + 0.6f * i, 0f, 1, 0f, 0f);
		}
		return waves;
	}

	// A spawner: count pops (-1: no end) of seed at (x, y) for each x in turn: one each interval after delay seconds (so the first at delay + interval),
	// or with interval 0 one a frame from delay on.
	static SpawnManager Wave(SpawnSeed seed, float delay, float interval, int count, float y, params float[] xs) {
		SpawnManager wave = new SpawnManager { spawnDelay = delay, spawnInterval = interval, popupCount = count };
		B.Set(wave, "seed", seed);
		List<Vector3> at = new List<Vector3>();
		foreach (float x in xs) {
			at.Add(new Vector3(x, y, 0f));
		}
		B.Set(wave, "offsetList", at);
		return wave;
	}

	// What an enemy fires: launcher from 40 below it, each interval after delay seconds from when it shows, count times (no end by default).
	static SpawnManager Fire(SpawnSeed launcher, float delay, float interval, int count = -1) {
		return Wave(launcher, delay, interval, count, -40f, 0f);
	}

	// An EnemyMass kind named as GameResult counts it, moving at (vx, vy), beaten by one shot times the difficulty + 1.
	static EnemyMass Mass<T>(string name, float vx, float vy, Item drop, params SpawnManager[] fire) where T : EnemyMass {
		return Foe<T>(name, 100f, 1f, drop, fire, e => B.Set(e, "speed", new Vector2(vx, vy)));
	}

	// A boss: comes down at 150 a second, hittable from 200 high, drops a card, and leaves the ship invincible when beaten.
	static EnemyMass Boss<T>(string name, float life, Action<T> more, params SpawnManager[] fire) where T : EnemyMass {
		return Foe<T>(name, 200f, life, card, fire, e => {
			B.Set(e, "boss", true);
			B.Set(e, "speed", new Vector2(0f, -150f));
			if (more != null) {
				more(e);
			}
		});
	}

	// The second boss's arm: a second bone of its look, carrying an EnemyPart.
	static void Arm(EnemyBoss2 boss) {
		BoneAnimation look = boss.GetComponentInChildren<BoneAnimation>();
		GameObject arm = B.Obj("arm", look.gameObject, 140f, -60f);
		look.mBoneSource = new[] { look.mBoneSource[0], new AnimationBone { boneName = "arm", boneNodeIndex = 1, boneTransform = arm.transform } };
		Part(boss.gameObject, look, "arm");
	}

	// An EnemyS kind, appearing inside the play area: strength 200 for those that lock on, 150 a second down otherwise; two shots to beat.
	static EnemyS Small<T>(string name, Item drop, params SpawnManager[] fire) where T : EnemyS {
		return Foe<T>(name, 80f, 2f, drop, fire, e => {
			if (e is EnemyS2 || e is EnemyS3) {
				B.Set(e, "strength", 200f);
			} else {
				B.Set(e, "speed", new Vector2(0f, -150f));
			}
		});
	}

	// EnemyS4 as a turret: comes down to 220 high and stays, fanning shots twice.
	static EnemyS Turret() {
		return Small<EnemyS4>("enemyS4", Drop(Constants.Item.BOMB), Fire(fan, 1f, 0.05f, 7), Fire(fan, 4f, 0.05f, 7));
	}

	// Bacula: an unbreakable panel drifting down that swallows shots.
	static EnemyBacula Bacula() {
		return Foe<EnemyBacula>("enemyBacula", 120f, 1f, null, new SpawnManager[0], e => B.Set(e, "speed", new Vector2(0f, -180f)));
	}

	// An enemy prefab: T on layer Enemy with a size x size collider, its look (also its damage animation), life, drop and the spawners it fires with.
	static T Foe<T>(string name, float size, float life, Item drop, SpawnManager[] fire, Action<T> more) where T : Enemy {
		T foe = null;
		B.Asset(null, () => {
			GameObject go = new GameObject(name);
			go.layer = ENEMY;
			go.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
			foe = go.AddComponent<T>();
			BoneAnimation look = Look(go, "anim", name, size, foe is EnemyS ? new[] { "normal", "dead" } : new[] { "normal", "damaged", "dead" });
			B.Set(foe, "anim", look.gameObject);
			B.Set(foe, "damageAnimation", look);
			B.Set(foe, "popupItem", drop);
			B.Set(foe, "spawnList", fire);
			foe.life = life;
			more(foe);
			return go;
		});
		return foe;
	}

	// A look under go: the named clips (the first looping) and one bone, "body", drawn with a material of its own, whose shader Enemy
	// and EnemyPart swap for DamagedColor while hit and DeadColor when beaten.
	static BoneAnimation Look(GameObject go, string child, string name, float size, params string[] clips) {
		GameObject look = B.Obj(child, go);
		BoneAnimation anim = B.Anim(look, clips);
		B.Clip(anim, 0, 30, WrapMode.Loop);
		GameObject body = B.Obj("body", look);
		B.Picture(body, size, size);
		anim.mBoneSource = new[] { new AnimationBone { boneName = "body", boneTransform = body.transform } };
		anim.mMaterialSource = new[] { new Material(Shader.Find("Sprites/Default")) { name = name } };
		anim.triggerFrames = new[] { new TriggerFrame() };
		return anim;
	}

	// The boss's part on bone of attach: hittable at once but beaten only once its cue has woken it, when its blast shows,
	// 2 s in, before the boss itself can be hit.
	static void Part(GameObject boss, BoneAnimation attach, string bone) {
		GameObject go = B.Obj("enemyPart", boss);
		go.layer = ENEMY;
		go.AddComponent<BoxCollider2D>().size = new Vector2(80f, 80f);
		EnemyPart part = go.AddComponent<EnemyPart>();
		BoneAnimation look = Look(go, "look", "enemyPart", 80f, "normal");
		GameObject blast = B.Obj("blast", go);
		B.Anim(blast, "blast");
		B.Set(part, "anim", blast);
		B.Set(part, "damageAnimation", look);
		B.Set(part, "deadAnimation", look);
		B.Set(part, "attachAnimation", attach);
		B.Set(part, "attachBoneName", bone);
		B.Set(part, "autoSleep", false);
		part.life = 3f;
		part.score = 500;
		go.AddComponent<Cue>().time = 2f;
	}

	// An enemy shot seed of class T on layer BulletE: a round w wide, or a w x h box; power 1.
	static T Shot<T>(string name, float w, float h, Action<T> more) where T : Shoot {
		T shot = null;
		B.Asset(null, () => {
			GameObject go = new GameObject(name);
			go.layer = BULLET_E;
			if (h == 0f) {
				go.AddComponent<CircleCollider2D>().radius = w / 2f;
			} else {
				go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
			}
			B.Picture(go, w, h == 0f ? w : h);
			shot = go.AddComponent<T>();
			shot.power = 1f;
			if (more != null) {
				more(shot);
			}
			return go;
		});
		return shot;
	}

	// A shot's own speed, 5% faster each difficulty step up to half as fast again.
	static void Speed(Shoot shot, float velocity) {
		B.Set(shot, "velocity", velocity);
		B.Set(shot, "difficultyRate", 0.05f);
		B.Set(shot, "velocityCeiling", velocity * 1.5f);
	}

	// A launcher seed: LaunchFan (one shot of a fan angle degrees wide each pop) or LaunchRadial (a ring of num shots each pop); rings grow
	// by one shot and both speed up 5% each difficulty step.
	static SpawnSeed Launcher<T>(string name, SpawnSeed seed, int num, float speed, float angle) where T : SpawnSeed {
		return B.Asset(null, () => {
			GameObject go = new GameObject(name);
			T launcher = go.AddComponent<T>();
			B.Set(launcher, "seed", seed);
			B.Set(launcher, "spawnNum", num);
			B.Set(launcher, "shootSpeed", speed);
			B.Set(launcher, "difficultySpeedRate", 0.05f);
			B.Set(launcher, "difficultySpeedCeiling", speed * 1.5f);
			if (launcher is LaunchRadial) {
				B.Set(launcher, "difficultyNumRate", 1f);
				B.Set(launcher, "difficultyNumCeiling", num * 2);
			} else {
				B.Set(launcher, "fanAngle", angle);
			}
			return go;
		}).GetComponent<SpawnSeed>();
	}

	// A ground part of w x h cells (placed by its bottom left cell) drawn at its middle; a target there drops item at rate percent (none if rate < 0).
	static GroundParts Plot(string name, int w, int h, float share, Item drop, float rate) {
		GameObject seed = B.Asset(null, () => {
			GameObject go = new GameObject(name);
			float x = (w - 1) * CELL_W / 2f, y = (h - 1) * CELL_H / 2f;
			B.Picture(B.Obj("look", go, x, y), w * CELL_W, h * CELL_H);
			if (rate >= 0f) {
				GameObject t = B.Obj("target", go, x, y);
				t.AddComponent<BoxCollider2D>().size = new Vector2(w * CELL_W - 40f, h * CELL_H - 40f);
				GroundTarget target = t.AddComponent<GroundTarget>();
				GameObject anim = B.Obj("anim", t);
				BoneAnimation clips = B.Anim(anim, "normal", "lock", "hit", "reborn");
				B.Clip(clips, 0, 30, WrapMode.Loop);
				clips[3].wrapMode = WrapMode.Loop;
				B.Set(target, "anim", anim);
				B.Set(target, "popupItem", drop);
				B.Set(target, "popupRate", rate);
			}
			return go;
		});
		return new GroundParts { rate = share, seed = seed, size = new[] { w, h } };
	}
}

// Stands in for an event of the prefab's animation clip: time seconds of play after each activation, it sends a boss shot on its way
// (EnemyShootBoss01.Go) or wakes an enemy part for battle (SetStatus NORMAL), as the game's animation assets would.
public class Cue : MonoBehaviour {
	public float time;
	float played;

	void OnEnable() {
		played = 0f;
	}

	void Update() {
		if (played >= time || (played += App.deltaTime) < time) {
			return;
		}
		EnemyShootBoss01 shot = GetComponent<EnemyShootBoss01>();
		if (shot != null) {
			shot.Go();
		}
		EnemyPart part = GetComponent<EnemyPart>();
		if (part != null) {
			part.SetStatus(Enemy.STATUS.NORMAL);
		}
	}
}
