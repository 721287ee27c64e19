// The start: sets up the stand-in engine, loads the first scene and plays the device's part from commands on standard input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program {
	static TextWriter output;
	/// <summary>
	/// down, finger and phase describe the one simulated finger and are shared by Command, Touch
	/// and Frames. down says whether it is on the screen, finger says where it is, and phase is
	/// what the next frame reports before Frames sets it back to Stationary.
	/// </summary>
	static bool down;
	static Vector2 finger;
	static TouchPhase phase;

	public static int Main(string[] args) {
		// UTF-8 output keeps non-ASCII label text intact in dump lines.
		Console.OutputEncoding = Encoding.UTF8;
		try {
			Run(args.Length > 0 ? args[0] : "splash", Console.In, Console.Out);
		} catch (ArgumentException e) {
			Console.Error.WriteLine(e.Message);
			return 1;
		}
		return 0;
	}

	// Runs the program on a script of commands, writing its event lines to output; stops at the end of input or on Application.Quit.
	public static void Run(string firstScene, TextReader input, TextWriter output) {
		Program.output = output;
		// With the invariant culture, float.Parse reads command numbers such as "360.5" with a
		// dot, and printed numbers use a dot too, whatever the machine's locale.
		System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		// The touch fields are static and outlive a Run, so a finger left down by an earlier
		// script has to be lifted here.
		down = false;
		// Reset clears the layers and OnLog, so the layers are registered and the log handler is
		// subscribed only after it.
		Engine.Reset();
		Engine.RegisterLayer(8, "Enemy");
		Engine.RegisterLayer(9, "BulletP");
		Engine.RegisterLayer(10, "BulletE");
		Engine.RegisterLayer(11, "Item");
		string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
		// An unset or empty GAME_DATA_PATH falls back to a save folder under the working
		// directory.
		if (string.IsNullOrEmpty(path)) {
			path = Path.Combine(Directory.GetCurrentDirectory(), "save");
		}
		Application.persistentDataPath = path;
		Scenes.Register();
		// Newlines in a message are escaped so that each event stays on one line, prefixed by its
		// frame number, e.g. "0 scene splash".
		Action<int, string> log = (frame, message) => output.WriteLine(frame + " " + message.Replace("\n", "\\n"));
		Engine.OnLog += log;
		try {
			Engine.LoadScene(firstScene);
			string line;
			while (!Engine.quit && (line = input.ReadLine()) != null) {
				try {
					Command(line.Trim());
				} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
					output.WriteLine(Time.frameCount + " error bad command: " + line);
				}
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
		// Runs of spaces collapse, so "tap  10   20" gives the words tap, 10 and 20.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		InputState input = Engine.input;
		switch (w[0]) {
		case "frames":
			Frames(int.Parse(w[1]));
			break;
		// Touch runs one frame as Began, or as Moved or Stationary if the finger was already down.
		// The next frame reports Ended and then lifts the finger, so the last of the three frames
		// sees no touch.
		case "tap":
			Touch(Point(w));
			phase = TouchPhase.Ended;
			Frames(2);
			break;
		case "touch":
			Touch(Point(w));
			break;
		case "release":
			// With no finger down, release only runs two frames with no touch; otherwise the first
			// of them reports Ended.
			if (down) {
				phase = TouchPhase.Ended;
			}
			Frames(2);
			break;
		case "mouse":
			input.mousePosition = Point(w);
			// The button stays held until a mouseup command.
			input.mouse[0] = true;
			Frames(1);
			break;
		case "mouseup":
			input.mouse[0] = false;
			Frames(1);
			break;
		case "click":
		case "rclick":
			input.mousePosition = Point(w);
			// click presses button 0 and rclick button 1; each is held for exactly one frame and
			// released for the next.
			int button = w[0] == "click" ? 0 : 1;
			input.mouse[button] = true;
			Frames(1);
			input.mouse[button] = false;
			Frames(1);
			break;
		case "key":
			// key is a one-frame press; hold and up split it so that a key can stay down across
			// other commands.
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
			// Any word other than "yes" counts as no, and no frame is run here.
			if (!AndroidDevice.AnswerDialog(w[1] == "yes")) {
				output.WriteLine(Time.frameCount + " error no dialog is open");
			}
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
			// The comparison is exact: touching the same point again reports Stationary, and any
			// change reports Moved.
			phase = p.x == finger.x && p.y == finger.y ? TouchPhase.Stationary : TouchPhase.Moved;
		} else {
			phase = TouchPhase.Began;
			down = true;
		}
		finger = p;
		Frames(1);
	}

	// Runs n frames with the input held, the finger's phase moving on after each.
	static void Frames(int n) {
		List<Touch> touches = Engine.input.touches;
		// The loop stops early once a frame sets Engine.quit, so fewer than n frames may run.
		for (int i = 0; i < n && !Engine.quit; i++) {
			touches.Clear();
			if (down) {
				touches.Add(new Touch { fingerId = 0, position = finger, phase = phase });
			}
			Engine.Frame();
			// Ended is reported for one frame only; the finger is lifted after it, so the next
			// frame has no touch.
			if (phase == TouchPhase.Ended) {
				down = false;
			}
			// Began and Moved also last a single frame, so from the second frame on a held finger
			// is Stationary.
			phase = TouchPhase.Stationary;
		}
		// The list is emptied so that no touch lingers in Engine.input between commands.
		touches.Clear();
	}

	// Prints each active object of the live scene under its parent with its local position and what it shows.
	static void Dump() {
		output.WriteLine(Time.frameCount + " dump");
		foreach (GameObject go in Engine.Roots()) {
			Dump(go.transform, 1);
		}
	}

	static void Dump(Transform t, int depth) {
		// An inactive object hides its whole subtree, even children that are active themselves.
		if (!t.gameObject.activeSelf) {
			return;
		}
		Vector3 p = t.localPosition;
		StringBuilder s = new StringBuilder();
		// Each depth level adds two spaces. Roots start at depth 1, so a root line begins with two
		// spaces, e.g. "  Menu (0, 0)".
		s.Append(' ', depth * 2).Append(t.gameObject.name).Append(" (").Append(Round(p.x)).Append(", ").Append(Round(p.y)).Append(')');
		Shows(t.gameObject, s);
		output.WriteLine(s);
		for (int i = 0; i < t.childCount; i++) {
			Dump(t.GetChild(i), depth + 1);
		}
	}

	static float Round(float v) {
		// Rounds to two places. Adding 0f turns negative zero into positive zero, so -0.001 prints
		// as 0 rather than -0.
		return (float)Math.Round(v, 2) + 0f;
	}

	// Appends what the object's components show the player.
	static void Shows(GameObject go, StringBuilder s) {
		SMAnimationButton button = go.GetComponent<SMAnimationButton>();
		if (button != null) {
			s.Append(" button ").Append(button.state.ToString().ToLower()).Append(" id ").Append(button.id);
		}
		SmoothMoves.BoneAnimation anim = go.GetComponent<SmoothMoves.BoneAnimation>();
		SMAnimExtender extender = go.GetComponent<SMAnimExtender>();
		// When the extender's playingAnim is a valid clip index, only that clip is named;
		// otherwise every enabled clip of the BoneAnimation is listed.
		if (anim != null && extender != null && extender.playingAnim < anim.GetClipCount()) {
			s.Append(" anim ").Append(anim[extender.playingAnim].name);
		} else if (anim != null) {
			foreach (SmoothMoves.AnimationStateSM clip in anim) {
				if (clip.enabled) {
					s.Append(" anim ").Append(clip.name);
				}
			}
		}
		SMSpriteNumber number = go.GetComponent<SMSpriteNumber>();
		if (number != null) {
			s.Append(" number ").Append(number.number);
		}
		TextMesh mesh = go.GetComponent<TextMesh>();
		if (mesh != null) {
			s.Append(" text \"").Append(mesh.text.Replace("\n", "\\n")).Append('"');
		}
		UnityEngine.UI.Text text = go.GetComponent<UnityEngine.UI.Text>();
		if (text != null) {
			s.Append(" text \"").Append(text.text.Replace("\n", "\\n")).Append('"');
		}
		ScrollPlane plane = go.GetComponent<ScrollPlane>();
		if (plane != null) {
			s.Append(" page ").Append(plane.GetVPage());
		}
		AudioSource audio = go.GetComponent<AudioSource>();
		if (audio != null && audio.isPlaying) {
			s.Append(" playing ").Append(audio.clip.name);
		}
		Game game = go.GetComponent<Game>();
		if (game != null && game.gameScore != null) {
			s.Append(" score ").Append(game.gameScore.score).Append(" bombs ").Append(game.gameScore.bombNum);
		}
		Enemy enemy = go.GetComponent<Enemy>();
		if (enemy != null) {
			s.Append(" score ").Append(enemy.score).Append(" life ").Append(enemy.life);
		}
	}
}
