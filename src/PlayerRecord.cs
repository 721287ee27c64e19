/*
 * Saved player data in a binary format. Serialize writes a version number, the settings, progress,
 * card and tutorial flags, dates and, when stage is above zero, the game score. Deserialize reads
 * in the same order and keeps the constructor defaults if the version differs. Static helpers turn
 * shot counters into levels through threshold tables and price upgrades, and LoginBonus awards
 * points for daily logins.
 */
using UnityEngine;
using System;
using System.IO;

[Serializable]
public class PlayerRecord
{
	public const int DATA_VERSION = 3;

	// Pref
	public bool		init;
	public int		se;
	public int		bgm;

	// プレイヤーレコード
	public int		controll;		// 入力モード
	public int      buttonPos;      // ボタン位置
	public int		totalPlayCount;	// プレイ回数
	public int		stage;			// 現在プレイ中のステージ
	public long		totalScore;		// ポイント
	public bool[]	cityCard = new bool[Constants.CITYCARD_NUM];		// 都市カードを取得しているか
	public bool[]	tutorial = new bool[Constants.TUTORIAL_NUM];		// チュートリアル実行済みフラグ
	public long		lastBonusDate;	// 最終ログインボーナス日時
	public long		lastPlayDate;	// 最終プレイ日時
	public int		bonusDailyCount;	// 連続日数

	// ゲームスコア
	public GameScore gameScore = null;

	/// <summary>
	/// se and bgm start at 1, and gameScore starts null with stage 0, so a new record never writes
	/// a game score.
	/// </summary>
	public PlayerRecord()
	{
		// 初期化対象
		init		= true;
		stage		= 0;
		// 初期化対象外
		se	= 1;
		bgm	= 1;
		controll    = 0;
		buttonPos   = 0;
		gameScore = null;
	}

	public static PlayerRecord Deserialize( Stream stream )
	{
		PlayerRecord pr = new PlayerRecord();
		BinaryReader reader = new BinaryReader( stream );
		if( reader != null )
		{
            int ver = reader.ReadInt32();   // ver:3
			if( ver == DATA_VERSION )
			{
				pr.se				= reader.ReadInt32();
				pr.bgm				= reader.ReadInt32();
				pr.controll         = reader.ReadInt32();
                pr.buttonPos        = reader.ReadInt32();
                pr.totalPlayCount   = reader.ReadInt32();
                pr.stage            = reader.ReadInt32();
                pr.totalScore       = reader.ReadInt64();
                // Array lengths come from the current constants, so they must match what was
                // written, or every later field shifts.
                for( int i=0 ; i<pr.cityCard.Length ; i++ )
                    pr.cityCard[i]  = reader.ReadBoolean();
                for( int i=0 ; i<pr.tutorial.Length ; i++ )
                    pr.tutorial[i]  = reader.ReadBoolean();
                pr.lastBonusDate    = reader.ReadInt64();
                pr.lastPlayDate     = reader.ReadInt64();
                pr.bonusDailyCount  = reader.ReadInt32();

                // ゲームデータ
				if( pr.stage > 0 )
					pr.gameScore = GameScore.Deserialize( stream );
			}
		}

		return pr;
	}

	public void Serialize( Stream stream )
	{
		BinaryWriter writer = new BinaryWriter(stream);
		if( writer != null )
		{
			// Forcing stage to 0 when there is no score keeps the stage > 0 test on read in step
			// with what was written.
			if( (gameScore == null) && (stage > 0) )
				stage = 0;

			writer.Write( DATA_VERSION );			// ver:3

			writer.Write( se );
			writer.Write( bgm );
			writer.Write( controll );
            writer.Write( buttonPos );

			writer.Write( totalPlayCount );
            writer.Write( stage );
			writer.Write( totalScore );
			foreach( bool b in cityCard )
				writer.Write( b );
            foreach( bool b in tutorial )
                writer.Write( b );
            writer.Write( lastBonusDate );
			writer.Write( lastPlayDate );
			writer.Write( bonusDailyCount );

			if( stage > 0 )
				gameScore.Serialize( stream );
		}
	}

	public static int GetShootPowerLevel( int param )
	{
		int i=0;
		// Counts the thresholds at or below param. Param 6 passes 0 to 5 and stops at 7, giving
		// level 6. Any non-negative param gives at least 1, 30 or more gives 16, and a negative
		// param gives 0.
		while( (i<shootPowerLevelTable.Length) && (param >= shootPowerLevelTable[i]) )
			++i;
		
		return i;
	}

	public static int GetShootPowerNextLevel( int param )
	{
		int i=0;
		while( (i<shootPowerLevelTable.Length) && (param >= shootPowerLevelTable[i]) )
			++i;
		
		// Returns the threshold of the next level, such as 7 for param 6, or 0 once param has
		// reached 30.
		if( i < shootPowerLevelTable.Length )
			return shootPowerLevelTable[i];

		return 0;
	}

	[NonSerialized]
	static readonly int[] shootPowerLevelTable = {
		0, 1, 2, 3, 4, 5, 7, 9, 11, 13, 15, 18, 21, 24, 27, 30
	};

	[NonSerialized]
	static readonly float[] shootPowerTable = {
		1.0f, 1.25f, 1.5f, 1.75f, 2.0f, 2.25f, 2.5f, 2.75f, 3.0f, 3.25f, 3.5f, 3.75f, 4.0f, 4.25f, 4.5f, 4.75f, 5.0f
	};

	public static float GetShootPower( int param )
	{
		// The power table has 17 entries, one more than the thresholds, so level 16 stays in
		// range. Example: param 6 gives 2.5.
		int level = GetShootPowerLevel( param );
		return shootPowerTable[ level ];
	}



	public static int GetRapidFireLevel( int param )
	{
		int i=0;
		while( (i<shootSpeedLevelTable.Length) && (param >= shootSpeedLevelTable[i]) )
			++i;
		
		return i;
	}

	public static int GetRapidFireNextLevel( int param )
	{
		int i=0;
		while( (i<shootSpeedLevelTable.Length) && (param >= shootSpeedLevelTable[i]) )
			++i;
		
		if( i < shootSpeedLevelTable.Length )
			return shootSpeedLevelTable[i];

		return 0;
	}

	[NonSerialized]
	static readonly int[] shootSpeedLevelTable = {
		0, 1, 2, 3, 4, 5, 7, 9, 11, 13, 15, 18, 21, 24, 27, 30
	};

	[NonSerialized]
	static readonly float[] shootSpeedTable = {
		// 連射数(/sec)
		 5.0f,  6.0f,  7.0f,  8.0f,  9.0f,  9.5f, 10.0f, 10.5f, 11.0f, 11.5f, 12.0f, 12.5f, 13.0f, 13.5f, 14.0f, 14.5f, 15.0f
	};

	public static float GetShootNumberPerSecond( int param )
	{
		// Example: param 10 passes the thresholds up to 9, giving level 8 and 11 shots per second.
		int level = GetRapidFireLevel( param );
		return shootSpeedTable[ level ];
	}




	[NonSerialized]
	private const long BARRIER_PRICE_DEFAULT	=     1000;
	[NonSerialized]
	private const long BOMB_PRICE_DEFAULT		=     8160;
	[NonSerialized]
	private const long OPTION_PRICE_DEFAULT		=     1000;
	[NonSerialized]
	private const long PRICE_MAX				= 999999999;
	
	public static long GetBombPrice( int level )
	{
		// The level argument is not used, so every bomb costs 8160.
		long price = BOMB_PRICE_DEFAULT;
		if( price > PRICE_MAX )
			price = PRICE_MAX;

		return price;
	}

	public static long GetOptionPrice( int level )
	{
		long price = OPTION_PRICE_DEFAULT;
		// Each level multiplies the price by 5, so level 2 costs 25000. Level 8 gives 390,625,000;
		// at level 9 or more the loop stops on reaching the cap and the price is clamped to
		// 999,999,999.
		while( (level > 0) && (price < PRICE_MAX) )
		{
			price *= 5;
            --level;
		}

        if( price > PRICE_MAX )
			price = PRICE_MAX;

		return price;
	}

	// 都市カードを取得
	public void CardGet( int no )
	{
		// Card numbers outside the range are ignored.
		if( (no >= 0) && (no < Constants.CITYCARD_NUM) )
			cityCard[no] = true;
	}

	// ログインボーナス
	public long LoginBonus()
	{
		DateTime lastLoginDate;
		// The last bonus date takes priority over the last play date; with neither recorded, no
		// bonus is given.
		if( lastBonusDate != 0 )
		{
			lastLoginDate = new DateTime( lastBonusDate ).Date;
		}
		else if( lastPlayDate != 0 )
		{
			lastLoginDate = new DateTime( lastPlayDate ).Date;
		}
		else
		{
			return 0;
		}

		DateTime todayDate = System.DateTime.Now.Date;
		// 1日単位
		if( todayDate > lastLoginDate )
		{
			// A gap of exactly one calendar day keeps the streak going, and a longer gap restarts
			// it at 1 after the increment. If the date is the same day or earlier, the method
			// returns 0.
			if( (todayDate - lastLoginDate).Days == 1 )
			{
				// 連続ボーナス記録
			}
			else
			{
				// 2日以上ログインしなかったら、最初から
				bonusDailyCount = 0;
			}

			++bonusDailyCount;		// 連続カウント

			lastBonusDate = todayDate.Ticks;

			// ポイント取得
			long getScore = ( totalPlayCount / 10 + 1 ) * 10000;
			int lbc = bonusDailyCount;
			if( lbc > 100 )
				lbc = 100;
			getScore *= lbc;

            totalScore += getScore;

			return getScore;
		}

		return 0;
	}

	// データの整合性をとるためのメソッド
	public void Maintain()
	{
		// 都市カード
		if( cityCard == null )
			cityCard = new bool[Constants.CITYCARD_NUM];

		// チュートリアル
		if( tutorial == null )
			tutorial = new bool[Constants.TUTORIAL_NUM];
		
		// 都市カード
		if( cityCard.Length < Constants.CITYCARD_NUM )
		{
			// Shorter arrays from older saves are grown to the current size, keeping their flags
			// and filling the rest with false; longer arrays are left as they are.
			bool[] card = new bool[Constants.CITYCARD_NUM];
			for( int i=0 ; i<cityCard.Length ; i++ )
				card[i] = cityCard[i];
			cityCard = card;
		}

		// チュートリアル
		if( tutorial.Length < Constants.TUTORIAL_NUM )
		{
			bool[] tutor = new bool[Constants.TUTORIAL_NUM];
			for( int i=0 ; i<tutorial.Length ; i++ )
				tutor[i] = tutorial[i];
			tutorial = tutor;
		}
	}
}
