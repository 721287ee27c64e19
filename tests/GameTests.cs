// The game scene played through the program: start, flying, hits, items, bomb, shop, miss and result, stage clear.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameTests : TestBase {
	/// <summary>
	/// The player ship as G.GetPlayer returns it, looked up again on each read so it follows the
	/// scene of the latest Play.
	/// </summary>
	static Ship ShipOf {
		get { return G.GetPlayer(); }
	}

	/// <summary>
	/// A list of the T components found under G at the moment of the call; frames run later do not
	/// change it.
	/// </summary>
	static List<T> Live<T>() where T : Component {
		return G.GetComponentsInChildren<T>().ToList();
	}

	/// <summary>
	/// With no save, the game scene opens on the intro, plays the intro jingle and only then starts
	/// the looping stage music.
	/// </summary>
	[Fact]
	public void FirstGameShowsTheIntroThenJingleThenStageMusic() {
		string output = Play("frames 10\ndump\ntap 360 120\nframes 400\n", "game");
		string[] parts = Dumps(output);
		Assert.Contains("intro(Clone)", parts[1]);
		// IndexOf gives -1 when a line is absent, so this check needs the jingle present and the
		// loop line after it.
		int jingle = parts[1].IndexOf("sound JINGLE_INTRO");
		Assert.True(jingle >= 0 && parts[1].IndexOf("sound BGM_GAME loop") > jingle);
		Assert.Equal(5, G.gameScore.bombNum);
		Assert.Equal(4, G.gameScore.popupCardArray.Length);
		// Each popup card number indexes G.cardArray, and none of those cards may be an ANNEX
		// card.
		Assert.All(G.gameScore.popupCardArray, no => Assert.NotEqual(Card.MUNICIPAL.ANNEX, G.cardArray[no].municipal));

		// The second Play names no scene, so the program starts from its own entry; landing in the
		// game with score 1234 shows the saved game was resumed.
		Save(1);
		Assert.Contains("scene game", Play("frames 5\n"));
		Assert.Equal(1234, G.gameScore.score);
	}

	[Fact]
	public void FingerAndKeysFlyTheShip() {
		Save(0);
		// After the 460 touch the ship sits at world x 100; the 1000 touch leaves it at 320, not
		// 640, so the ship's x stops there.
		string[] parts = Dumps(Play(Hold + "frames 30\ndump\ntouch 460 400\ndump\ntouch 1000 400\ndump\nrelease\ndump\nhold left\nframes 20\nkey space\nup left\n", "game"));
		Assert.Contains("sound SE_SHOOT", parts[0]);
		Assert.Matches(@"shot\(Clone\) \(0, \d", parts[1]);
		Assert.Contains("    ship (100, -", parts[2]);
		Assert.Contains("    ship (320, -", parts[3]);
		Assert.Contains("sound SE_SHOOT", parts[4]);
		Assert.True(ShipOf.transform.position.x < 300f);
		Assert.True(App.pause);

		Save(0);
		// Mouse drag from screen x 360 to 460 ends with the ship at x 100, checked to one decimal
		// place.
		Play("frames 70\nmouse 360 400\nkey up\nmouse 460 400\nmouseup\n", "game");
		Assert.Equal(100f, ShipOf.transform.position.x, 1);

		// With controll 1 in the save, the same 460 touch held for 90 frames carries the ship past
		// 110.
		Save(0, controll: 1);
		Play(Hold + "touch 460 400\nframes 90\nrelease\n", "game");
		Assert.True(ShipOf.transform.position.x > 110f);
	}

	[Fact]
	public void ShotsKillAndEnemiesOrTheirShotsKillTheShip() {
		Save(0);
		Play(Hold + "frames 80\nrelease\n", "game");
		// destroyEnemy counts kills by the enemy object's name.
		Assert.Equal(14500000 / 6 + 1, G.gameScore.score);
		Assert.Equal(1, G.gameScore.destroyEnemy["enemyFarmer(Clone)"]);
		Assert.Contains(Live<Item>(), i => i.sort == Constants.Item.SHOOTPOWER);

		Save(0);
		// Flying up into the enemies for 200 frames ends in a miss.
		Assert.Contains("sound SE_PLAYERMISS", Play("frames 70\nhold up\nframes 200\n", "game"));
		Assert.True(ShipOf.IsMiss());

		Save(1);
		// In stage 1, holding left for 400 frames ends in a miss with no kill, so destroyEnemy
		// stays empty.
		Play("frames 70\nhold left\nframes 400\n", "game");
		Assert.True(ShipOf.IsMiss());
		Assert.Empty(G.gameScore.destroyEnemy);
	}

	[Fact]
	public void ItemsPowerTheShipAndACardCheers() {
		Save(0);
		string output = Play(Hold + "frames 420\nrelease\n", "game");
		GameScore s = G.gameScore;
		Assert.Equal(1, s.shootPower);
		Assert.Equal(1, s.rapidFire);
		Assert.Equal(8, s.bombNum);
		Assert.Equal(1, s.optionLevel);
		Assert.Contains("sound SE_YELL", output);
		Assert.DoesNotContain(" error ", output);
		// Assert.Single returns the one card won; its number must also be marked in the player
		// record.
		int no = Assert.Single(s.cardList);
		Assert.True(App.playerRecord.cityCard[no]);
		Assert.NotEqual("", G.transform.Find("cheer/cardName").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Contains(Live<Ship>(), o => o is ShipW);
	}

	[Fact]
	public void BombsEraseEnemyShots() {
		Save(1);
		// The tap at 80 100 and the right click at 360 640 each set off a bomb, hence two SE_BOMB
		// lines; enemy shots are in the second dump and gone from the third, 40 frames after the
		// click.
		string output = Play("frames 70\ntap 80 100\nframes 130\nhold left\nframes 150\ndump\nrclick 360 640\nframes 40\ndump\n", "game");
		string[] parts = Dumps(output);
		Assert.Equal(2, Regex.Matches(output, "sound SE_BOMB").Count);
		Assert.Contains("enemyShot(Clone)", parts[1]);
		Assert.DoesNotContain("enemyShot(Clone)", parts[2]);
		Assert.Equal(3, G.gameScore.bombNum);
	}

	[Fact]
	public void ShopSellsBombsForPoints() {
		Save(1, 10000, 0);
		string[] parts = Dumps(Play("frames 10\ntap 640 1060\ndump\ntap 360 490\ndump\ntap 360 340\nframes 5\n", "game"));
		// The buy button reads normal before the purchase and disable after it; 8160 points leave
		// the record's total.
		Assert.Contains("buyBomb (0, -150) button normal", parts[1]);
		Assert.Contains("sound SE_BUY", parts[1]);
		Assert.Contains("buyBomb (0, -150) button disable", parts[2]);
		Assert.Equal(1, G.gameScore.bombNum);
		Assert.Equal(10000 - 8160, App.playerRecord.totalScore);
		Assert.False(G.playerSelect.activeSelf);
	}

	[Fact]
	public void MissShowsTheResultToContinueOrQuit() {
		Save(0);
		// Twenty-one seconds of firing, then a miss flying up: the result panel lists the beaten
		// enemies by object name and the one card won.
		Play(Hold + "frames 420\nrelease\nhold up\nframes 300\nup up\nframes 200\n", "game");
		Transform result = G.transform.Find("result");
		Assert.True(result.gameObject.activeSelf);
		List<string> beaten = Enumerable.Range(0, result.Find("enemies").childCount).Select(i => result.Find("enemies").GetChild(i).name).ToList();
		Assert.Contains("enemyFarmer(Clone)", beaten);
		Assert.Contains("enemyFarmer2(Clone)", beaten);
		Assert.Equal(1, result.Find("cards").childCount);

		Save(0);
		// The tap at 200 220 continues: the result closes, kills reset and the ship leaves its
		// miss state.
		string output = Play("frames 70\nhold up\nframes 200\nup up\nframes 200\ntap 200 220\nframes 5\n", "game");
		Assert.False(G.transform.Find("result").gameObject.activeSelf);
		Assert.Empty(G.gameScore.destroyEnemy);
		Assert.False(ShipOf.IsMiss());

		Save(0, 5);
		// The tap at 520 220 quits: an interstitial shows, the title loads, and totalScore gains
		// the game score divided by 100000 with integer division, added to the 5 passed to Save.
		output = Play("frames 70\nhold up\nframes 200\nup up\nframes 200\ntap 520 220\nframes 60\n", "game");
		Assert.Contains("ad interstitial show", output);
		Assert.Contains("scene title", output);
		Assert.Equal(5 + (14500000 / 6 + 1) / 100000, App.playerRecord.totalScore);
	}

	[Fact]
	public void ClearedStageSavesAndTheNextOneStarts() {
		Save(0);
		// Stage index 1 is the one shown as STAGE 02.
		string[] parts = Dumps(Play(Hold + "frames 280\ndump\nframes 150\ndump\nrelease\n", "game"));
		Assert.Contains("sound JINGLE_CLEAR", parts[0]);
		Assert.Contains("CLEAR(Clone)", parts[1]);
		Assert.Contains("text \"STAGE 02\"", parts[2]);
		Assert.Equal(1, App.playerRecord.stage);

		// The restart resumes stage 1 with the score carried over.
		ResetStatics();
		Assert.Contains("scene game", Play("frames 5\n"));
		Assert.Equal(1, App.playerRecord.stage);
		Assert.Equal(6 * (14500000 / 6 + 1), G.gameScore.score);
	}
}
