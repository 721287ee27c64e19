// The start: sets up the stand-in engine, loads the first scene and plays the device's part from commands on standard input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program {
	static TextWriter output;
	static bool down;
	static Vector2 finger;
	static Vector2 delta;
	static TouchPhase phase;

	public static int Main(string[] args) {
		Console.OutputEncoding = Encoding.UTF8;
		Run(args.Length > 0 ? args[0] : "splash", Console.In, Console.Out);
		return 0;
	}

	// Runs the program on a script of commands, writing its event lines to output; stops at the end of input or on Application.Quit.
	public static void Run(string firstScene, TextReader input, TextWriter output) {
		Program.output = output;
		down = false;
		Engine.Reset();
		Screen.width = 720;
		Screen.height = 1280;
		Engine.RegisterLayer(8, "Enemy");
		Engine.RegisterLayer(9, "BulletP");
		Engine.RegisterLayer(10, "BulletE");
		Engine.RegisterLayer(11, "Item");
		string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
		if (string.IsNullOrEmpty(path)) {
			path = Path.Combine(Directory.GetCurrentDirectory(), "save");
		}
		Directory.CreateDirectory(path);
		Application.persistentDataPath = path;
		Scenes.Register();
		Action<int, string> log = (frame, message) => output.WriteLine(frame + " " + message);
		Engine.OnLog += log;
		try {
			Engine.LoadScene(firstScene);
			string line;
			while (!Engine.quit && (line = input.ReadLine()) != null) {
				Command(line.Trim());
			}
		} finally {
			Engine.OnLog -= log;
			output.Flush();
		}
	}

	static void Command(string line) {
		if (line.Length == 0 || line.StartsWith("#")) {
			return;
		}
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		InputState input = Engine.input;
		switch (w[0]) {
		case "frames":
			Frames(int.Parse(w[1]));
			break;
		case "tap":
			Touch(Point(w));
			phase = TouchPhase.Ended;
			Frames(2);
			break;
		case "touch":
			Touch(Point(w));
			break;
		case "release":
			if (down) {
				phase = TouchPhase.Ended;
				delta = Vector2.zero;
			}
			Frames(2);
			break;
		case "click":
		case "rclick":
			input.mousePosition = Point(w);
			int button = w[0] == "click" ? 0 : 1;
			input.mouse[button] = true;
			Frames(1);
			input.mouse[button] = false;
			Frames(1);
			break;
		case "key":
			input.keys.Add(w[1]);
			Frames(1);
			input.keys.Remove(w[1]);
			Frames(1);
			break;
		case "hold":
			input.keys.Add(w[1]);
			Frames(1);
			break;
		case "up":
			input.keys.Remove(w[1]);
			Frames(1);
			break;
		case "dialog":
			AndroidDevice.AnswerDialog(w[1] == "yes");
			break;
		case "dump":
			Dump();
			break;
		default:
			output.WriteLine(Time.frameCount + " error unknown command: " + line);
			break;
		}
	}

	static Vector2 Point(string[] w) {
		return new Vector2(float.Parse(w[1]), float.Parse(w[2]));
	}

	// Puts the finger down at p, or moves it there, for one frame.
	static void Touch(Vector2 p) {
		if (down) {
			delta = p - finger;
			phase = delta == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
		} else {
			delta = Vector2.zero;
			phase = TouchPhase.Began;
			down = true;
		}
		finger = p;
		Frames(1);
	}

	// Runs n frames with the input held, the finger's phase moving on after each.
	static void Frames(int n) {
		List<Touch> touches = Engine.input.touches;
		for (int i = 0; i < n && !Engine.quit; i++) {
			touches.Clear();
			if (down) {
				touches.Add(new Touch { fingerId = 0, position = finger, phase = phase, deltaPosition = delta });
			}
			Engine.Frame();
			if (phase == TouchPhase.Ended) {
				down = false;
			}
			phase = TouchPhase.Stationary;
			delta = Vector2.zero;
		}
		touches.Clear();
	}

	// Prints each active object of the live scene under its parent with its local position and what it shows.
	static void Dump() {
		output.WriteLine(Time.frameCount + " dump");
		foreach (GameObject go in Roots()) {
			Dump(go.transform, 1);
		}
	}

	// The live root objects. The stand-in has no public list of objects yet, so this reads its internal one.
	static List<GameObject> Roots() {
		List<GameObject> all = (List<GameObject>)typeof(Engine).GetField("objects", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
		return all.FindAll(go => go.transform.parent == null && go.activeInHierarchy);
	}

	static void Dump(Transform t, int depth) {
		if (!t.gameObject.activeSelf) {
			return;
		}
		Vector3 p = t.localPosition;
		StringBuilder s = new StringBuilder();
		s.Append(' ', depth * 2).Append(t.gameObject.name).Append(" (").Append(p.x).Append(", ").Append(p.y).Append(')');
		foreach (Component c in t.gameObject.GetComponents<Component>()) {
			string shows = Shows(c);
			if (shows != null) {
				s.Append(' ').Append(shows);
			}
		}
		output.WriteLine(s);
		for (int i = 0; i < t.childCount; i++) {
			Dump(t.GetChild(i), depth + 1);
		}
	}

	// What a component shows the player, or null.
	static string Shows(Component c) {
		switch (c) {
		case SMAnimationButton b:
			return "button " + b.state.ToString().ToLower() + " id " + b.id;
		case SmoothMoves.BoneAnimation a:
			SMAnimExtender x = a.GetComponent<SMAnimExtender>();
			if (x != null && x.playingAnim < a.GetClipCount()) {
				return "anim " + a[x.playingAnim].name;
			}
			foreach (SmoothMoves.AnimationStateSM clip in a) {
				if (clip.enabled) {
					return "anim " + clip.name;
				}
			}
			return null;
		case SMSpriteNumber n:
			return "number " + n.number;
		case TextMesh m:
			return "text \"" + m.text.Replace("\n", "\\n") + "\"";
		case UnityEngine.UI.Text x:
			return "text \"" + x.text.Replace("\n", "\\n") + "\"";
		case ScrollPlane s:
			return "page " + s.GetVPage();
		case AudioSource a:
			return a.isPlaying && a.clip != null ? "playing " + a.clip.name : null;
		case Game g:
			return g.gameScore == null ? null : "score " + g.gameScore.score + " bombs " + g.gameScore.bombNum;
		case Enemy e:
			return "score " + e.score + " life " + e.life;
		}
		return null;
	}
}
