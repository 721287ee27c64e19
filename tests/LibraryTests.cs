// Library components, each through its public calls.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LibraryTests : TestBase {
	// SimpleQuadColor on the host's fader quad: Start, SetColor, SetAlpha and SetRGBA write every vertex colour of its own mesh copy.
	[Fact]
	public void SimpleQuadColorTintsItsOwnCopyOfTheQuad() {
		Scenes.Register();
		GameObject prefab = Resources.Load<GameObject>("Prefabs/Fader");
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		SimpleQuadColor quad = go.AddComponent<SimpleQuadColor>();
		B.Set(quad, "color", new Color(0f, 0f, 1f, 1f));
		Frames(1);
		Mesh mesh = go.GetComponent<MeshFilter>().mesh;
		Assert.NotNull(go.GetComponent<MeshRenderer>().material.mainTexture);
		Assert.All(mesh.colors, c => Assert.Equal(new Color(0f, 0f, 1f, 1f), c));

		quad.SetColor(new Color(1f, 0f, 0f, 1f));
		quad.SetAlpha(0.5f);
		Assert.Equal(4, mesh.colors.Length);
		Assert.All(mesh.colors, c => Assert.Equal(new Color(1f, 0f, 0f, 0.5f), c));
		// A vertex past the colour array takes the one before it.
		mesh.colors = new[] { new Color(0f, 1f, 0f, 1f) };
		quad.SetAlpha(0.25f);
		Assert.All(mesh.colors, c => Assert.Equal(new Color(0f, 1f, 0f, 0.25f), c));
		quad.SetRGBA(0.2f, 0.4f, 0.6f, 0.8f);
		Assert.All(mesh.colors, c => Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 0.8f), c));
		Assert.All(prefab.GetComponent<MeshFilter>().sharedMesh.colors, c => Assert.Equal(Color.black, c));
	}

	// Advice hides itself at Awake; DispOn shows a hint, freezes the buttons and marks it seen; DispOff waits a second, then hides all.
	[Fact]
	public void AdviceShowsHintsFreezesButtonsAndHidesAfterASecond() {
		App.playerRecord = new PlayerRecord();
		GameObject go = B.Obj("advice");
		Advice advice = go.AddComponent<Advice>();
		GameObject[] hints = { B.Label("move", go, 0f, 0f, "move").gameObject, B.Label("bomb", go, 0f, 0f, "bomb").gameObject };
		Array.ForEach(hints, h => h.SetActive(false));
		B.Set(advice, "commentArray", hints);
		Assert.False(go.activeSelf);

		advice.DispOn(1);
		Assert.True(go.activeSelf && hints[1].activeSelf && !hints[0].activeSelf);
		Assert.True(SMAnimationButton.freeze);
		Assert.True(App.playerRecord.tutorial[1] && !App.playerRecord.tutorial[0]);
		advice.DispOn(5);
		Assert.False(App.playerRecord.tutorial[5]);
		Frames(50);
		advice.DispOff();
		Assert.True(go.activeSelf && hints[1].activeSelf && SMAnimationButton.freeze);
		Frames(15);
		advice.DispOff();
		Assert.False(go.activeSelf || hints[1].activeSelf || SMAnimationButton.freeze);
	}

	// The game scene's panel: its tutorial hints start hidden, TutorialObjectDisp shows only the one asked for, out of range does nothing, Off hides them.
	[Fact]
	public void ControllPanelShowsOneTutorialHintAtATime() {
		Save(0);
		Play("frames 5\n", "game");
		ControllPanel panel = G.GetComponentInChildren<ControllPanel>();
		GameObject move = panel.transform.Find("tutorialMove").gameObject, bomb = panel.transform.Find("tutorialBomb").gameObject;
		Assert.False(move.activeSelf || bomb.activeSelf);

		panel.TutorialObjectDisp(1);
		Assert.True(bomb.activeSelf);
		Assert.False(move.activeSelf);
		panel.TutorialObjectDisp(2);
		panel.TutorialObjectDisp(-1);
		Assert.False(move.activeSelf);
		panel.TutorialObjectDisp(0);
		Assert.True(move.activeSelf && bomb.activeSelf);
		panel.TutorialObjectDispOff();
		Assert.False(move.activeSelf || bomb.activeSelf);
	}

	// DebugWindow (auto-fitting, displayed): Log echoes to the console and keeps the last lineNum lines; Clear and DispOn(false) hide the window.
	[Fact]
	public void DebugWindowKeepsTheLastLinesAndClearHidesIt() {
		GameObject go = B.Obj("DebugWindow");
		GameObject bg = B.Obj("bg", go);
		TextMesh text = B.Label("text", go, 0f, 0f, "");
		text.gameObject.AddComponent<MeshRenderer>();
		DebugWindow window = go.AddComponent<DebugWindow>();
		B.Set(window, "autoSnap", true);
		B.Set(window, "bg", bg);
		window.textMesh = text;
		window.lineNum = 3;
		window.DispOn();
		Assert.False(bg.activeSelf || text.gameObject.activeSelf);

		foreach (string line in new[] { "one", "two", "three", "four" }) {
			window.Log(line);
		}
		Assert.Equal("two\nthree\nfour\n", text.text);
		Assert.Contains("debug four", Engine.log);
		Assert.True(bg.activeSelf && text.gameObject.activeSelf);
		Assert.Equal(new Vector3(5f, 4f, 0f), bg.transform.localScale);
		window.Clear();
		Assert.False(bg.activeSelf || text.gameObject.activeSelf);
		window.Log("five");
		window.DispOn(false);
		Assert.False(bg.activeSelf || text.gameObject.activeSelf);

		// Without autoSnap, Clear still empties the text.
		B.Set(window, "autoSnap", false);
		window.DispOn();
		window.Clear();
		Assert.Equal("", text.text);
	}

	// PlayerRecord: level tables at both ends, option prices by level up to the cap, the login bonus by day, and Maintain growing old arrays.
	[Fact]
	public void PlayerRecordLevelsPricesLoginBonusAndMaintain() {
		Assert.Equal(1f, PlayerRecord.GetShootPower(-1));
		Assert.Equal(1.25f, PlayerRecord.GetShootPower(0));
		Assert.Equal(5f, PlayerRecord.GetShootPower(999));
		Assert.Equal(30, PlayerRecord.GetShootPowerNextLevel(29));
		Assert.Equal(0, PlayerRecord.GetShootPowerNextLevel(30));
		Assert.Equal(5f, PlayerRecord.GetShootNumberPerSecond(-1));
		Assert.Equal(15f, PlayerRecord.GetShootNumberPerSecond(30));
		Assert.Equal(7, PlayerRecord.GetRapidFireNextLevel(5));
		Assert.Equal(0, PlayerRecord.GetRapidFireNextLevel(999));
		Assert.Equal(new long[] { 1000, 5000, 25000, 390625000, 999999999, 999999999 }, new[] { 0, 1, 2, 8, 9, 40 }.Select(PlayerRecord.GetOptionPrice));

		DateTime today = DateTime.Now.Date;
		PlayerRecord r = new PlayerRecord { totalPlayCount = 25, totalScore = 7, bonusDailyCount = 3, lastPlayDate = today.AddDays(-1).Ticks };
		Assert.Equal(4 * 30000, r.LoginBonus());
		Assert.Equal(4, r.bonusDailyCount);
		Assert.Equal(today.Ticks, r.lastBonusDate);
		Assert.Equal(0, r.LoginBonus());
		r.lastBonusDate = today.AddDays(-3).Ticks;
		Assert.Equal(30000, r.LoginBonus());
		Assert.Equal(7 + 5 * 30000, r.totalScore);

		r.cityCard = new bool[] { false, true };
		r.tutorial = null;
		r.Maintain();
		Assert.Equal(32, r.cityCard.Length);
		Assert.True(r.cityCard[1] && !r.cityCard[0]);
		Assert.Equal(22, r.tutorial.Length);
	}

	// The last stage's beam: still until its cue calls Go, then flying right at velocity * (1 + rate * difficulty), capped by the ceiling,
	// or with a negative rate floored by it.
	[Fact]
	public void BossBeamGoesAtItsRateCappedAndFloored() {
		Save(16);
		string[] dumps = Dumps(Play(Hold + "frames 250\ndump\nframes 60\ndump\nframes 6\ndump\n", "game"));
		Func<int, float> x = i => float.Parse(Regex.Match(dumps[i], @"beam\(Clone\) \((-?[\d.]+), ").Groups[1].Value, CultureInfo.InvariantCulture);
		Assert.Equal(-360f, x(1));
		Assert.Equal(62.5f, x(3) - x(2), 1);
		EnemyShootBoss01 beam = G.GetComponentInChildren<EnemyShootBoss01>();
		Assert.Equal(new Vector3(625f, 0f, 0f), beam.speed);

		G.gameScore.difficulty = 20;
		beam.Go();
		Assert.Equal(750f, beam.speed.x);
		B.Set(beam, "difficultyRate", -0.1f);
		B.Set(beam, "velocityCeiling", 300f);
		G.gameScore.difficulty = 2;
		beam.Go();
		Assert.Equal(400f, beam.speed.x, 3);
		G.gameScore.difficulty = 8;
		beam.Go();
		Assert.Equal(300f, beam.speed.x);
	}
}
