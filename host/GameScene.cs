// The game scene "game" and its prefabs: the player ship with its shots and bomb, the panel, the shop, the result, the cheer and the stages.
using System.Collections.Generic;
using SmoothMoves;
using UnityEngine;
using UnityEngine.UI;

public static class GameScene {
	// The enemy kinds GameResult counts, in the order of its icons.
	public static readonly string[] enemyNames = {
		"enemyBanker", "enemyBusinessman", "enemyCasinoman", "enemyConstructor", "enemyFarmer", "enemyFarmer2", "enemyFisher", "enemyMiner",
		"enemyPolitician", "enemySportsman", "enemyVenture", "enemyWorker", "enemyBoss01", "enemyBoss02", "enemyBoss03"
	};
	// The stage title prefabs StageInfo loads, one a stage.
	public const int STAGE_TITLES = 17;

	// Item prefabs by Constants.Item (shoot power, rapid fire, bomb, card, multiple, speed-up), for the ship and the stages' drops.
	public static Item[] items;
	static NormalShoot normalShoot;
	static Shoot homing, radial, side;
	static Bomb bomb;

	public static void Register() {
		items = new Item[6];
		foreach (Constants.Item sort in new[] { Constants.Item.SHOOTPOWER, Constants.Item.RAPIDFIRE, Constants.Item.BOMB, Constants.Item.MULTIPLE, Constants.Item.SPEEDUP }) {
			items[(int)sort] = B.Asset(null, () => ItemObj<Item>(sort).gameObject).GetComponent<Item>();
		}
		items[(int)Constants.Item.CARD] = B.Asset(null, () => {
			ItemCard card = ItemObj<ItemCard>(Constants.Item.CARD);
			B.Set(card, "cardArray", Scenes.cards);
			return card.gameObject;
		}).GetComponent<Item>();
		normalShoot = B.Asset(null, ShotSeed).GetComponent<NormalShoot>();
		homing = B.Asset(null, () => {
			HomingShoot s = Shot<HomingShoot>("homingShot", 24f, 0f);
			B.Set(s, "velocity", 900f);
			B.Set(s, "strength", 6f);
			return s.gameObject;
		}).GetComponent<Shoot>();
		radial = B.Asset(null, () => {
			RadialShoot s = Shot<RadialShoot>("radialShot", 20f, 0f);
			B.Set(s, "velocity", 1000f);
			return s.gameObject;
		}).GetComponent<Shoot>();
		side = B.Asset(null, () => Shot<Shoot>("sideShot", 20f, 1000f).gameObject).GetComponent<Shoot>();
		bomb = B.Asset(null, () => {
			Bomb b = Shot<Bomb>("bomb", 0f, 0f);
			CircleCollider2D hit = b.gameObject.AddComponent<CircleCollider2D>();
			hit.radius = 80f;
			B.Set(b, "hit", hit);
			b.power = 1f;
			b.group = 1;
			B.Clip(B.Anim(b.gameObject, "bomb"), 0, 60, WrapMode.Once);
			return b.gameObject;
		}).GetComponent<Bomb>();

		// The move area around the ship (normal clips: 0 playing, 1 missed, 2 paused), just in front of it.
		B.Asset("Prefabs/touch", () => {
			GameObject go = B.Button("touch", null, 0f, 0f, 160f, 160f, "play", "miss", "pause", "active", "select").gameObject;
			go.transform.localPosition = new Vector3(0f, 0f, -1f);
			return go;
		});
		Caption("START", "start");
		Caption("FAILED", "failed");
		Caption("CLEAR", "clear");
		B.Asset("Prefabs/intro", () => Scenes.Slides("intro", null, 3).gameObject);
		B.Asset("Prefabs/ending", () => {
			GameObject go = B.Obj("ending");
			go.transform.localPosition = new Vector3(0f, 0f, -2f);
			B.Picture(go, 720f, 1280f);
			go.AddComponent<Ending>();
			B.Label("text", go, 0f, 0f, "ending");
			return go;
		});
		B.Asset("Prefabs/Option", () => ShipObj<ShipW>("Option", null, 0f, 0f, side, true).gameObject);
		for (int i = 1; i <= STAGE_TITLES; i++) {
			string name = "Stage" + i.ToString("00");
			B.Asset("Prefabs/" + name, () => {
				GameObject go = new GameObject(name, typeof(RectTransform));
				go.AddComponent<Text>().text = name.ToUpper().Insert(5, " ");
				return go;
			});
		}
		Engine.RegisterScene("game", Build);
	}

	// A one-shot caption animation of two seconds under Resources at Prefabs/name.
	static void Caption(string name, string clip) {
		B.Asset("Prefabs/" + name, () => {
			GameObject go = new GameObject(name);
			go.transform.localPosition = new Vector3(0f, 100f, -3f);
			B.Clip(B.Anim(go, clip), 0, 60, WrapMode.Once);
			go.AddComponent<SMAnimExtender>();
			return go;
		});
	}

	// A button in front of the play (z -5), so that touches find it before ships, shots and enemies.
	static SMAnimationButton Button(GameObject parent, string name, float x, float y, float w, float h, params string[] clips) {
		SMAnimationButton button = B.Button(name, parent, x, y, w, h, clips);
		button.transform.localPosition = new Vector3(x, y, -5f);
		return button;
	}

	static T ItemObj<T>(Constants.Item sort) where T : Item {
		GameObject go = new GameObject("item" + sort);
		go.layer = 11;
		go.AddComponent<BoxCollider2D>().size = new Vector2(60f, 60f);
		B.Picture(go, 60f, 60f);
		T item = go.AddComponent<T>();
		item.sort = sort;
		item.SetSpeed(new Vector3(0f, -4f, 0f));
		return item;
	}

	// A player shot seed of layer BulletP with a square collider of size (none if 0), flying up at speed.
	static T Shot<T>(string name, float size, float speed) where T : Shoot {
		GameObject go = new GameObject(name);
		go.layer = 9;
		if (size > 0f) {
			go.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
		}
		T shot = go.AddComponent<T>();
		shot.speed = new Vector3(0f, speed, 0f);
		return shot;
	}

	// The main shot: its look changes with the shoot power level.
	static GameObject ShotSeed() {
		NormalShoot s = Shot<NormalShoot>("shot", 0f, 1200f);
		s.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(20f, 60f);
		BoneAnimation[] looks = new BoneAnimation[17];
		for (int i = 0; i < looks.Length; i++) {
			string clip = "level" + i;
			looks[i] = B.Asset(null, () => {
				GameObject go = new GameObject("shot" + clip.Substring(5));
				B.Clip(B.Anim(go, clip), 0, 6, WrapMode.Loop);
				return go;
			}).GetComponent<BoneAnimation>();
		}
		B.Set(s, "animArray", looks);
		return s.gameObject;
	}

	// A ship of class T: its look (one clip per state), its shot, and a second seed for the side, homing or radial shots.
	static T ShipObj<T>(string name, GameObject parent, float x, float y, Shoot extra, bool option) where T : Ship {
		GameObject go = B.Obj(name, parent, x, y);
		GameObject look = B.Obj("look", go);
		B.Anim(look, "normal", "left1", "left2", "right1", "right2", "miss");
		B.Picture(look, 96f, 96f);
		T ship = go.AddComponent<T>();
		B.Set(ship, "shoot", normalShoot);
		B.Set(ship, "anim", look);
		B.Set(ship, "stateAnim", new[] { 0, 1, 2, 3, 4, 5 });
		B.Set(ship, "speed", 1f);
		B.Set(ship, "rangeMove", new Rect(-320f, -600f, 640f, 1040f));
		B.Set(ship, "homingShoot", extra);
		ship.optionShip = option;
		return ship;
	}

	static void Build() {
		B.MainCamera();
		GameObject root = new GameObject("Game");
		Game game = root.AddComponent<Game>();
		game.rangeMove = new Rect(-360f, -640f, 720f, 1280f);

		ShipSolvalou ship = ShipObj<ShipSolvalou>("ship", root, 0f, -720f, null, false);
		ship.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(60f, 60f);
		B.Set(ship, "itemList", new[] { items[0], items[1], items[2] });
		B.Set(ship, "bomb", bomb);
		ShipH h = ShipObj<ShipH>("optionH", ship.gameObject, -128f, 0f, homing, true);
		ShipR r = ShipObj<ShipR>("optionR", ship.gameObject, 128f, 0f, radial, true);
		h.gameObject.SetActive(false);
		r.gameObject.SetActive(false);
		B.Set(ship, "optionArray", new Ship[] { h, r });
		B.Set(game, "ship", ship);

		Panel(root);
		B.Set(game, "selectButton", Button(root, "select", 280f, 420f, 140f, 100f));
		GameObject shop = B.Obj("playerSelect", root);
		B.Label("title", shop, 0f, 350f, "BOMB SHOP");
		B.Set(game, "playerSelectNumberList", new[] {
			B.Number("bombNum", shop, 100f, 200f, 30f, 40f), B.Number("bombPrice", shop, 100f, 120f, 30f, 40f), B.Number("money", shop, 100f, 40f, 30f, 40f)
		});
		B.Set(game, "playerSelectButtonList", new[] { Button(shop, "ok", 0f, -300f, 240f, 100f), Button(shop, "buyBomb", 0f, -150f, 240f, 100f) });
		B.Set(game, "playerSelect", shop);
		shop.SetActive(false);

		GameObject info = B.Obj("stageInfo", root, 0f, 200f);
		StageInfo stageInfo = info.AddComponent<StageInfo>();
		List<string> titles = new List<string>();
		for (int i = 1; i <= STAGE_TITLES; i++) {
			titles.Add("Prefabs/Stage" + i.ToString("00"));
		}
		B.Set(stageInfo, "stageList", titles);
		B.Set(game, "stageInfo", stageInfo);

		Result(game, root);
		B.Set(game, "snsButtonList", new[] { Button(root, "tweet", -290f, 330f, 100f, 100f), Button(root, "facebook", -170f, 330f, 100f, 100f) });
		game.snsButtonList[0].id = 1;
		game.snsButtonList[1].id = 2;

		GameObject cheer = B.Obj("cheer", root, 0f, 0f);
		cheer.transform.localPosition = new Vector3(0f, 0f, -4f);
		B.Set(game, "cardName", B.Obj("cardName", cheer, 0f, -200f).AddComponent<Text>());
		List<GameObject> faces = new List<GameObject>();
		for (int i = 0; i < 3; i++) {
			faces.Add(B.Obj("face" + i, cheer, 0f, 100f));
			B.Picture(faces[i], 300f, 300f);
		}
		B.Set(game, "faceList", faces);
		B.Set(game, "cheer", cheer);
		cheer.SetActive(false);

		// The full cast (Cast.cs): the seventeen stages, the extend enemies, and the ground with the ship's scope.
		Cast.Extend(game);
		Cast.Ground(root, game.GetPlayer());
		B.Set(game, "stageManList", Cast.Stages(root));
	}

	// The control panel: score at the top, the bomb button and its count at the bottom, and two tutorial hints.
	static void Panel(GameObject root) {
		GameObject go = B.Obj("panel", root);
		ControllPanel panel = go.AddComponent<ControllPanel>();
		GameObject top = B.Obj("top", go, 0f, 586f);
		B.Set(panel, "top", top);
		B.Set(panel, "scoreNumber", B.Number("score", top, 200f, 0f, 30f, 40f, SMSpriteNumber.ANCHOR.RIGHT));
		GameObject buttons = B.Obj("buttons", go, 280f, -540f);
		B.Set(panel, "buttonTrans", buttons.transform);
		B.Set(panel, "bombButton", Button(buttons, "bomb", 0f, 0f, 120f, 120f));
		B.Set(panel, "bombNumber", B.Number("bombNum", buttons, 0f, 80f, 24f, 32f));
		B.Set(panel, "tutorialObjects", new[] { B.Label("tutorialMove", go, 0f, -100f, "drag to move").gameObject, B.Label("tutorialBomb", go, 0f, -400f, "bomb").gameObject });
	}

	// The result: the cards got, the enemies beaten with their counts, continue and quit.
	static void Result(Game game, GameObject root) {
		GameObject go = B.Obj("result", root);
		go.transform.localPosition = new Vector3(0f, 0f, -4f);
		GameResult result = go.AddComponent<GameResult>();
		B.Set(result, "cardArray", Scenes.cards);
		B.Set(result, "cardListRoot", B.Obj("cards", go, 0f, -150f));
		B.Set(result, "beatEnemyArea", B.Obj("enemies", go, 0f, 200f));
		B.Set(result, "beatCount", B.Asset(null, () => B.Number("count", null, 0f, 0f, 24f, 32f).gameObject));
		GameObject[] icons = new GameObject[enemyNames.Length];
		for (int i = 0; i < icons.Length; i++) {
			string name = enemyNames[i];
			icons[i] = B.Asset(null, () => B.Picture(new GameObject(name), 120f, 120f).gameObject);
		}
		B.Set(result, "enemyArray", icons);
		B.Set(game, "gameResult", result);
		B.Set(game, "continueButtonList", new[] { Button(go, "continue", -160f, -420f, 260f, 100f), Button(go, "quit", 160f, -420f, 260f, 100f) });
		go.SetActive(false);
	}
}
