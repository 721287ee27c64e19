// The menu-side jobs, each played through the host as a user's input.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MenuTests : TestBase {
	// Screen points (origin bottom left) of the buttons in host/Scenes.cs: world (x, y) is screen (x + 360, y + 640).
	const string ToTitle = "frames 60\n";
	/// <summary>
	/// Screen (360, 900) is world (0, 260), the title's button to the menu.
	/// </summary>
	const string ToMenu = ToTitle + "tap 360 900\nframes 30\n";
	/// <summary>
	/// Screen (80, 1200) is world (-280, 560), the back button.
	/// </summary>
	const string Back = "tap 80 1200\nframes 30\n";

	// Writes a saved record as the game would, then starts the program's statics afresh.
	static void Save(Action<PlayerRecord> set) {
		App.soundManager = NewSoundManager();
		App.playerRecord = new PlayerRecord();
		set(App.playerRecord);
		App.SaveGame();
		// The in-memory record is dropped here, so the next Play has to load it back from the
		// save.
		ResetStatics();
	}

	// The event messages of the output, without their frame numbers; dump lines and the tree under them left out.
	static List<string> Events(string output) {
		// Lines that start with a space belong to a dump's tree and are skipped; the text after
		// the first space is kept, so "42 scene title" gives "scene title", and a line with no
		// space is kept whole.
		List<string> events = new List<string>();
		foreach (string line in output.Split('\n')) {
			if (line.Length > 0 && !line.StartsWith(" ")) {
				events.Add(line.TrimEnd().Substring(line.IndexOf(' ') + 1));
			}
		}
		return events;
	}

	// The scene tree printed by the n-th dump of the script, one object a line.
	static List<string> Dump(string output, int n) {
		List<string> tree = new List<string>();
		string[] lines = output.Split('\n');
		// seen starts at -1, so the first dump line matched counts as n = 0; an n past the last
		// dump gives an empty list.
		int seen = -1;
		for (int i = 0; i < lines.Length; i++) {
			if (lines[i].TrimEnd().EndsWith(" dump") && ++seen == n) {
				// The tree ends at the first line not indented by two spaces.
				for (int j = i + 1; j < lines.Length && lines[j].StartsWith("  "); j++) {
					tree.Add(lines[j].TrimEnd());
				}
			}
		}
		return tree;
	}

	static bool Shows(List<string> tree, string start) {
		// A prefix match on the unindented line, so a start of "body" also matches longer names
		// beginning with it.
		return tree.Exists(l => l.TrimStart().StartsWith(start));
	}

	// The events after the last one equal to message.
	static List<string> After(List<string> events, string message) {
		// LastIndexOf is -1 when message is absent, so the whole list comes back; when message is
		// the last event, the result is empty.
		int i = events.LastIndexOf(message) + 1;
		return events.GetRange(i, events.Count - i);
	}

	[Fact]
	public void StartGoesToTheTitleOrToTheSavedStage() {
		// A fresh start loads the splash first, then the title with the menu music and the icon
		// ad.
		List<string> fresh = Events(Play(ToTitle));
		Assert.Equal("scene splash", fresh[0]);
		Assert.Contains("scene title", fresh);
		Assert.Contains("sound BGM_MENU loop", fresh);
		Assert.Contains(fresh, e => e.StartsWith("ad imobile show " + Constants.IMOBILE_ICON_SPOT_ID));

		ResetStatics();
		// A saved stage with its gameScore makes the start skip the title and resume the game.
		Save(r => {
			r.stage = 3;
			r.gameScore = new GameScore();
		});
		List<string> saved = Events(Play("frames 5\n"));
		Assert.DoesNotContain("scene title", saved);
		Assert.Contains("scene game", saved);
	}

	[Fact]
	public void TitleTapsToTheMenuTweetsAScreenshotAndQuitsOnBack() {
		// Screen (120, 190) is world (-240, -450), the tweet button; the screenshot must exist
		// when the share runs, and escape on the title quits as the last event.
		List<string> shared = Events(Play(ToTitle + "tap 120 190\nframes 30\nkey escape\nframes 30\n"));
		string path = dataPath + "/screenshot.png";
		Assert.Contains("screenshot " + path, shared);
		Assert.Contains(shared, e => e.StartsWith("share tweet ") && e.Contains(" image=" + path + " exists=True"));
		Assert.DoesNotContain("scene menu", shared);
		Assert.Equal("quit", shared[shared.Count - 1]);

		ResetStatics();
		List<string> tapped = Events(Play(ToMenu));
		Assert.Contains("scene menu", tapped);
		Assert.Contains("sound SE_START", tapped);
	}

	[Fact]
	public void MenuButtonsReachTheirScenesAndTheReviewIsAskedOnce() {
		// With totalPlayCount 6 the menu asks for a review; "dialog yes" answers it and the review
		// URL opens after the answer.
		Save(r => r.totalPlayCount = 6);
		List<string> events = Events(Play(ToMenu + "dialog yes\nkey escape\nframes 30\ntap 360 900\nframes 30\n"
			+ "tap 360 640\nframes 40\n" + Back + "tap 360 490\nframes 30\n" + Back + "tap 360 790\nframes 60\n"));
		// Only one dialog, though the menu is entered several times.
		Assert.Single(events.FindAll(e => e.Contains("DialogUtility.showYesNoDialog(")));
		Assert.Contains("url " + Constants.REVIEW_URL, After(events, "android dialog yes"));
		// Escape in the menu returns to the title; GetRange compares just the first nine loads, as
		// the game load follows them.
		string[] scenes = { "splash", "title", "menu", "title", "menu", "collection", "menu", "config", "menu" };
		List<string> loaded = events.FindAll(e => e.StartsWith("scene "));
		Assert.Equal(Array.ConvertAll(scenes, n => "scene " + n), loaded.GetRange(0, scenes.Length));
		Assert.Contains("scene game", After(events, "scene menu"));

		ResetStatics();
		// Loading the save again shows the review flag was written.
		App.soundManager = NewSoundManager();
		App.LoadGame();
		Assert.True(App.playerRecord.tutorial[Constants.TUTORIAL_REVIEW_ASK]);
	}

	[Fact]
	public void ConfigSetsSoundShowsHelpAndStaffAndGoesBack() {
		// Dump 0 follows the tap at 600 890; dumps 1 to 3 page the help slide 720 apart, page n at
		// x -720n, so page 2 is at -1440; dumps 4 and 5 show the staff roll, then the config body
		// again.
		string output = Play(ToMenu + "tap 360 490\nframes 30\ntap 600 890\nframes 20\ndump\n"
			+ "tap 360 540\nframes 30\ndump\ntap 650 120\nframes 40\ntap 650 120\nframes 40\ndump\ntap 70 120\nframes 40\ndump\n"
			+ "tap 360 120\nframes 30\ntap 360 390\nframes 30\ndump\ntap 360 900\nframes 10\ndump\n"
			+ "tap 600 740\nframes 20\ntap 360 540\nframes 30\ntap 360 120\nframes 30\n" + Back);
		Assert.Contains("  SoundManager (0, 0)", Dump(output, 0));
		List<string> help = Dump(output, 1);
		Assert.False(Shows(help, "body"));
		Assert.True(Shows(help, "slide (0, 0) page 0") && Shows(help, "right") && !Shows(help, "left"));
		List<string> last = Dump(output, 2);
		Assert.True(Shows(last, "slide (-1440, 0) page 2") && Shows(last, "left") && !Shows(last, "right"));
		Assert.True(Shows(Dump(output, 3), "slide (-720, 0) page 1"));
		List<string> staff = Dump(output, 4);
		Assert.True(Shows(staff, "staffRoll") && !Shows(staff, "body") && !Shows(staff, "help (0, 0)"));
		List<string> config = Dump(output, 5);
		Assert.True(Shows(config, "body") && !Shows(config, "staffRoll") && !Shows(config, "help (0, 0)"));
		List<string> events = Events(output);
		Assert.Equal("scene menu", events.FindLast(e => e.StartsWith("scene ")));
		// No sound event after the last dump nor after a restart, so the sound setting made in
		// config stays in the save.
		Assert.DoesNotContain(After(events, "dump"), e => e.StartsWith("sound"));

		ResetStatics();
		List<string> restart = Events(Play(ToMenu));
		Assert.Contains("scene menu", restart);
		Assert.DoesNotContain(restart, e => e.StartsWith("sound"));
	}

	[Fact]
	public void CollectionShowsEarnedCardsAndPages() {
		// Cards 1, 9 and 20 are earned; each shows in the slot named with its two digits, the card
		// being the next dump line, directly under it.
		Save(r => r.cityCard[1] = r.cityCard[9] = r.cityCard[20] = true);
		// Taps at 670 640 and 50 640 page right and left; the four touches moving right swipe back
		// to page 0.
		string output = Play(ToMenu + "tap 360 640\nframes 40\ndump\ntap 670 640\nframes 40\ntap 670 640\nframes 40\ndump\n"
			+ "tap 50 640\nframes 40\ndump\ntouch 200 640\ntouch 260 640\ntouch 330 640\ntouch 400 640\nrelease\nframes 60\ndump\n" + Back);
		List<string> first = Dump(output, 0);
		List<string> cards = first.FindAll(l => l.TrimStart().StartsWith("card"));
		Assert.Equal(3, cards.Count);
		foreach (string n in new[] { "01", "09", "20" }) {
			int i = first.FindIndex(l => l.TrimStart().StartsWith("slot" + n + " "));
			Assert.StartsWith("card" + n, first[i + 1].TrimStart());
		}
		Assert.True(Shows(first, "pages (0, 0) page 0") && Shows(first, "right") && !Shows(first, "left"));
		List<string> last = Dump(output, 1);
		Assert.True(Shows(last, "pages (-1440, 0) page 2") && Shows(last, "left") && !Shows(last, "right"));
		List<string> middle = Dump(output, 2);
		Assert.True(Shows(middle, "pages (-720, 0) page 1") && Shows(middle, "left") && Shows(middle, "right"));
		Assert.True(Shows(Dump(output, 3), "pages (0, 0) page 0"));
		Assert.Equal("scene menu", Events(output).FindLast(e => e.StartsWith("scene ")));
	}

	[Fact]
	public void SettingFirstButtonGoesToTheMenu() {
		// The setting scene played directly; the back button reaches the menu.
		List<string> events = Events(Play("frames 30\n" + Back, "setting"));
		Assert.Equal(new[] { "scene setting", "scene menu" }, events.FindAll(e => e.StartsWith("scene ")));
	}
}
