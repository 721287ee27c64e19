// Shared set-up: one collection (the engine stand-in is one state), reset before each test.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection {
}

[Collection("engine")]
public abstract class TestBase : IDisposable {
	static Dictionary<FieldInfo, object> initial;
	protected string dataPath;

	protected TestBase() {
		ResetStatics();
		Engine.Reset();
		dataPath = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
		Application.persistentDataPath = dataPath;
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
	}

	// Puts every static field of the scripts back to its first value, as a new start of the program would.
	protected static void ResetStatics() {
		List<FieldInfo> statics = new List<FieldInfo>();
		foreach (Type t in typeof(App).Assembly.GetTypes()) {
			if (!t.IsGenericTypeDefinition) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (!f.IsLiteral && !f.IsInitOnly) {
						statics.Add(f);
					}
				}
			}
		}
		if (initial == null) {
			initial = new Dictionary<FieldInfo, object>();
			foreach (FieldInfo f in statics) {
				initial[f] = f.GetValue(null);
			}
		}
		foreach (FieldInfo f in statics) {
			object v = initial[f];
			// A collection starts again empty, an array as it was at first.
			if (v is Array) {
				v = ((Array)v).Clone();
			} else if (v is System.Collections.ICollection) {
				v = Activator.CreateInstance(v.GetType());
			}
			f.SetValue(null, v);
		}
	}

	// Runs the program as a user does: the script on its standard input; returns what it printed.
	protected static string Play(string script, string scene = "splash") {
		StringWriter output = new StringWriter();
		Program.Run(scene, new StringReader(script), output);
		return output.ToString();
	}

	public void Dispose() {
		if (Directory.Exists(dataPath)) {
			Directory.Delete(dataPath, true);
		}
	}

	protected static void Frames(int n) {
		for (int i = 0; i < n; i++) {
			Engine.Frame();
		}
	}

	// The sound manager as the host's scenes have it: a live copy of the registered Prefabs/SoundManager.
	protected static SoundManager NewSoundManager() {
		Scenes.Register();
		return ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/SoundManager"))).GetComponent<SoundManager>();
	}

	// Wait for the ship to fly in, then hold a finger on it (screen (360, 400) is world (0, -240)).
	protected const string Hold = "frames 70\ntouch 360 400\n";

	protected static Game G {
		get { return Game.Instance; }
	}

	// A record as if played before (no intro): at stage (0-based), with points, and for a stage in progress its bombs,
	// the control mode and a ship with that shoot power and, with power, four options.
	protected void Save(int stage, long points = 0, int bombs = 5, int controll = 0, int power = 0) {
		App.playerRecord = new PlayerRecord { totalPlayCount = 1, stage = stage, totalScore = points, controll = controll };
		if (stage > 0) {
			App.playerRecord.gameScore = new GameScore { score = 1234, bombNum = bombs, shootPower = power, optionLevel = power > 0 ? 4 : 0 };
		}
		App.SaveGame();
		ResetStatics();
	}

	// The parts of the output between its dumps.
	protected static string[] Dumps(string output) {
		return Regex.Split(output, @"\n\d+ dump\n");
	}
}
