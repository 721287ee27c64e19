/// <summary>
/// Holds game-wide values: item kinds, ad and sharing identifiers, screen size, stat caps, stage,
/// tutorial and difficulty counts, and the clip indices passed to SoundManager.
/// </summary>
public class Constants
{
	/// <summary>
	/// Members take the implicit values 0 to 8 in declared order.
	/// </summary>
	public enum Item
	{
		SHOOTPOWER,
		RAPIDFIRE,
		BOMB,
		CARD,

		MULTIPLE,
		SPEEDUP,
		BARRIER,
		MEGACRASH,

		VARIABLE,
	}

	public const int INTERSTITIAL_INTERVAL_COUNT = 3;

	public static string IMOBILE_PUBLISHER_ID = "YOUR_IMOBILE_PUBLISHER_ID";
	public static string TWITTER_SHARE_MESSAGE = "ゼビウス対ご当地怪獣ドキラ～世界の食いしん坊越後魚沼大集合！";
	public static string FB_SHARE_MESSAGE = "";
	public static string ADMOB_BANNER_ID = "YOUR_ADMOB_BANNER_ID";
	public static string ADMOB_INTERSTITIAL_ID = "YOUR_ADMOB_INTERSTITIAL_ID";
	public static string IMOBILE_MEDIA_ID = "YOUR_IMOBILE_MEDIA_ID";
	public static string IMOBILE_ICON_SPOT_ID = "YOUR_IMOBILE_ICON_SPOT_ID";
	public static string APP_ID_STRING = "YOUR_APP_ID";
	/// <summary>
	/// Static initializers run in source order, so APP_ID_STRING is set before these two URLs are
	/// built. Reassigning it later does not change them.
	/// </summary>
	public static string APPR_URL = "https://play.google.com/store/apps/details?id=" + APP_ID_STRING;
	public static string REVIEW_URL = "https://play.google.com/store/apps/details?id=" + APP_ID_STRING;

	public const int SCREEN_WIDTH = 720;
	public const int SCREEN_HEIGHT= 1280;
	public const int SHOOTPOWER_MAX = 999;
	public const int RAPIDFIRE_MAX = 999;
	public const int BARRIER_MAX = 999;
	public const int BOMB_MAX = 999;
	public const int OPTION_MAX = 6;
	public const int CITYCARD_NUM=32;

	public const int STAGE_NUM = 15;
	public const int SEAL_STAGE = 9;

	/// <summary>
	/// Index 1 is the review prompt and the comment entries start at 2. Twenty comments from index
	/// 2 bring the total to 22, which is TUTORIAL_NUM.
	/// </summary>
	public const int TUTORIAL_REVIEW_ASK=1;
	public const int TUTORIAL_COMMENT_START=2;
	public const int TUTORIAL_COMMENT_NUM=20;
	public const int TUTORIAL_NUM=22;

	public const int MODE_NORMAL = 0;
	public const int MODE_HARD = 1;
	public const int MODE_NIGHTMARE = 2;
	/// <summary>
	/// Counts the three modes above, numbered 0 to 2.
	/// </summary>
	public const int MODE_NUM = 3;

	/// <summary>
	/// These are indices into SoundManager.audioClipList. PlayBGM and PlaySE ignore any index
	/// outside the list, so BGM_SONG (24) needs a list of at least 25 clips.
	/// </summary>
	public const int BGM_MENU = 0;
	public const int BGM_GAME = 1;
	public const int BGM_GAME_TIME = 2;
	public const int BGM_GAME_BOSS = 3;
	public const int JINGLE_CLEAR = 4;

	public const int SE_PLAYERSELECT1 = 5;
	public const int SE_PLAYERSELECT2 = 6;
	public const int SE_PLAYERSELECT3 = 7;
	public const int SE_START = 8;
	public const int SE_SELECT = 9;
	public const int SE_CANCEL = 10;

	public const int SE_SHOOT = 11;
	public const int SE_DESTROY_S = 12;
	public const int SE_BOMB = 13;
	public const int SE_ITEM = 14;
	public const int SE_BUY = 15;

	public const int SE_PLAYERMISS1 = 16;
	public const int SE_PLAYERMISS2 = 17;
	public const int SE_PLAYERMISS3 = 18;

	public const int SE_DAMAGE = 19;
	public const int SE_YELL = 20;
	public const int JINGLE_INTRO = 21;

	public const int SE_BLASTER = 22;
	public const int SE_BACULA = 23;
	public const int BGM_SONG = 24;
}
