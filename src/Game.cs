/*
 * Runs one play session as a state machine kept in status. StartImpl loads or creates the
 * GameScore, prepares the current stage, and then either shows the intro in USAGE or starts
 * paused. Each UpdateImpl rebuilds the input flags and drives the Ship from them. It then advances
 * a status switch, followed by a second GAME/PAUSE switch that handles misses and stage clears.
 * StageInit saves progress to App.playerRecord before the next StageManager is enabled, and Term
 * folds the score into the saved total before loading another scene. Button callbacks for bomb,
 * continue, settings and share change the state between frames.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game : SceneBase {
	// プレイヤー選択ボタンキー定義
	private const int PLAYERSELECT_BUTTON_OK = 0;
	private const int PLAYERSELECT_BUTTON_BUYBOMB = 1;
	// プレイヤー選択値定義
	private const int PLAYERSELECT_NUMBER_BOMBNUM = 0;
	private const int PLAYERSELECT_NUMBER_BOMBPRICE = 1;
	private const int PLAYERSELECT_NUMBER_MONEY = 2;

	/// <summary>
	/// Seconds spent in MISS, counted by statusTime, before the result screen opens.
	/// </summary>
	public const float MISS_INTERVAL = 2.5f;

	// 入力フラグ定義
	[System.Flags]
	public enum InputFlag
	{
		/// <summary>
		/// Each flag is its own bit, so several can be held at once; CROSS is the four directions
		/// together and is tested in PAUSE to resume play.
		/// </summary>
		NONE = 0,
		FIRE = 1,
		LEFT = 2,
		RIGHT = 4,
		UP = 8,
		DOWN = 16,
		MOVE = 32,
		CROSS = LEFT | RIGHT | UP | DOWN
	}

	// ステータス定義
	protected enum STATUS
	{
		// 初期化
		INIT,
		// 設定画面
		SETTING,
		// ゲーム中
		GAME,
		// ポーズ中
		PAUSE,
		// ミス時
		MISS,
		// リザルト画面
		RESULT,
		// 使い方
		USAGE,
		// 終わったぞ
		TERM
	}
	
	/// <summary>
	/// Indexes into animTextArray; ANIM_NUM gives its size.
	/// </summary>
	private const int ANIM_START = 0;
	private const int ANIM_FAILED = 1;
	private const int ANIM_CLEAR = 2;
	private const int ANIM_NUM = 3;
	
	/// <summary>
	/// Set in Awake, so Instance refers to the most recently woken Game; ControllPanel.Start reads
	/// it.
	/// </summary>
	private static Game instance = null;
	
	[SerializeField]
	protected STATUS status = STATUS.INIT;
	[SerializeField]
	protected SMAnimationButton selectButton = null;
	[SerializeField]
	private Ship ship = null;
	/// <summary>
	/// Touch prefab created in StartImpl and parented to the ship. Its normal value is 0 in play, 1
	/// after a miss and 2 while paused, and its ACTIVE state resumes play.
	/// </summary>
	protected SMAnimationButton moveArea = null;
	[SerializeField]
	public Rect rangeMove;
	[SerializeField]
	public bool bossStage = false;
	[SerializeField]
	public GameObject playerSelect = null;
	[SerializeField]
	public List<SMAnimationButton> playerSelectButtonList = null;
	[SerializeField]
	private List<SMSpriteNumber> playerSelectNumberList = null;
	[SerializeField]
	private StageInfo stageInfo = null;
	[SerializeField]
	private GameResult gameResult = null;
	[SerializeField]
	public List<SMAnimationButton> continueButtonList = null;
	[SerializeField]
	public List<SMAnimationButton> snsButtonList = null;
	/// <summary>
	/// Either a fresh score or the one saved in App.playerRecord; StageInit writes it back there.
	/// </summary>
	public GameScore gameScore = null;
	
	/// <summary>
	/// Rebuilt every frame by UpdateInput: beginInput holds this frame's presses and onInput
	/// everything held, including the beginInput bits; releaseInput is only cleared.
	/// </summary>
	public InputFlag beginInput;
	public InputFlag onInput;
	public InputFlag releaseInput;
	public Vector2 move;
	/// <summary>
	/// Pointer position that the next move delta is measured from.
	/// </summary>
	private Vector2 previousPosition;

	protected bool clear = false;
	
	[SerializeField]
	protected List<StageManager> stageManList = null;

	protected ControllPanel cont = null;
	protected GameObject help = null;
	
	/// <summary>
	/// Seconds in the current status, reset to zero on any frame where status changes.
	/// </summary>
	protected float statusTime = 0.0f;
	private SMAnimExtender[] animTextArray = new SMAnimExtender[ANIM_NUM];

	/// <summary>
	/// Set by StageInit. The GAME/PAUSE branch of UpdateImpl then plays the clear sequence and
	/// enables the stage's StageManager before clearing this flag.
	/// </summary>
	private bool startStage = false;
	
	[SerializeField]
	private GameObject cheer = null;
	[SerializeField]
	private Text cardName = null;
	[SerializeField]
	private List<GameObject> faceList = null;

	/// <summary>
	/// True from StartImpl until the first stage of the session is enabled, so that stage skips the
	/// CLEAR animation and jingle.
	/// </summary>
	private bool gameStart = false;
	
	/// <summary>
	/// Set by the player-select buttons so the SETTING screen refreshes its numbers on the next
	/// frame.
	/// </summary>
	private bool settingUpdate = false;
	
	/// <summary>
	/// BGM id chosen by StageInit; it is played by BGMStart, after a clear, or on continue.
	/// </summary>
	private int bgm = 0;

	// 残機増加
	[SerializeField]
	private int extendStart = 0;
	/// <summary>
	/// With extendStart S and interval I, OnEnemySpawn creates extendEnemy at spawn counts S, S+I,
	/// S+2I and so on; for example, S=10 and I=25 give 10, 35 and 60. An interval of zero disables
	/// it.
	/// </summary>
	[SerializeField]
	private int extendInterval = 0;
	[SerializeField]
	private SpawnSeed extendEnemy = null;

	// 残機ドーピング
	[SerializeField]
	private int extend2Start = 0;
	/// <summary>
	/// One interval per stage, picked by stage modulo the list length; an entry of zero or less
	/// disables the extra enemy for that stage.
	/// </summary>
	[SerializeField]
	private List<int> extend2IntervalList = null;
	[SerializeField]
	private SpawnSeed extend2Enemy = null;
	
	public int enemyPopCount = 0;

	public float screenScale = 1.0f;
	/// <summary>
	/// Card catalogue indexed by card number. ANNEX entries are left out of new popup pools and are
	/// granted when every non-ANNEX card of the same annex group is owned. Annex 0 cards belong to
	/// no group.
	/// </summary>
	public Card[] cardArray = new Card[] {
		new Card( Card.AREA.NORTH, Card.MUNICIPAL.ANNEX, 1 ),
		new Card( Card.AREA.NORTH, Card.MUNICIPAL.TOWN, 1 ),
		new Card( Card.AREA.NORTH, Card.MUNICIPAL.TOWN, 1 ),
		new Card( Card.AREA.NORTH, Card.MUNICIPAL.VILLAGE, 1 ),
		new Card( Card.AREA.NORTH, Card.MUNICIPAL.VILLAGE, 1 ),
		new Card( Card.AREA.NORTH, Card.MUNICIPAL.VILLAGE, 1 ),
		new Card( Card.AREA.NORTH, Card.MUNICIPAL.VILLAGE, 1 ),
		new Card( Card.AREA.NORTH, Card.MUNICIPAL.CITY, 0 ),
		new Card( Card.AREA.NORTH, Card.MUNICIPAL.TOWN, 0 ),
		new Card( Card.AREA.CENTER, Card.MUNICIPAL.ANNEX, 2 ),
		new Card( Card.AREA.CENTER, Card.MUNICIPAL.CITY, 2 ),
		new Card( Card.AREA.CENTER, Card.MUNICIPAL.TOWN, 2 ),
		new Card( Card.AREA.CENTER, Card.MUNICIPAL.VILLAGE, 2 ),
		new Card( Card.AREA.CENTER, Card.MUNICIPAL.TOWN, 2 ),
		new Card( Card.AREA.CENTER, Card.MUNICIPAL.TOWN, 2 ),
		new Card( Card.AREA.CENTER, Card.MUNICIPAL.TOWN, 0 ),
		new Card( Card.AREA.SOUTH, Card.MUNICIPAL.ANNEX, 3 ),
		new Card( Card.AREA.SOUTH, Card.MUNICIPAL.TOWN, 3 ),
		new Card( Card.AREA.SOUTH, Card.MUNICIPAL.TOWN, 3 ),
		new Card( Card.AREA.SOUTH, Card.MUNICIPAL.TOWN, 3 ),
		new Card( Card.AREA.SOUTH, Card.MUNICIPAL.TOWN, 0 )
	};
	/// <summary>
	/// Display name for each card index, parallel to cardArray.
	/// </summary>
	private string[] cardNameArray = new string[] {
		"魚沼市", "小出町", "堀之内町", "湯之谷村", "広神村", "守門村", "入広瀬村",
		"小千谷市", "旧・川口町", "十日町市", "十日町市", "川西町", "中里村", "松代町", "松之山町", "津南町",
		"南魚沼市", "六日町", "大和町", "塩沢町", "湯沢町"
	};

	/// <summary>
	/// Score target per stage, passed to StageManager.SetMassScore and indexed by stage modulo
	/// stageManList.Count. A zero entry moves StageInit off the normal music.
	/// </summary>
	public static readonly long[] clearScore = new long[] {
		14500000,
		89800000,
		127500000,
		128400000,
		169500000,
		181900000,
		0,
		0,
		222200000,
		1010600000,
		1088100000,
		1510900000,
		3000000000,
		5000000000,
		6464200000,

		0,
		0
	};

	/// <summary>
	/// Base difficulty per stage. Its length also sets the loop length: StageInit adds 7 for each
	/// full pass, so stage 35 gives 35 / 17 = 2 passes and 14 more.
	/// </summary>
	public static readonly int[] stageDifficulty = new int[] {
		0, 0, 1, 1, 2, 2, 2, 2, 4, 4, 5, 5, 6, 6, 6, 4, 5
	};

	private int[] playerStartSE = new int[] {
		Constants.SE_PLAYERSELECT1, Constants.SE_PLAYERSELECT2, Constants.SE_PLAYERSELECT3
	};

	/// <summary>
	/// Indexed by ship.type and played when the ship misses.
	/// </summary>
	private int[] playerMissSE = new int[] {
		Constants.SE_PLAYERMISS1, Constants.SE_PLAYERMISS2, Constants.SE_PLAYERMISS3
	};
	
	public static Game Instance {
		get {
			return instance;
		}
	}
	
	/// <summary>
	/// Every stage starts inactive; only the GAME/PAUSE branch of UpdateImpl enables the current
	/// one.
	/// </summary>
	public void Awake() {
		instance = this;
		status = STATUS.INIT;
		foreach (StageManager man in stageManList) {
			man.gameObject.SetActive(false);
		}
	}

	protected override void StartImpl () {
		// Horizontal pixels per 720 units; for example, a screen 1080 wide gives 1.5, and
		// UpdateInput divides pointer deltas by this value.
		screenScale = Screen.width / 720.0f;

		animTextArray [ANIM_START] = SMAnimExtender.LoadResource("Prefabs/START");
		animTextArray [ANIM_FAILED] = SMAnimExtender.LoadResource("Prefabs/FAILED");
		animTextArray [ANIM_CLEAR] = SMAnimExtender.LoadResource("Prefabs/CLEAR");
		foreach (SMAnimExtender animText in animTextArray) {
			animText.transform.SetParent (transform, false);
			animText.gameObject.SetActive (false);
		}

		// Button ids follow list order, so SelectPlayerButton can match them against
		// PLAYERSELECT_BUTTON_OK and PLAYERSELECT_BUTTON_BUYBOMB.
		int j = 0;
		foreach (SMAnimationButton btn in playerSelectButtonList) {
			btn.id = j++;
			btn.SetSelectedFunc (SelectPlayerButton);
		}

		cont = gameObject.GetComponentInChildren<ControllPanel> ();
		App.pause = true;
		statusTime = 0.0f;
		HomingShoot.homingCount = 0;

		clear = false;
		StageManager.Init (OnEnemySpawn);
		gameResult.gameObject.SetActive (false);
		selectButton.SetSelectedFunc (SelectButton);
		// Continue ids start at 1, matching the cases in ContinueButton.
		for (int i = 0; i < continueButtonList.Count; i++) {
			continueButtonList [i].id = i + 1;
			continueButtonList [i].SetSelectedFunc (ContinueButton);
		}
		GameObject touch = (GameObject)Instantiate (Resources.Load ("Prefabs/touch"));
		moveArea = touch.GetComponent<SMAnimationButton> ();
		touch.SetActive (false);

		// Movement height is the screen height minus the banner and, when a ControllPanel exists,
		// minus its top size as well.
		rangeMove.height = Constants.SCREEN_HEIGHT - App.bannerHeight;
		if (cont) {
			cont.InitButtonPos (App.playerRecord.buttonPos == 0);
			cont.SetTopPos (App.bannerHeight);
			rangeMove.height -= cont.GetTopSize ();
		}

		for (int i = 0; i < snsButtonList.Count; i++) {
			snsButtonList [i].SetSelectedFunc (SNSButton);
		}
		stageInfo.Setup ();
		// A new session starts at stage 0 or when nothing is saved. It fills the popup pool by
		// drawing, with repeats, from non-ANNEX indices; otherwise the saved score and its pool
		// carry on.
		if (App.playerRecord.stage == 0 || App.playerRecord.gameScore == null) {
			gameScore = new GameScore ();
			App.playerRecord.totalPlayCount += 1;

			List<int> cardNumList = new List<int> ();
			for (int i = 0; i < cardArray.Length; i++) {
				Card cardInfo = cardArray [i];
				if (cardInfo.municipal != Card.MUNICIPAL.ANNEX) {
					cardNumList.Add (i);
				}
			}
			for (int i = 0; i < gameScore.popupCardArray.Length; i++) {
				gameScore.popupCardArray [i] = cardNumList [Random.Range (0, cardNumList.Count)];
			}
		} else {
			gameScore = App.playerRecord.gameScore;
		}
		// StageInit must follow the gameScore assignment, because it saves gameScore and writes
		// its difficulty.
		StageInit (App.playerRecord.stage);
		gameStart = true;
		SetupShip ();
		SetupGame ();

		// On the very first play (count 1 at stage 0), the intro prefab runs in USAGE with the
		// ship and panel hidden; UpdateImpl resumes play once the intro object becomes inactive.
		if (App.playerRecord.stage == 0 && App.playerRecord.totalPlayCount == 1) {
			if (cont) {
				cont.gameObject.SetActive (false);
			}
			status = STATUS.USAGE;
			ship.gameObject.SetActive (false);
			help = (GameObject)Instantiate (Resources.Load ("Prefabs/intro"));
			playerSelect.SetActive (false);
			help.SetActive (true);
		} else {
			GameStart ();
		}

		App.ReadyAd ();
		App.fader.ExecFadeIn (1f);
	}

	private void GameStart() {
		// Stage 0 plays the intro jingle and starts BGM after 6.27 s through Invoke, which calls
		// BGMStart by name; other stages start BGM at once.
		if (App.playerRecord.stage == 0) {
			App.soundManager.StopBGM ();
			App.soundManager.PlaySE (Constants.JINGLE_INTRO);
			Invoke ("BGMStart", 6.27f);
		} else {
			BGMStart ();
		}
	}
	private void BGMStart() {
		App.soundManager.PlayBGM (bgm, true);
	}
	
	protected override void UpdateImpl() {
		STATUS oldStatus = status;

		// Input is read before any state logic, so both switches below see this frame's flags.
		UpdateInput();

		// The ship is driven only outside USAGE, SETTING and PAUSE; in SETTING the panel refreshes
		// after a purchase or OK.
		if (status == STATUS.USAGE) {
		} else if (status == STATUS.SETTING) {
			if (settingUpdate) {
				SettingSetup();
			}
		} else if (status != STATUS.PAUSE) {
			if ((beginInput & InputFlag.FIRE) != 0) {
				ship.Fire();
			}
			// Arrow keys are held-state reads stored in beginInput, so these calls repeat on every
			// frame a key is held.
			if ((beginInput & InputFlag.LEFT) != 0) {
				ship.Left(2.0f);
			}
			if ((beginInput & InputFlag.RIGHT) != 0) {
				ship.Right (2.0f);
			}
			if ((beginInput & InputFlag.UP) != 0) {
				ship.Up (2.0f);
			}
			if ((beginInput & InputFlag.DOWN) != 0) {
				ship.Down (2.0f);
			}

			if ((onInput & InputFlag.MOVE) != 0) {
				ship.Move (move);
			}
			if ((onInput & InputFlag.FIRE) != 0) {
				ship.On();
			}
		}
		
		switch (status) {
		case STATUS.SETTING:
			break;

		case STATUS.USAGE:
			if (!help.activeSelf) {
				Destroy (help);
				help = null;
				ship.gameObject.SetActive (true);
				GameStart();
				if (cont) {
					cont.gameObject.SetActive (true);
				}
				status = STATUS.PAUSE;
			}
			break;

		case STATUS.GAME:
			// When the current StageManager reports IsCold, StageInit advances to the next stage,
			// which raises startStage for the clear handling below.
			if(stageManList[App.playerRecord.stage % stageManList.Count].IsCold()) {
				StageInit(App.playerRecord.stage + 1);
			}
			// Releasing all input pauses play unless a bomb is running.
			if (onInput == InputFlag.NONE && !ship.IsExecBomb()) {
				InitPause();
			}
			break;

		case STATUS.PAUSE:
			// Touching the move area, a running bomb, or any arrow key resumes play.
			if (moveArea.state == SMAnimationButton.STATE.ACTIVE || ship.IsExecBomb () || (onInput & InputFlag.CROSS) != 0) {
				TermPause();
				status = STATUS.GAME;
			}
			break;

		case STATUS.MISS:
			// After MISS_INTERVAL seconds the BGM fades, the game pauses, and the result screen
			// lists the cards collected this session.
			if (statusTime > MISS_INTERVAL) {
				App.soundManager.FadeoutBGM( 1.0f );
				animTextArray[ANIM_FAILED].gameObject.SetActive(false);
				App.pause = true;
				// リザルト
				status = STATUS.RESULT;
				gameResult.Result( gameScore.cardList );
				for (int i = 0; i < snsButtonList.Count; i++) {
					snsButtonList [i].gameObject.SetActive (true);
				}
			}
			break;

		case STATUS.RESULT:
			break;

		case STATUS.TERM:
			// When fading is idle and no Item remains, a fade-out starts; once it completes, Term
			// saves and changes scene.
			if (App.fader.IsFadeOut ()) {
				Term ();
			} else if (!App.fader.IsFade()) {
				Item item = FindObjectOfType<Item> ();
				if (!item) {
					App.fader.ExecFadeOut (0.5f);
				}
			}
			break;
		}
		// This second pass sees the status left by the first switch, so a resume this frame is
		// already seen.
		switch (status) {
		case STATUS.GAME:
		case STATUS.PAUSE:
			// On a miss, a paused game is unpaused first; the ship drops its items, status enters
			// MISS, and the miss sound for the ship type plays.
			if (ship.IsMiss()) {
				if (status == STATUS.PAUSE) {
					TermPause ();
				}
				ship.PopupItem ();
				status = STATUS.MISS;
				moveArea.normal = 1;
				App.soundManager.PlaySE( playerMissSE[ship.type] );
				Miss ();
				animTextArray [ANIM_FAILED].gameObject.SetActive (true);
			} else if (startStage) {
				if (!gameStart && !animTextArray [ANIM_CLEAR].gameObject.activeSelf) {
					animTextArray [ANIM_CLEAR].gameObject.SetActive (true);
					App.soundManager.PlaySE (Constants.JINGLE_CLEAR);
					// エンディング
					if (App.playerRecord.stage % stageDifficulty.Length == 0) {
						if (cont) {
							cont.gameObject.SetActive (false);
						}
						help = (GameObject)Instantiate (Resources.Load ("Prefabs/ending"));
						help.SetActive (true);
						if (status != STATUS.PAUSE) {
							InitPause ();
						}
						status = STATUS.USAGE;
					}
				} else if (gameStart || animTextArray [ANIM_CLEAR].IsFinish ()) {
					// After a clear, BGM restarts here; the session's first stage already started
					// it through GameStart.
					if (!gameStart) {
						App.soundManager.PlayBGM (bgm, true);
					}
					gameStart = false;
					startStage = false;
					stageInfo.DispStart( App.playerRecord.stage % stageManList.Count );
					animTextArray[ANIM_CLEAR].gameObject.SetActive(false);
					stageManList [App.playerRecord.stage % stageManList.Count].gameObject.SetActive (true);
				}
			}
			break;
		}
		
		// statusTime resets on any status change, so MISS_INTERVAL counts from the miss.
		statusTime += App.deltaTime;
		if (oldStatus != status) {
			statusTime = 0.0f;
		}
		if (animTextArray [ANIM_START] != null && animTextArray [ANIM_START].IsFinish ()) {
			Destroy (animTextArray [ANIM_START].gameObject);
			animTextArray [ANIM_START] = null;
		}
	}
	
	protected void SettingInit() {
		selectButton.gameObject.SetActive (false);
		playerSelect.SetActive (true);
		status = STATUS.SETTING;
		if (cont) {
			cont.gameObject.SetActive (false);
		}
		SettingSetup ();
	}
	private void SettingSetup() {
		settingUpdate = false;
		// A negative saved total is clamped to 0 before display.
		if (App.playerRecord.totalScore < 0) {
			App.playerRecord.totalScore = 0;
		}
 		playerSelectNumberList [PLAYERSELECT_NUMBER_MONEY].UpdateNumber (App.playerRecord.totalScore);
		playerSelectNumberList [PLAYERSELECT_NUMBER_BOMBNUM].UpdateNumber (gameScore.bombNum);
	

		// The buy button is enabled only when the price for the current bomb count is affordable
		// and bombNum is below BOMB_MAX.
		long price = PlayerRecord.GetBombPrice(gameScore.bombNum);
		playerSelectNumberList [PLAYERSELECT_NUMBER_BOMBPRICE].UpdateNumber (price);
		playerSelectButtonList [PLAYERSELECT_BUTTON_BUYBOMB].ButtonEnable (price <= App.playerRecord.totalScore && gameScore.bombNum < Constants.BOMB_MAX);
	}

	protected void SetupShip() {
		ship.gameObject.SetActive (true);
		moveArea.gameObject.SetActive (true);
		// The move area is parented to the ship so it follows the ship; passing false keeps its
		// local offset instead of its world position.
		moveArea.transform.SetParent (ship.gameObject.transform, false);
	}
	
	protected void SettingTerm() {
		if (cont) {
			cont.gameObject.SetActive (true);
		}
		InitPause();
		playerSelect.SetActive (false);
	}
	
	protected void SetupGame() {
		if (cont) {
			cont.gameObject.SetActive (true);
		}
		InitPause();
		playerSelect.SetActive (false);
		Ship.Restart();
	}
	
	private void InitPause() {
		// The buttons go to the right side when the move area lies in the lower-left region (x <
		// -144 and y < -160), and to the left otherwise.
		if (ship && cont) {
			bool left = false;
			Vector3 pos = moveArea.transform.position;
			left = pos.x < -144.0f && pos.y < -160.0f;
			cont.InitButtonPos (!left);
		}
		App.pause = true;
		status = STATUS.PAUSE;
		moveArea.normal = 2;
		for (int i = 0; i < snsButtonList.Count; i++) {
			snsButtonList [i].gameObject.SetActive (true);
		}
	}
	
	private void TermPause() {
		if (cont) {
			// Restores the player's saved button side, then hides the share buttons.
			cont.InitButtonPos (App.playerRecord.buttonPos == 0);
		}
		App.pause = false;
		moveArea.normal = 0;
		for (int i = 0; i < snsButtonList.Count; i++) {
			snsButtonList [i].gameObject.SetActive (false);
		}
	}
	
	protected void UpdateInput() {
		// The settings button is shown only when no bombs are left and no bomb is running.
		selectButton.gameObject.SetActive(gameScore.bombNum == 0 && !ship.IsExecBomb());

		beginInput = InputFlag.NONE;
		onInput = InputFlag.NONE;
		releaseInput = InputFlag.NONE;

		if(Input.GetKeyDown("space"))beginInput |= InputFlag.FIRE;
		if(Input.GetKey("space"))onInput |= InputFlag.FIRE;
		if(Input.GetKey("left")) beginInput |= InputFlag.LEFT;
		if(Input.GetKey("right")) beginInput |= InputFlag.RIGHT;
		if(Input.GetKey("up")) beginInput |= InputFlag.UP;
		if(Input.GetKey("down")) beginInput |= InputFlag.DOWN;

		// Held flags include this frame's presses.
		onInput |= beginInput;

		// Touch uses only the first finger. With controll nonzero, the delta from the touch-start
		// point is scaled by deltaTime; for example, 90 px at screenScale 1.5 and deltaTime 0.02
		// gives 0.02*90/1.5 = 1.2. With controll at zero, the delta is the drag since the last
		// move and the anchor follows the finger.
		if (Input.touchCount > 0) {
			onInput |= InputFlag.FIRE;

			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began) {
				beginInput |= InputFlag.FIRE;
				previousPosition = touch.position;
			}else if (App.playerRecord.controll != 0) {
				onInput |= InputFlag.MOVE;
				move.x = App.deltaTime * (touch.position.x - previousPosition.x) / screenScale;
				move.y = App.deltaTime * (touch.position.y - previousPosition.y) / screenScale;
			} else if (touch.phase == TouchPhase.Moved) {
				onInput |= InputFlag.MOVE;
				move.x = (touch.position.x - previousPosition.x) / screenScale;
				move.y = (touch.position.y - previousPosition.y) / screenScale;
				previousPosition = touch.position;
			}
		} else {
			if (Input.GetMouseButtonDown(0)) {
				beginInput |= InputFlag.FIRE;
				previousPosition = Input.mousePosition;
			}
			// A right click fires a bomb directly.
			if (Input.GetMouseButtonDown (1)) {
				BombTouch (null);
			}
			// The mouse uses the same two modes as touch; only the drag mode moves the anchor.
			if (Input.GetMouseButton(0)) {
				onInput |= InputFlag.FIRE;
				onInput |= InputFlag.MOVE;
				move.x = (Input.mousePosition.x - previousPosition.x) / screenScale;
				move.y = (Input.mousePosition.y - previousPosition.y) / screenScale;
				if (App.playerRecord.controll != 0) {
					move.x *= App.deltaTime;
					move.y *= App.deltaTime;
				} else {
					previousPosition = Input.mousePosition;
				}
			}
		}
	}

	public bool SNSButton(SMAnimationButton btn) {
		App.soundManager.PlaySE (Constants.SE_SELECT);
		StartCoroutine (Share(btn.id));
		return true;
	}

	public bool SelectButton(SMAnimationButton btn) {
		App.soundManager.PlaySE (Constants.SE_SELECT);
		if (status != STATUS.PAUSE) {
			InitPause ();
		}
		SettingInit ();
		return true;
	}

	// モバイル、ブラウザ用
	public virtual bool BombTouch(SMAnimationButton btn) {
		// Bombs fire only in GAME or PAUSE with stock left, and the count drops only when
		// ship.ExecBomb reports success; the method returns true in every case.
		if (status == STATUS.GAME || status == STATUS.PAUSE ) {
			if (gameScore.bombNum > 0) {
				if (ship.ExecBomb ()) {
					gameScore.bombNum -= 1;
				}
			}
		}
		return true;
	}

	public bool ContinueButton(SMAnimationButton btn) {
		if (status != STATUS.RESULT) {
			return false;
		}
		App.soundManager.PlaySE (Constants.SE_SELECT);
		// Id 1 continues at the current stage with a reset score, the ship moved to y -720 and
		// play paused. Id 2 fades out into TERM. Clicks outside RESULT return false.
		switch (btn.id) {
		case 1:
			gameScore.Init ();
			gameResult.Close ();
			ship.Init ();
			Vector3 pos = ship.transform.position;
			pos.y = -720.0f;
			ship.transform.position = pos;
			SetupGame ();
			App.soundManager.PlayBGM (bgm, true);
			break;
		case 2:
			App.fader.ExecFadeOut (0.5f);
			status = STATUS.TERM;
			break;
		}
		return true;
	}
	
	public float GetAnimationDeltaTime(SMAnimExtender anim) {
		return App.deltaTime;
	}

	protected void StageInit( int stage ) {
		// The outgoing StageManager is found from the old saved stage, before
		// App.playerRecord.stage is overwritten below.
		if (stageManList [App.playerRecord.stage % stageManList.Count].gameObject.activeSelf) {
			stageManList [App.playerRecord.stage % stageManList.Count].Term ();
			stageManList [App.playerRecord.stage % stageManList.Count].gameObject.SetActive (false);
		}

		// 難易度調整用
		int difficulty = stage / stageDifficulty.Length;

		// Progress and score are saved before the stage is prepared, so a reload resumes at this
		// stage.
		App.playerRecord.stage = stage;
		App.playerRecord.gameScore = gameScore;
		App.SaveGame ();

		stage %= stageManList.Count; // stageManagerの数はここで考慮
		// ステージ開始済みフラグを立てる
		startStage = true;

		// ステージのクリアスコアを指定
		stageManList [stage].SetMassScore (clearScore [stage]);
		stageManList [stage].Prepare ();
		gameScore.difficulty = stageDifficulty [stage] + difficulty * 7;

		// BGM選択
		if (clearScore [stage] > 0) {
			// 通常
			bgm = Constants.BGM_GAME;
		} else if (clearScore [stage - 1] == 0) {
			// 終盤
			if (clearScore.Length - 1 == stage) {
				bgm = Constants.BGM_GAME_BOSS;
			} else {
				// ボス戦BGM
				bgm = Constants.BGM_GAME_BOSS;
			}
		} else {
			// ボス戦開始
			bgm = Constants.BGM_GAME_TIME;
		}
	}
	public bool SelectPlayerButton(SMAnimationButton btn) {
		switch (btn.id) {
		case PLAYERSELECT_BUTTON_OK:
			SettingTerm ();
			break;
		case PLAYERSELECT_BUTTON_BUYBOMB:
			// This relies on SettingSetup having disabled the button when the bomb is unaffordable
			// or bombNum is at BOMB_MAX.
			long price = PlayerRecord.GetBombPrice(gameScore.bombNum);
			App.playerRecord.totalScore -= price;
			gameScore.bombNum += 1;
			App.soundManager.PlaySE (Constants.SE_BUY);
			break;
		}
		// Either button makes the SETTING screen refresh on the next frame.
		settingUpdate = true;

		return true;
	}
	public Ship GetPlayer() {
		return ship;
	}
	public int GetPopupItem() {
		// Returns 0 or 1 with 40% odds each (80% split evenly) and 2 with 20% odds.
		if (Random.Range (0.0f, 100) < 80.0f) {
			if (Random.Range (0.0f, 100) < 50.0f) {
				return 0;
			} else {
				return 1;
			}
		} else {
			return 2;
		}
	}
	public int GetPopupCard() {
		// Draws uniformly from the session pool, so repeats in the pool raise a card's odds.
		return gameScore.popupCardArray [Random.Range (0, gameScore.popupCardArray.Length)];
	}
	
	public Card AddCard(int no) {
		Card card = cardArray [no];

		// Only a card new this session is recorded and can complete a group; a repeated card still
		// shows the cheer.
		if (gameScore.cardList.Contains (no) == false) {
			gameScore.cardList.Add (no);
			App.playerRecord.CardGet (no);

			// For annex group g, when every non-ANNEX card of g is marked in
			// App.playerRecord.cityCard, the first ANNEX card of g is granted too.
			if (card.annex != 0) {
				bool clear = true;
				for (int i = 0; clear && i < cardArray.Length; i++) {
					if (cardArray [i].municipal != Card.MUNICIPAL.ANNEX 
						&& cardArray [i].annex == card.annex && App.playerRecord.cityCard[i] == false) {
						clear = false;
					}
				}
				if (clear) {
					for (int i = 0; clear && i < cardArray.Length; i++) {
						if (cardArray [i].municipal == Card.MUNICIPAL.ANNEX 
							&& cardArray [i].annex == card.annex) {
							App.playerRecord.CardGet (i);
							break;
						}
					}
				}
			}
		}

		// Only the face matching ship.type is shown.
		if (faceList != null) {
			for (int i = 0; i < faceList.Count;i++) {
				if (faceList [i]) {
					faceList [i].SetActive (i == ship.type);
				}
			}
		}

		cheer.SetActive (true);
		cardName.text = cardNameArray [no];

		// Invoke calls CheerEnd by name, hiding the banner after 2 s.
		Invoke ("CheerEnd", 2.0f);

		return card;
	}

	public void CheerEnd() {
		cheer.SetActive (false);
	}

	protected virtual void Miss() {
	}
	
	protected bool IsClear() {
		return false;
	}

	protected void Term() {
		App.pause = false;
		gameResult.Close ();
		// gameCount cycles through 1 to 4: for example, 4 % 4 = 0, then +1 gives 1.
		App.gameCount %= 4;
		App.gameCount += 1;
		// For example, a score of 2,500,000 adds 25 to the saved total.
		App.playerRecord.totalScore += gameScore.score / 100000;
		// Clearing the stage and the saved score makes the next StartImpl begin a new session.
		App.playerRecord.stage = 0;
		App.playerRecord.gameScore = null;
		App.SaveGame ();
		App.DispAd ();
		if (IsClear ()) {
			Application.LoadLevel ("setting");
		} else {
			Application.LoadLevel ("title");
		}
	}

	private void OnEnemySpawn( GameObject enemy ) {
		++enemyPopCount;
		// The extend enemy appears at y 640, at the ship's x mirrored across 0.
		if (extendInterval > 0 && extendEnemy != null && enemyPopCount >= extendStart && (enemyPopCount - extendStart) % extendInterval == 0) {
			// 残機増加敵を出す
			Vector3 pos = new Vector3(-ship.gameObject.transform.position.x, 640.0f, 0.0f);
			extendEnemy.Create (pos, 0);
		}

		if (extend2IntervalList != null && extend2IntervalList.Count > 0) {
			// The interval is chosen per stage, wrapping by list length; for example, stage 5 with
			// 3 entries uses entry 2.
			int index = App.playerRecord.stage % extend2IntervalList.Count;
			int extend2Interval = extend2IntervalList [index];

			if (extend2Enemy != null && extend2Interval > 0 && enemyPopCount >= extend2Start && (enemyPopCount - extend2Start) % extend2Interval == 0) {
				// 残機ドーピング敵を出す
				Vector3 pos = new Vector3(Random.Range(-360, 360), 640.0f, 0.0f);
				extend2Enemy.Create (pos, 0);
			}
		}
	}
}
