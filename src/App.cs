/*
 * Static hub for the game. Init finds or builds the persistent frame, fader and sound manager,
 * sets up both ad controllers once and loads the player record; the ad wrappers below do nothing
 * before that or while NO_AD is set. Progress is a serialized PlayerRecord, padded, given a
 * four-byte checksum tail and stored as Base64 under SAVE_KEY_NAME in PlayerPrefs. LoadGame
 * reverses this and falls back to a fresh record.
 */
using UnityEngine;

public class App {
	public const bool RELEASE = true;
    public const string SAVE_KEY_NAME = "save";

	// アドなしフラグ
	public static bool NO_AD = false;
	// ゲーム数
	public static int gameCount = 0;

	// 額縁
	public static GameObject frame = null;
	// admobコントローラ
	public static AdMobController admob = null;
   // imobileコントローラ
    public static AdiMobileController imobile = null;
	// サウンドマネージャ
	public static SoundManager soundManager = null;
   // フェードQUAD
   public static FadeQuad fader = null;

   // プレイヤー記録管理
   public static PlayerRecord playerRecord = null;
	// ゲーム状態
	public static int mode = 0;
	// ステージ
	public static int stage = 0;
	// 背景スクロール
	public static float lastScrollPos = 0f;

	public static bool init = false;
   public static int bannerHeight = 0;
   public static float bannerRate = 0;
   public static bool pause = false;
	public static bool DEBUG = false;

   // 初期化
	public static void Init() {
		DEBUG = false;
		GameObject frame = GameObject.Find("Frame");
		if (frame == null) {
			Object prefab = Resources.Load<GameObject>("Prefabs/Frame");
			frame = (GameObject)Object.Instantiate(prefab,Vector3.zero,Quaternion.identity);
			frame.name = "Frame";
		}

		// Parenting to the camera and then clearing the parent leaves the object at a fixed depth
		// in front of the camera in world space: 0.5 for the frame and 1 for the fader below.
		frame.transform.parent = Camera.main.transform;
		frame.transform.localPosition = new Vector3(0f,0f,0.5f);
		frame.transform.parent = null;
		App.frame = frame;
		Object.DontDestroyOnLoad(frame);

		GameObject fader = GameObject.Find("Fader");
		if (fader == null) {
			Object prefab = Resources.Load<GameObject>("Prefabs/Fader");
			fader = (GameObject)Object.Instantiate(prefab,Vector3.zero,Quaternion.identity);
			fader.name = "Fader";
		}

		fader.transform.parent = Camera.main.transform;
		fader.transform.localPosition = new Vector3(0f,0f,1f);
		fader.transform.parent = null;
		App.fader = fader.GetComponent<FadeQuad>();
		Object.DontDestroyOnLoad(fader);

		// The frame and fader are refreshed on every call, such as after a scene change;
		// everything from here on runs only on the first call.
		if (init == true) {
			return;
		}
		UnityEngine.Random.seed = System.DateTime.Now.Millisecond;
		gameCount = 0;
      Application.targetFrameRate = 60;

		admob = AdMobController.Instance;
		admob.Init(Constants.ADMOB_BANNER_ID);

      imobile = AdiMobileController.Instance;
      imobile.Init(Constants.IMOBILE_PUBLISHER_ID,Constants.IMOBILE_MEDIA_ID);

      // サウンドマネージャを作成
      GameObject go = GameObject.Find("SoundManager");
		if (go == null) {
			Object prefab = Resources.Load<GameObject>("Prefabs/SoundManager");
			go = (GameObject)Object.Instantiate(prefab,Vector3.zero,Quaternion.identity);
			go.name = "SoundManager";
		}
		soundManager = go.GetComponent<SoundManager>();
		Object.DontDestroyOnLoad(go);

      // LoadGame uses soundManager, so it must stay after the sound manager is set up.
      LoadGame();

		init = true;
    }

	public static void BannerDisp() {
		if (init == false || NO_AD) {
			return;
		}
		admob.CreateBannerAd(CommonDefinitions.ScreenPosition.Top);
		Vector3 pos = frame.transform.localPosition;
		bannerHeight = admob.GetBannerHeight();
		bannerRate = (float)bannerHeight/(float)Screen.height;
		// Moves the frame down in proportion to the banner's share of the screen height. For
		// example, a 100 px banner on a 1280 px screen gives bannerRate 0.078125 and y = -100. The
		// value is set, not added, so repeated calls do not stack.
		pos.y = -Constants.SCREEN_HEIGHT*bannerRate;
		frame.transform.localPosition = pos;
	}

	public static void ReadyAd() {
		if (init == false || NO_AD) {
			return;
		}
		admob.ReadyInterstitialAd(Constants.ADMOB_INTERSTITIAL_ID);
	}

	public static void DispAd() {
		if (init == false || NO_AD) {
			return;
		}
		// If the interstitial has not finished loading, nothing is shown and it stays pending for
		// a later call.
		if (admob.IsReadyInterstitialAd()) {
			admob.DispInterstitialAd();
		}
	}

   public static void AdWallDisp() {
      if (init == false || NO_AD) {
         return;
      }
      imobile.DispWall();
   }

   public static void AdIconDisp() {
      if (init == false || NO_AD) {
         return;
      }
      imobile.DispIcon(Constants.IMOBILE_ICON_SPOT_ID);
   }

   public static void AdIconHide() {
      if (init == false || NO_AD) {
         return;
      }
      imobile.HideIcon();
   }

    public static float deltaTime {
        get {
            // Code that uses this instead of Time.deltaTime stands still while pause is set.
            return (pause == false)? Time.deltaTime:0f;
        }
    }

    // データのロード
    public static void LoadGame() {
        if (PlayerPrefs.HasKey(SAVE_KEY_NAME) == true) {
            // データの復元
            string base64 = PlayerPrefs.GetString(SAVE_KEY_NAME);
            byte[] data = System.Convert.FromBase64String(base64);

            // データのCRCチェック
            if (CheckCRCbytes(data)) {
                using (System.IO.Stream stream = new System.IO.MemoryStream(data)) {
                    playerRecord = PlayerRecord.Deserialize(stream);
                }
            }
        }

        // ロードしたデータがない場合は新規に作成
        if (playerRecord == null) {
            playerRecord = new PlayerRecord();
        }
        else {
            playerRecord.Maintain();
        }
        soundManager.MuteBGM((playerRecord.bgm == 0));
        soundManager.MuteSE((playerRecord.se == 0));
    }

    // データのセーブ
    public static void SaveGame() {
        byte[] data = null;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream()) {
            if (playerRecord != null) {
                playerRecord.Serialize(stream);
                int i;
                // Pads so the total length, including the four checksum bytes, is a multiple of 3,
                // which makes the Base64 text end without padding. A position of 10 gives i = 11
                // and length 15; a position of 12 gives i = 14 and length 18. The added bytes stay
                // zero until the checksum is written.
                for (i = (int)stream.Position; ((i % 3) != 2); i++) ;
                stream.SetLength(i + 4);
                data = stream.ToArray();
            }
        }

        // データのプロテクト
        if (data != null) {
            AppendCRCbytes(data);
            string base64 = System.Convert.ToBase64String(data);
            PlayerPrefs.SetString(SAVE_KEY_NAME, base64);
        }
    }

    // CRC計算
    private static uint[] crcTable = null;
    /// <summary>
    /// Table-driven CRC-32 with the reflected polynomial; the table is built on first use, and the
    /// running value is returned without a final XOR.
    /// </summary>
    private static uint GetCRC32(byte[] data, int src, int length) {
        if (crcTable == null) {
            crcTable = new uint[256];
            for (uint i = 0; i < 256; i++) {
                uint c = i;
                for (uint bit = 0; bit < 8; ++bit) {
                    if ((c & 1) == 1) {
                        c = 0xEDB88320 ^ (c >> 1);
                    }
                    else {
                        c >>= 1;
                    }
                }
                crcTable[i] = c;
            }
        }

        uint crc = 0xFFFFFFFF;
        while (--length >= 0) {
            // テーブルを引き当て、XOR
            crc = crcTable[(crc ^ data[src++]) & 0xFF] ^ (crc >> 8);
        }
        return crc;        
    }

    // CRC値を末尾に付加
    private static void AppendCRCbytes(byte[] data) {
        int dst = data.Length - 4;
        uint sum = GetCRC32(data, 0, dst);

        unchecked {
            // Rotates the checksum right by one bit, so 0x00000003 becomes 0x80000001. Its bytes
            // are then stored in the order bits 8–15, 24–31, 16–23, 0–7, so 0x11223344 is written
            // as 33 11 22 44. CheckCRCbytes must repeat both steps exactly.
            sum = ((((sum & 1) != 0) ? 0x80000000u : 0) + (sum >> 1));
        }
        data[dst++] = (byte)((sum & 0x0000FF00u) >> 8);
        data[dst++] = (byte)((sum & 0xFF000000u) >> 24);
        data[dst++] = (byte)((sum & 0x00FF0000u) >> 16);
        data[dst++] = (byte)((sum & 0x000000FFu) >> 0);
    }

    // 末尾付加したCRC値が計算結果と一致しているか
    private static bool CheckCRCbytes(byte[] data) {

        // Repeats the rotation and byte order of AppendCRCbytes over everything but the last four
        // bytes, and fails on the first byte that differs.
        int i = data.Length - 4;
        uint sum = GetCRC32(data, 0, i);
        unchecked {
            sum = ((((sum & 1) != 0) ? 0x80000000u : 0) + (sum >> 1));
        }
        if (data[i++] != (byte)((sum & 0x0000FF00u) >> 8))
            return (false);
        if (data[i++] != (byte)((sum & 0xFF000000u) >> 24))
            return (false);
        if (data[i++] != (byte)((sum & 0x00FF0000u) >> 16))
            return (false);
        if (data[i++] != (byte)((sum & 0x000000FFu) >> 0))
            return (false);
        return (true);
    }
}
