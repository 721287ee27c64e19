// The full cast played through the program: every stage's enemies, the bosses, the ground, the extend enemies, the ending.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test calls Save with a 0-based stage index (the failure messages add 1), runs a script
/// through Play on the game scene, then checks the text Play returns and the objects still live
/// afterwards.
/// </summary>
public class CastTests : TestBase {
	// The kinds each stage flies, by the names they are counted under.
	static readonly string[][] kinds = {
		new[] { "enemyFarmer", "enemyFarmer2" },
		new[] { "enemyWorker" },
		new[] { "enemyFarmer", "enemyWorker", "enemyFisher" },
		new[] { "enemySportsman", "enemyVenture", "enemyBusinessman" },
		new[] { "enemyMiner", "enemyCasinoman", "enemyConstructor" },
		new[] { "enemyPolitician", "enemyBanker", "enemyFarmer2" },
		new[] { "enemyBoss01" },
		new[] { "enemyBoss03", "enemyS4" },
		new[] { "enemyS", "enemyS2", "enemyFarmer" },
		new[] { "enemyS3", "enemyS4", "enemyWorker" },
		new[] { "enemyS5", "enemyBacula", "enemySportsman" },
		new[] { "enemyBacula", "enemyBanker", "enemyS2" },
		new[] { "enemyFisher", "enemyVenture", "enemyS3" },
		new[] { "enemyPolitician", "enemyCasinoman", "enemyS5" },
		new[] { "enemyMiner", "enemyConstructor", "enemyS4", "enemyBacula" },
		new[] { "enemyBoss02", "enemyPart" },
		new[] { "enemyBoss03" },
	};

	// Whether the kind was on show in the output's dumps or was beaten.
	static bool Seen(string output, string kind) {
		// A dump line is a newline, its indent, the name, an optional (Clone) and then a space and
		// an opening bracket, so a line such as "  enemyWorker(Clone) (0, 300)" matches; a kind
		// that never reached a dump still counts if destroyEnemy holds its clone name.
		return Regex.IsMatch(output, "\n *" + kind + @"(\(Clone\))? \(") || G.gameScore.destroyEnemy.ContainsKey(kind + "(Clone)");
	}

	[Fact]
	public void EachStageLaunchesItsWavesAndTheLaunchersFire() {
		for (int stage = 0; stage < kinds.Length; stage++) {
			Save(stage);
			// Stage index 10 runs 165 frames with no dump; every other stage dumps after 120, 180
			// and 240 frames, so its kinds are looked for at three points.
			string output = Play(Hold + (stage == 10 ? "frames 165\n" : "frames 120\ndump\nframes 60\ndump\nframes 60\ndump\n"), "game");
			// At frame 165 one EnemyS5 must still be partly open and invincible while another is
			// fully open and can be hit; the kinds are then checked in the output of a further
			// 240-frame Play.
			if (stage == 10) {
				// EnemyS5 opens from nothing, out of reach, and moves on only when fully open.
				EnemyS5[] fives = G.GetComponentsInChildren<EnemyS5>();
				Assert.Contains(fives, e => e.transform.localScale.x > 0f && e.transform.localScale.x < 0.5f && e.invincible);
				Assert.Contains(fives, e => e.transform.localScale.x == 1f && !e.invincible);
				output = Play(Hold + "frames 240\ndump\n", "game");
			}
			foreach (string kind in kinds[stage]) {
				Assert.True(Seen(output, kind), "stage " + (stage + 1) + " flies " + kind);
			}
			if (stage == 9) {
				// The turrets have fanned their shots down toward the ship.
				Shoot[] fan = G.GetComponentsInChildren<Shoot>().Where(s => s.name == "pellet(Clone)").ToArray();
				// Every pellet must move down. Assert.All alone would pass with no pellets, but
				// the next check needs at least three, and truncating the x speeds to int counts
				// at least three distinct sideways speeds as a spread.
				Assert.All(fan, s => Assert.True(s.speed.y < 0f));
				Assert.True(fan.Select(s => (int)s.speed.x).Distinct().Count() >= 3);
			}
		}
	}

	[Fact]
	public void ABossStageChangesTheMusicAndItsBossIsHitOnlyOnceDown() {
		// Stage index 6 flies only enemyBoss01.
		Save(6, power: 30);
		string output = Play(Hold + "frames 60\ndump\nframes 400\n", "game");
		Assert.Contains("sound BGM_GAME_TIME loop", output);
		// In the script's only dump, taken 60 frames in, the boss sits at x 0 above y 200 with
		// score 0 and life 36, so it has not been hurt while coming down.
		Match boss = Regex.Match(Dumps(output)[1], @"enemyBoss01\(Clone\) \(0, ([\d.]+)\) score 0 life 36\n");
		Assert.True(boss.Success && float.Parse(boss.Groups[1].Value) > 200f);
		// After 400 more frames it has been beaten exactly once, the player is invincible, and the
		// saved stage has moved from index 6 to 7.
		Assert.Equal(1, G.gameScore.destroyEnemy["enemyBoss01(Clone)"]);
		Assert.True(G.GetPlayer().invincible);
		Assert.Equal(7, App.playerRecord.stage);
		Assert.Contains("sound BGM_GAME_BOSS loop", output);
	}

	[Fact]
	public void TheGroundScrollsAndTheScopeShootsItsTargets() {
		Save(0);
		string output = Play(Hold + "frames 200\ndump\nframes 100\ndump\nframes 100\ndump\n", "game");
		GroundGenerator ground = Object.FindObjectOfType<GroundGenerator>();
		// After 400 frames in all, the ground's scroll count has reached 2, and some target line
		// in the dumps is followed by its anim child playing hit or reborn.
		Assert.True(ground.scroll >= 2);
		Assert.Contains("sound SE_BLASTER", output);
		Assert.Matches(@"\n +target \(.*\n +anim \(0, 0\) anim (hit|reborn)\n", output);
	}

	[Fact]
	public void ExtendEnemiesComeAtTheirCounts() {
		Save(3, power: 30);
		string[] dumps = Dumps(Play(Hold + "frames 150\ndump\nframes 100\ndump\n", "game"));
		// The dump at frame 150 shows no extend enemy yet. By frame 250 at least 12 enemies have
		// popped, and the second dump shows both extend kinds.
		Assert.DoesNotContain("extend", dumps[1]);
		Assert.True(G.enemyPopCount >= 12);
		Assert.True(Seen(dumps[2], "extendEnemy"));
		Assert.True(Seen(dumps[2], "extend2Enemy"));
	}

	[Fact]
	public void ClearingTheLastStageShowsTheEndingAndATapGoesOn() {
		Save(16, power: 30);
		// Index 16 is the last of the 17 stages. The ending is up by frame 300; the touch is then
		// released, a tap at 360, 640 goes on, and a second dump follows 120 frames later.
		string[] dumps = Dumps(Play(Hold + "frames 300\ndump\nframes 300\nrelease\ntap 360 640\nframes 120\ndump\n", "game"));
		Assert.Contains("ending(Clone)", dumps[1]);
		Assert.Equal(17, App.playerRecord.stage);
		// The game music line must come after the ending in the first dump. IndexOf gives -1 for a
		// missing line, which fails here because the ending was already found.
		Assert.True(dumps[1].IndexOf("sound BGM_GAME loop") > dumps[1].IndexOf("ending(Clone)"));
		Assert.DoesNotContain("ending(Clone)", dumps[2]);
		// In place of the ending, the second dump shows stage1 at (0, 700) at a four-space indent.
		Assert.Contains("    stage1 (0, 700)", dumps[2]);
	}
}
