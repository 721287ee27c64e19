// Save and load, the fader and the sound manager, through the scripts on the stand-in.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CoreTests : TestBase {
	[Fact]
	public void SavedRecordSurvivesARestart() {
		App.soundManager = NewSoundManager();
		App.playerRecord = new PlayerRecord();
		// bgm is set to 0 because a fresh record holds 1, so a loaded 0 can only have come from
		// the save.
		App.playerRecord.bgm = 0;
		App.playerRecord.cityCard[3] = true;
		App.playerRecord.totalScore = 12345;
		App.playerRecord.stage = 2;
		App.playerRecord.gameScore = new GameScore();
		App.playerRecord.gameScore.score = 500;
		App.playerRecord.gameScore.bombNum = 3;
		App.SaveGame();

		// After the reset, persistentDataPath is pointed at dataPath again and a new sound manager
		// is made. The record is nulled so that only LoadGame can fill it.
		Engine.Reset();
		Application.persistentDataPath = dataPath;
		App.soundManager = NewSoundManager();
		App.playerRecord = null;
		App.LoadGame();

		PlayerRecord r = App.playerRecord;
		Assert.Equal(0, r.bgm);
		// se was never set, so 1 is the value a new record starts with, carried through the save.
		Assert.Equal(1, r.se);
		Assert.True(r.cityCard[3]);
		Assert.False(r.cityCard[4]);
		Assert.Equal(12345, r.totalScore);
		Assert.Equal(2, r.stage);
		Assert.Equal(500, r.gameScore.score);
		Assert.Equal(3, r.gameScore.bombNum);
	}

	[Fact]
	public void DamagedSaveLoadsAFreshRecordAndAppliesItsSettings() {
		App.soundManager = NewSoundManager();
		App.playerRecord = new PlayerRecord();
		App.playerRecord.totalScore = 999;
		App.SaveGame();
		char[] text = PlayerPrefs.GetString(App.SAVE_KEY_NAME).ToCharArray();
		// The third character becomes A, or B if it already was A, so the saved text always
		// differs from what was written.
		text[2] = text[2] == 'A' ? 'B' : 'A';
		PlayerPrefs.SetString(App.SAVE_KEY_NAME, new string(text));

		// Music is muted before loading. The fresh record has bgm 1, and the menu music then
		// playing shows that the load applied that setting and unmuted it.
		App.soundManager.MuteBGM(true);
		App.playerRecord = null;
		App.LoadGame();

		Assert.Equal(0, App.playerRecord.totalScore);
		Assert.Equal(1, App.playerRecord.bgm);
		App.soundManager.PlayBGM(Constants.BGM_MENU);
		Frames(1);
		Assert.Contains("sound BGM_MENU loop", Engine.log);
	}

	[Fact]
	public void FaderFadesOutThenInAndHides() {
		GameObject go = new GameObject("Fader");
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[] { new Vector3(-1, -1, 0), new Vector3(1, -1, 0), new Vector3(-1, 1, 0), new Vector3(1, 1, 0) };
		go.AddComponent<MeshFilter>().sharedMesh = mesh;
		go.AddComponent<MeshRenderer>();
		FadeQuad fader = go.AddComponent<FadeQuad>();

		// Five frames into a 0.5 s fade-out it is not done; 35 frames in, it is done, and every
		// vertex colour of the quad's mesh has alpha 1.
		fader.ExecFadeOut(0.5f);
		Frames(5);
		Assert.False(fader.IsFadeOut());
		Frames(30);
		Assert.True(fader.IsFadeOut());
		foreach (Color c in go.GetComponent<MeshFilter>().mesh.colors) {
			Assert.Equal(1f, c.a);
		}

		// The fade-in ends with the fader's object deactivated.
		fader.ExecFadeIn(0.5f);
		Frames(35);
		Assert.False(go.activeSelf);
	}

	[Fact]
	public void SoundPlaysEachEffectOncePerFrameAndHonoursMute() {
		SoundManager sm = NewSoundManager();
		// Three requests in one frame give one log line. Once muted, a further request adds none,
		// so the cumulative count stays at one.
		sm.PlaySE(Constants.SE_ITEM);
		sm.PlaySE(Constants.SE_ITEM);
		sm.PlaySE(Constants.SE_ITEM);
		Frames(1);
		Assert.Single(Engine.log.FindAll(l => l == "sound SE_ITEM"));

		sm.MuteSE(true);
		sm.PlaySE(Constants.SE_ITEM);
		Frames(1);
		Assert.Single(Engine.log.FindAll(l => l == "sound SE_ITEM"));
	}

	[Fact]
	public void BackgroundMusicLoopsMutesAndFadesOut() {
		SoundManager sm = NewSoundManager();
		AudioSource bgm = sm.GetComponent<AudioSource>();
		sm.PlayBGM(Constants.BGM_GAME);
		Frames(120);
		Assert.Contains("sound BGM_GAME loop", Engine.log);
		Assert.True(bgm.isPlaying);
		// Muting stops the playing music at once, and unmuting starts it again without a new
		// PlayBGM.
		sm.MuteBGM(true);
		Assert.False(bgm.isPlaying);
		sm.MuteBGM(false);
		Assert.True(bgm.isPlaying);

		// Ten frames into a 0.5 s fade the volume lies between 0 and 0.8; 40 frames in, the music
		// has stopped with the volume under 0.01.
		sm.FadeoutBGM(0.5f);
		Frames(10);
		Assert.True(bgm.volume < 0.8f && bgm.volume > 0f);
		Frames(30);
		Assert.False(bgm.isPlaying);
		Assert.True(bgm.volume < 0.01f);
	}

	// A window of 20 px top and 10 px bottom borders on a 100 px texture: rows 0-1 take the top rows (v 1 to 0.8), rows 2-3 the bottom ones (v 0.1 to 0).
	[Fact]
	public void WindowMapsEachBorderToItsOwnRowsOfTheTexture() {
		VariableWindow window = new GameObject("window").AddComponent<VariableWindow>();
		Material material = new Material((Shader)null);
		material.mainTexture = new Texture2D(100, 100);
		B.Set(window, "material", material);
		B.Set(window, "top", 20);
		B.Set(window, "bottom", 10);
		window.Initialize();
		// uv[0], uv[4], uv[8] and uv[12] are read as the first vertex of rows 0 to 3. 1 - 20/100
		// gives 0.8 and 10/100 gives 0.1.
		Vector2[] uv = window.GetComponent<MeshFilter>().sharedMesh.uv;
		Assert.Equal(new[] { 1f, 0.8f, 0.1f, 0f }, new[] { uv[0].y, uv[4].y, uv[8].y, uv[12].y });
	}
}
