// Shared set-up: one collection (the engine stand-in is one state), reset before each test.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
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

	protected static SoundManager NewSoundManager() {
		GameObject go = new GameObject("SoundManager");
		SoundManager sm = go.AddComponent<SoundManager>();
		sm.audioClipList = new List<AudioClip>();
		for (int i = 0; i < 25; i++) {
			AudioClip clip = new AudioClip();
			clip.name = "clip" + i;
			clip.length = 1f;
			sm.audioClipList.Add(clip);
		}
		return sm;
	}
}
