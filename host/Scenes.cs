// The shared prefabs and the menu-side scenes (splash, title, menu, config, collection, setting), built as their scene files would hold them.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scenes {
	// The 21 card prefabs, in the order of Game.cardArray.
	public static GameObject[] cards;

	public static void Register() {
		B.Asset("Prefabs/Frame", () => {
			GameObject go = new GameObject("Frame");
			B.Picture(go, 720f, 1280f);
			return go;
		});
		B.Asset("Prefabs/Fader", Fader);
		B.Asset("Prefabs/SoundManager", Sounds);
		B.Asset("Prefabs/bg", () => {
			GameObject go = new GameObject("bg");
			go.transform.position = new Vector3(0f, 0f, 10f);
			B.Picture(go, 720f, 1280f);
			return go;
		});
		cards = new GameObject[21];
		for (int i = 0; i < cards.Length; i++) {
			// name is declared inside the loop body, so each build lambda keeps its own value,
			// card00 to card20, whenever it runs; the shared loop variable i is not used inside
			// the lambda.
			string name = "card" + i.ToString("00");
			cards[i] = B.Asset(null, () => {
				GameObject go = new GameObject(name);
				B.Picture(go, 140f, 190f);
				return go;
			});
		}
		Engine.RegisterScene("splash", Splash);
		Engine.RegisterScene("title", Title);
		Engine.RegisterScene("menu", Menu);
		Engine.RegisterScene("config", Config);
		Engine.RegisterScene("collection", Collection);
		Engine.RegisterScene("setting", Setting);
		GameScene.Register();
	}

	// A black full-screen quad whose vertex colours FadeQuad sets.
	static GameObject Fader() {
		GameObject go = new GameObject("Fader");
		Mesh mesh = new Mesh();
		// The corners span 720 by 1280 around the origin, the screen size that Engine.Reset sets.
		// They are listed bottom-left, bottom-right, top-left, top-right.
		mesh.vertices = new[] { new Vector3(-360f, -640f, 0f), new Vector3(360f, -640f, 0f), new Vector3(-360f, 640f, 0f), new Vector3(360f, 640f, 0f) };
		mesh.colors = new[] { Color.black, Color.black, Color.black, Color.black };
		go.AddComponent<MeshFilter>().sharedMesh = mesh;
		go.AddComponent<MeshRenderer>();
		go.AddComponent<FadeQuad>();
		return go;
	}

	// The sound manager with one clip per sound index of Constants, named after the constant: BGM loops, jingles and SEs play once.
	static GameObject Sounds() {
		GameObject go = new GameObject("SoundManager");
		// The array is indexed by each constant's value, so every sound constant has to be an int
		// below 25. Indices that no constant names stay null in the list.
		AudioClip[] clips = new AudioClip[25];
		foreach (FieldInfo f in typeof(Constants).GetFields()) {
			string n = f.Name;
			// IsLiteral keeps only const fields, and GetFields without flags returns public fields
			// only, so private constants are not seen.
			if (f.IsLiteral && (n.StartsWith("BGM_") || n.StartsWith("SE_") || n.StartsWith("JINGLE_"))) {
				// For example, a BGM_ clip gets 60 seconds, a JINGLE_ clip 3 and an SE_ clip 0.5.
				clips[(int)f.GetValue(null)] = new AudioClip { name = n, length = n.StartsWith("BGM_") ? 60f : n.StartsWith("JINGLE_") ? 3f : 0.5f };
			}
		}
		go.AddComponent<SoundManager>().audioClipList = new List<AudioClip>(clips);
		return go;
	}

	// A scene's root object holding script T, with the main camera beside it.
	static T Root<T>(string name) where T : Component {
		B.MainCamera();
		return new GameObject(name).AddComponent<T>();
	}

	static void Splash() {
		B.Picture(Root<Splash>("Splash").gameObject, 720f, 1280f);
	}

	static void Title() {
		GameObject root = Root<Title>("Title").gameObject;
		B.Picture(B.Obj("logo", root, 0f, 250f), 600f, 300f);
		B.Set(root.GetComponent<Title>(), "btnArray", new[] {
			B.Button("tweet", root, -240f, -450f, 140f, 140f),
			B.Button("facebook", root, -80f, -450f, 140f, 140f),
			B.Button("moreApps", root, 80f, -450f, 140f, 140f),
			B.Button("review", root, 240f, -450f, 140f, 140f),
		});
	}

	static void Menu() {
		GameObject root = Root<Menu>("Menu").gameObject;
		B.Set(root.GetComponent<Menu>(), "btnArray", new[] {
			B.Button("game", root, 0f, 150f, 400f, 120f),
			B.Button("album", root, 0f, 0f, 400f, 120f),
			B.Button("options", root, 0f, -150f, 400f, 120f),
		});
	}

	static void Config() {
		Config config = Root<Config>("Config");
		GameObject root = config.gameObject;
		// The buttons hang under body, while staffRoll and help are siblings of body under the
		// root, so switching body off does not switch them off; both start inactive.
		GameObject body = B.Obj("body", root);
		B.Label("bgmLabel", body, -200f, 250f, "BGM");
		B.Label("seLabel", body, -200f, 100f, "SE");
		B.Set(config, "btnArray", new[] {
			B.Button("back", body, -280f, 560f, 120f, 100f),
			B.Button("bgmOn", body, 60f, 250f, 140f, 100f, "lit", "dim", "active", "select"),
			B.Button("bgmOff", body, 240f, 250f, 140f, 100f, "lit", "dim", "active", "select"),
			B.Button("seOn", body, 60f, 100f, 140f, 100f, "lit", "dim", "active", "select"),
			B.Button("seOff", body, 240f, 100f, 140f, 100f, "lit", "dim", "active", "select"),
			B.Button("help", body, 0f, -100f, 400f, 120f),
			B.Button("staff", body, 0f, -250f, 400f, 120f),
		});
		GameObject staff = B.Obj("staffRoll", root);
		B.Label("text", staff, 0f, 0f, "staff roll");
		staff.SetActive(false);
		GameObject help = Slides("help", root, 3).gameObject;
		help.SetActive(false);
		B.Set(config, "body", body);
		B.Set(config, "staff", staff);
		B.Set(config, "help", help);
	}

	// Help pages: a SlidePage whose ScrollPlane holds the pages side by side, with left, right and back buttons.
	public static SlidePage Slides(string name, GameObject parent, int pages) {
		GameObject go = B.Obj(name, parent);
		ScrollPlane slide = ScrollPane("slide", go, pages);
		for (int i = 0; i < pages; i++) {
			// Page i sits at x = 720·i under the slide, e.g. page3 at 1440, and holds a label such
			// as "help 3".
			B.Label("text", B.Obj("page" + (i + 1), slide.gameObject, 720f * i, 0f), 0f, 0f, name + " " + (i + 1));
		}
		SlidePage page = go.AddComponent<SlidePage>();
		B.Set(page, "slide", slide);
		B.Set(page, "btnArray", new[] {
			B.Button("left", go, -290f, -520f, 120f, 120f),
			B.Button("right", go, 290f, -520f, 120f, 120f),
			B.Button("back", go, 0f, -520f, 200f, 120f),
		});
		B.Set(page, "soundManagerName", "SoundManager");
		// One sound per button, in btnArray order: left and right give SE_SELECT, and back gives
		// SE_CANCEL.
		B.Set(page, "seArray", new[] { Constants.SE_SELECT, Constants.SE_SELECT, Constants.SE_CANCEL });
		return page;
	}

	// A ScrollPlane paging leftwards over pages of 720 wide.
	static ScrollPlane ScrollPane(string name, GameObject parent, int pages) {
		ScrollPlane plane = B.Obj(name, parent).AddComponent<ScrollPlane>();
		// screen.x is -720 for each page after the first: 3 pages give -1440, the negative of the
		// last page's x, and a single page gives 0.
		plane.screen = new Vector2(-720f * (pages - 1), 0f);
		plane.pageSize = new Vector2(720f, 0f);
		return plane;
	}

	static void Collection() {
		Collection collection = Root<Collection>("Collection");
		GameObject root = collection.gameObject;
		ScrollPlane pages = ScrollPane("pages", root, 3);
		// 21 slots, 7 per page over 3 pages, index-aligned with cards.
		GameObject[] slots = new GameObject[cards.Length];
		for (int p = 0; p < 3; p++) {
			GameObject page = B.Obj("page" + (p + 1), pages.gameObject, 720f * p, 0f);
			for (int j = 0; j < 7; j++) {
				int i = p * 7 + j;
				// Three columns at x -200, 0 and 200 and rows at y 300, 50 and -200. For example,
				// slot10 is on page 2 with j 3, so x -200 and y 50. The seventh slot of each page
				// sits alone in the third row at x -200.
				slots[i] = B.Obj("slot" + i.ToString("00"), page, (j % 3 - 1) * 200f, 300f - j / 3 * 250f);
			}
		}
		B.Set(collection, "btnArray", new[] {
			B.Button("back", root, -280f, 560f, 120f, 100f),
			B.Button("left", root, -310f, 0f, 100f, 140f),
			B.Button("right", root, 310f, 0f, 100f, 140f),
		});
		B.Set(collection, "pageBase", pages);
		B.Set(collection, "cardArray", slots);
		B.Set(collection, "cardPrefabArray", cards);
	}

	static void Setting() {
		GameObject root = Root<Setting>("Setting").gameObject;
		B.Set(root.GetComponent<Setting>(), "btnArray", new[] { B.Button("back", root, -280f, 560f, 120f, 100f) });
	}
}
