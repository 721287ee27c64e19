/*
 * Base class for the enemy types. Unity calls Awake, OnEnable, Start and Update, and subclasses
 * fill in the Init, Sync, Dead, Term and Hit hooks. Each Update runs the damage flash timer and
 * calls Sync for movement. While the enemy is NORMAL, Update also turns a life of zero or less
 * into score, a kill count, an item drop and the DEAD status, drives the spawn managers, and
 * starts a flash on new damage. aliveTime stays at zero until the enemy first enters the viewport,
 * and it gates spawning, auto sleep and targeting; a static list of enabled enemies feeds
 * GetEnemyTarget.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using SmoothMoves;

public abstract class Enemy : SpawnSeed
{
	// デフォルト被ダメージ演出時間
	private const float DEFAULT_DAMAGED_TIME = 0.1f;

	// 敵のステータス
	public enum STATUS
	{
		NORMAL,

		DEAD,

		/// <summary>
		/// Enemy.Update only checks death, spawning and damage flashes in NORMAL, so an enemy held
		/// in INTRO gets no score and no DEAD status even with zero life.
		/// </summary>
		INTRO,
	}

	// 撃破時のスコア
	[SerializeField]
	public	int						score = 100;

	// 湧き出しの定義にあるスポーンマネージャリスト
	[SerializeField]
	protected List<SpawnManager>	spawnList;

	// 行動完了位置から、キャンセルが判定される距離
	[SerializeField]
	protected float					spawnCancelLength;

	// 画面外の時の自動スリープ設定
	[SerializeField]
	protected bool					autoSleep = true;

	// 敵のステータス
	protected STATUS				status;

	// 各種アニメDL用のオブジェクトへの参照
	[SerializeField]
	protected GameObject			anim;

	// 無敵
	[SerializeField]
	public bool						invincible = false;

	// 被ダメージアニメ
	[SerializeField]
	protected BoneAnimation			damageAnimation;

	// 被ダメージアニメ対象レイヤリスト
	[SerializeField]
	protected List<string>			damageBoneNameList;

	// 被ダメージアニメ中
	private float					damagedTime;

	// 生まれてからの秒数
	[SerializeField]
	protected float					aliveTime;

	// 体力
	[SerializeField]
	public float					life = 1.0f;

	// 前のフレームでの体力
	private float					previousLife;

	// 表示画面領域内での位置・大きさ
	protected Vector3				viewPos;

	// ポップアップするアイテム
	[SerializeField]
	protected Item					popupItem;

	// ボスかどうか
	[SerializeField]
	private bool					boss;

	//------------------------------------------------
	//	一時停止しているか
	//------------------------------------------------
	public bool pause {
		set {
			// With no spawn managers there is nothing to pause, so the value is dropped and the
			// getter keeps returning false.
			if (spawnList == null || spawnList.Count == 0) {
				return;
			}
			foreach (var spawner in spawnList) {
				spawner.pause = value;
			}
		}
		get	{
			if (spawnList == null || spawnList.Count == 0) {
				return false;
			}
			// Starts true and is ANDed with each spawner, so the enemy counts as paused only when
			// every one of its spawners is paused.
			bool b = true;
			foreach (var spawner in spawnList) {
				b &= spawner.pause;
			}
			return b;
		}
	}

	//------------------------------------------------
	//	ステータスを設定
	//------------------------------------------------
	public void	SetStatus(STATUS s)
	{
		status = s;
	}

	//------------------------------------------------
	//	起動時
	//------------------------------------------------
	public void	Awake()
	{
		// 各種アニメDL
		if(anim != null && !anim.activeInHierarchy) {
			// A reference that is not active in the hierarchy is swapped for a live copy, parented
			// under this enemy with its local transform kept; copying the name keeps the copy's
			// name equal to the source's.
			GameObject resource = anim;
			anim                = (GameObject)Instantiate(resource);
			anim.name           = resource.name;
			anim.transform.SetParent(this.transform, false);
		}
	}

	//------------------------------------------------
	//	初回起動時
	//------------------------------------------------
	public void	Start()
	{
		// 各種変数の初期化
		status        = STATUS.NORMAL;
		// Init runs after status is set to NORMAL so a subclass can replace it (EnemyPart sets
		// INTRO). It runs before previousLife is taken, so life scaled in Init does not read as
		// damage on the first frame.
		Init();
		aliveTime     = 0.0f;
		previousLife  = life;
		damagedTime   = 0.0f;

		// 被ダメージアニメの初期化
		if (damageAnimation)
		{
			if (damageBoneNameList == null || damageBoneNameList.Count == 0)
			{
				// An empty or missing list is filled from the damage animation itself, so leaving
				// it empty in the inspector still gives a flash.
				damageBoneNameList = SMAnimExtender.GetBoneNameList(damageAnimation);
			}
		}

		// 湧き出しの定義にあるスポーンマネージャのマネージャを初期化
		if (spawnList != null) {
			foreach (var spawner in spawnList) {
				spawner.Init();
			}
		}
	}

	//------------------------------------------------
	//	毎フレームの処理
	//------------------------------------------------
	public void	Update()
	{
		// 被ダメージ時アニメ更新
		if (damagedTime > 0.0f) {
			// The flash lasts DEFAULT_DAMAGED_TIME measured in App.deltaTime; when it runs out,
			// every listed bone gets its shader back.
			damagedTime -= App.deltaTime;
			if (damagedTime <= 0.0f) {
				foreach (string boneName in damageBoneNameList) {
					SMAnimExtender.RevertBoneShader(damageAnimation, boneName, true);
				}
			}
		}
		// Sync runs before the death check, so on the frame life reaches zero the enemy still
		// moves as a living one, and a subclass's DEAD branch starts on the next frame.
		Sync();

		// 死亡状態でアイテムドロップやスコア反映
		if (status == STATUS.NORMAL) {
			Game game = Game.Instance;
			if (life <= 0.0f) {
				// Kill counts are keyed by the GameObject name, so enemies that share a name share
				// one counter.
				game.gameScore.score += score;
				if (!game.gameScore.destroyEnemy.ContainsKey(name)) {
					game.gameScore.destroyEnemy.Add(name, 0);
				}
				++game.gameScore.destroyEnemy[name];

				// 被ダメージ時に死んだなら、アニメを元に戻す
				if (damagedTime > 0.0f)
				{
					damagedTime = 0.0f;
					foreach (string boneName in damageBoneNameList) {
						SMAnimExtender.RevertBoneShader(damageAnimation, boneName, true);
					}
				}

				// Dead runs while status is still NORMAL; status becomes DEAD right after, so this
				// block runs once per life and later frames skip it.
				Dead();
				status = STATUS.DEAD;
				ItemPopup();
				// Disabling the collider stops further trigger calls, so a dead enemy consumes no
				// more bullets.
				Collider2D col = this.gameObject.GetComponent<Collider2D>();
				if (col) {
					col.enabled = false;
				}

				if (boss) {
					Game.Instance.GetPlayer().invincible = true;
				}
			}

			// 湧き出しの定義の更新
			if (aliveTime > 0.0f && spawnList != null) {
				// Spawning starts only once the enemy has been on screen. The player offset is
				// taken into local space, so rotation and scale apply; a local offset of (3, 4)
				// against a length of 6 gives 25 < 36, which cancels spawning this frame.
				bool spawnCancel = false;
				if (spawnCancelLength > 0.0f) {
					Ship player = game.GetPlayer();
					Vector3 local = transform.InverseTransformVector(player.transform.position - transform.position);
					spawnCancel = local.x*local.x + local.y*local.y < spawnCancelLength*spawnCancelLength;
				}
				if (!spawnCancel) {
					// active gathers IsActive from spawners that are not IsInfinityPop. At a
					// spawner with IsStopList, the loop ends as soon as anything counted so far is
					// active, so later spawners wait their turn.
					bool active = false;
					foreach (var spawner in spawnList) {
						spawner.Sync(transform);
						if (!spawner.IsInfinityPop()) {
							active = active || spawner.IsActive();
						}
						// リストが優先の場合は、処理終了
						if (spawner.IsStopList() && active) {
							break;
						}
					}
				}
			}

			// ダメージを受けたら被ダメージアニメを再生する
			if (status != STATUS.DEAD && life < previousLife
			 	&& damageAnimation)
			{
				// The status check keeps a killing blow from starting a flash, since death has
				// just reverted the shaders.
				damagedTime = DEFAULT_DAMAGED_TIME;
				foreach (string boneName in damageBoneNameList) {
					SMAnimExtender.ChangeBoneShader(damageAnimation, boneName
						, "DamagedColor", true);
				}
			}
		}
		// previousLife is refreshed every frame in any status, so a drop in life is seen only on
		// the frame it happens.
		previousLife = life;

		// 表示範囲内での座標得る
		viewPos = Camera.main.WorldToViewportPoint(transform.position);

		// 表示範囲外に出ているか
		if (viewPos.x < 0.0f || viewPos.y < 0.0f
			|| viewPos.x > 1.0f || viewPos.y > (1 - App.bannerRate)) {
			// すでに画面に登場してから表示範囲外にいる
			if (aliveTime > 0.0f) {
				// 自動でスリープにする場合
				if (autoSleep) {
					// An enemy that entered the screen and then left is put to sleep. One that has
					// never entered keeps aliveTime at zero and is left alone.
					Sleep();
				}
				else {
					aliveTime += App.deltaTime;
				}
			}
		}
		else {
			aliveTime += App.deltaTime;
		}
	}

	//----------------------------------------------------------
	//	シーンごとの敵リスト
	//----------------------------------------------------------
	// アクティブな敵一覧（逆になっていて死んでないものから前に行く）
	private static List<Enemy>	enemyList = new List<Enemy>();

	//------------------------------------------------
	//	有効時
	//------------------------------------------------
	public void	OnEnable()
	{
		// OnEnable and OnDisable keep the static list in step with the enabled enemies.
		// SetAnimIndex and IsPlayingAnim read the SMAnimExtender added here.
		enemyList.Add(this);
		if (anim && anim.GetComponent<SMAnimExtender>() == null) {
			anim.AddComponent<SMAnimExtender>();
		}
	}

	//------------------------------------------------
	//	無効時
	//------------------------------------------------
	public void	OnDisable()
	{
		// リストから外す
		enemyList.Remove(this);
		// Term runs on every disable, not only on destruction.
		Term();
	}

	//------------------------------------------------
	//	ゲームオブジェクト破棄時
	//------------------------------------------------
	public void OnDestroy()
	{
		// オブジェクトの終了処理
		if (spawnList != null) {	// 子の終了処理が他の子を破棄する場合がある
			foreach (SpawnManager spawner in spawnList)
			{
				spawner.Term();
			}
		}
	}

	//------------------------------------------------
	//	お札発射計算と表示反映
	//------------------------------------------------
	protected virtual void Sync()
	{}

	//------------------------------------------------
	//	被ダメージ時の処理
	//------------------------------------------------
	public virtual void Hit(float power)
	{
		// The base Hit does not clamp, so life can go below zero; Update treats any value at or
		// below zero as a kill.
		life -= power;
	}

	//------------------------------------------------
	//	最初に行う処理
	//------------------------------------------------
	protected virtual void Init() {}

	//------------------------------------------------
	//	終了時の処理
	//------------------------------------------------
	protected virtual void Term() {}

	//------------------------------------------------
	//	死亡時の処理
	//------------------------------------------------
	protected virtual void Dead() {}

	//------------------------------------------------
	//	湧き出し物登録
	//------------------------------------------------
	public override void Spawn(Vector3 pos, int count)
	{
		// Only an enemy without a parent is moved under the Game object and placed at pos. One
		// that already has a parent keeps its position.
		if (transform.parent == null) {
			transform.SetParent(Game.Instance.gameObject.transform, false);
			transform.position = pos;
		}
	}

	//------------------------------------------------
	//	死んでいるか
	//------------------------------------------------
	public bool IsDead() {
		return status == STATUS.DEAD;
	}

	//------------------------------------------------
	//	再生するアニメ番号を設定
	//------------------------------------------------
	protected void SetAnimIndex(int index)
	{
		if (!anim) {
			return;
		}
		var animEx = anim.GetComponent<SMAnimExtender>();
		// アニメ番号が違っていたら再生し直す
		if (index != animEx.playingAnim) {
			// Replaying only on a change keeps repeated calls with the same index from restarting
			// the animation every frame.
			animEx.Play(index);
		}
	}

	//------------------------------------------------
	//	アニメーション中であるか
	//------------------------------------------------
	protected bool IsPlayingAnim()
	{
		if (!anim) {
			return false;
		}
		var animEx = anim.GetComponent<SMAnimExtender>();
		if (animEx) {
			// Without the animation object or its extender this returns false, so subclasses
			// waiting for a death animation sleep at once.
			return !animEx.IsDoneOnce();
		}
		return false;
	}

	//------------------------------------------------
	//	ポップアップ
	//------------------------------------------------
	protected void ItemPopup()
	{
		if (popupItem != null) {
			popupItem.Popup(Game.Instance.transform, transform.position);
		}
	}

	//------------------------------------------------
	//	全てのスポーンをリスタート
	//------------------------------------------------
	public void	SpawnRestartAll()
	{
		if (spawnList == null || spawnList.Count == 0) {
			return;
		}

		// 湧き出しの定義を走査
		foreach (var spawner in spawnList) {
			spawner.Restart(false);
		}
	}

	//------------------------------------------------
	//	弾と当たった時の処理
	//------------------------------------------------
	public void OnTriggerEnter2D(Collider2D col)
	{
		// ポーズ状態なら通過
		if (App.pause) {
			return;
		}

		// 無敵状態なら当たり判定通過させる
		if (invincible) {
			return;
		}

		// 弾のみ処理をする
		string layerName = LayerMask.LayerToName(col.gameObject.layer);
		// Only objects on the BulletP layer hurt the enemy.
		if (layerName == "BulletP") {
			Shoot shoot = col.gameObject.GetComponent<Shoot>();
			var slowShoot = false;
			if (shoot) {
				Hit(shoot.power);

				// 途中で生成物を放つ遅い弾の場合
				if (shoot.group != 0) {
					// Bullets with a nonzero group stay alive and pass through. OnTriggerStay2D
					// calls this again while they overlap, so they can hit again on later physics
					// steps until the collider is disabled.
					slowShoot = true;
				}
			}

			// 遅い弾であるか
			if (!slowShoot) {
				SpawnSeed spawn = col.gameObject.GetComponent<SpawnSeed>();
				if (spawn) {
					spawn.Sleep();
				}
				else {		// 向きが設定できたスポーン・オブジェクトでないならDestroy
					Destroy(col.gameObject);
				}
			}

			// ターゲットにする
			TailEnemyTarget(this);
		}
	}

	//------------------------------------------------
	//	弾と当たった時の処理
	//------------------------------------------------
	public void OnTriggerStay2D(Collider2D col)
	{
		OnTriggerEnter2D(col);
	}

	//------------------------------------------------
	//	弾と当たった時の処理
	//------------------------------------------------
	public void OnTriggerExit2D(Collider2D col)
	{
	}

	//------------------------------------------------
	//	アクティブで体力が残っている敵をターゲットにする
	//------------------------------------------------
	public static Enemy GetEnemyTarget()
	{
		foreach (Enemy enemy in enemyList) {
			// Returns the first enemy in list order that has entered the screen, is alive and is
			// not invincible. It moves that enemy to the end so the next call tries the others
			// first, and returns null when none qualify.
			if (enemy.aliveTime > 0.0f && !enemy.IsDead() && !enemy.invincible) {
				TailEnemyTarget(enemy);
				return enemy;
			}
		}
		return null;
	}

	//------------------------------------------------
	//	ターゲットにした敵を最後のほうに
	//------------------------------------------------
	public static void TailEnemyTarget(Enemy e)
	{
		// Remove then Add moves e to the end; an enemy not in the list is simply appended.
		enemyList.Remove(e);
		enemyList.Add(e);
	}
}
