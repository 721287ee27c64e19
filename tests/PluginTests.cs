// The SmoothMoves, ad and Android stand-ins, driven through the scripts that sit on them.
using System.Collections.Generic;
using System.Linq;
using SmoothMoves;
using UnityEngine;
using Xunit;

/// <summary>
/// Builds the clips, triggers and BoneAnimation that the plug-in tests drive.
/// </summary>
static class Kit {
	// A clip of 60 fps, so one frame of the engine is one frame of the clip.
	public static AnimationStateSM Clip(int frames, WrapMode wrap, params UserTrigger[] triggers) {
		AnimationStateSM c = new AnimationStateSM();
		c.totalFrames = frames;
		c.fps = 60f;
		c.wrapMode = wrap;
		c.userTriggers.AddRange(triggers);
		return c;
	}

	/// <summary>
	/// bone is empty by default; the activate and deactivate triggers name the child to move
	/// through it.
	/// </summary>
	public static UserTrigger At(int frame, string tag, string bone = "") {
		UserTrigger t = new UserTrigger();
		t.frame = frame;
		t.tag = tag;
		t.boneName = bone;
		return t;
	}

	/// <summary>
	/// Clips keep the order given, which is the index playingAnim reports.
	/// </summary>
	public static BoneAnimation Bones(GameObject go, params AnimationStateSM[] clips) {
		BoneAnimation ba = go.AddComponent<BoneAnimation>();
		ba.clips.AddRange(clips);
		return ba;
	}
}

public class ButtonPluginTests : TestBase {
	// The button sits at world (100, 200), 100 px square; that is screen (460, 840).
	static readonly Vector2 on = new Vector2(460, 840), off = new Vector2(100, 100);
	SMAnimationButton button;
	SMAnimExtender anim;
	List<int> selected = new List<int>();

	/// <summary>
	/// Clips 0, 1 and 2 serve as normal, active and select; the select clip runs 6 frames once,
	/// after which the button returns to normal; the callback records the id and returns true; the
	/// frame lets the components start.
	/// </summary>
	public ButtonPluginTests() {
		B.MainCamera();
		GameObject go = new GameObject("Button");
		go.transform.position = new Vector3(100, 200, 0);
		Kit.Bones(go, Kit.Clip(30, WrapMode.Loop), Kit.Clip(30, WrapMode.Loop), Kit.Clip(6, WrapMode.Once));
		go.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
		button = go.AddComponent<SMAnimationButton>();
		button.id = 7;
		button.active = 1;
		button.select = 2;
		button.SetSelectedFunc(b => { selected.Add(b.id); return true; });
		anim = go.GetComponent<SMAnimExtender>();
		Frames(1);
	}

	/// <summary>
	/// Replaces every touch with this one finger and runs one engine frame; a new id makes a fresh
	/// press.
	/// </summary>
	static void Finger(Vector2 at, TouchPhase phase, int id = 0) {
		Engine.input.touches.Clear();
		Engine.input.touches.Add(new Touch { fingerId = id, position = at, phase = phase });
		Engine.Frame();
	}

	static void NoFinger() {
		Engine.input.touches.Clear();
		Engine.Frame();
	}

	/// <summary>
	/// After the lift and an empty frame the button is in SELECT; it stays there 5 frames more and
	/// is NORMAL again 3 frames later, with the callback run just once.
	/// </summary>
	[Fact]
	public void TapSelectsOnceAndReturnsToNormalAfterTheSelectClip() {
		Finger(on, TouchPhase.Began);
		Assert.Equal(SMAnimationButton.STATE.ACTIVE, button.state);
		Assert.Equal(1, anim.playingAnim);
		Finger(on, TouchPhase.Ended);
		NoFinger();
		Assert.Equal(SMAnimationButton.STATE.SELECT, button.state);
		Assert.Equal(2, anim.playingAnim);
		Frames(5);
		Assert.Equal(SMAnimationButton.STATE.SELECT, button.state);
		Frames(3);
		Assert.Equal(SMAnimationButton.STATE.NORMAL, button.state);
		Assert.Equal(0, anim.playingAnim);
		Assert.Equal(new[] { 7 }, selected);
	}

	/// <summary>
	/// Moving out of the collider drops back to NORMAL, so lifting the finger there selects
	/// nothing.
	/// </summary>
	[Fact]
	public void FingerSlidOffBeforeLiftingDoesNotSelect() {
		Finger(on, TouchPhase.Began);
		Assert.Equal(SMAnimationButton.STATE.ACTIVE, button.state);
		Finger(off, TouchPhase.Moved);
		Assert.Equal(SMAnimationButton.STATE.NORMAL, button.state);
		Finger(off, TouchPhase.Ended);
		NoFinger();
		Assert.Equal(SMAnimationButton.STATE.NORMAL, button.state);
		Assert.Empty(selected);
	}

	[Fact]
	public void DisabledButtonIgnoresATap() {
		// ButtonEnable(false) puts the button in DISABLE, where a full tap neither presses nor
		// selects.
		button.ButtonEnable(false);
		Finger(on, TouchPhase.Began);
		Finger(on, TouchPhase.Ended);
		NoFinger();
		Assert.Equal(SMAnimationButton.STATE.DISABLE, button.state);

		// Disabled while pressed: the finger is let go, so lifting it selects nothing.
		button.ButtonEnable(true);
		Finger(on, TouchPhase.Began);
		button.SetDisable();
		Finger(on, TouchPhase.Moved);
		Finger(on, TouchPhase.Ended);
		NoFinger();
		Assert.Equal(SMAnimationButton.STATE.DISABLE, button.state);
		Assert.Empty(selected);
	}

	/// <summary>
	/// While frozen a press does nothing; after unfreezing, finger 1 is still ignored, and only
	/// finger 2, pressed after an empty frame, activates the button; with no lift, nothing is
	/// selected.
	/// </summary>
	[Fact]
	public void NothingIsPressedWhileFrozenNorInTheFirstPassAfter() {
		SMAnimationButton.freeze = true;
		Finger(on, TouchPhase.Began);
		Assert.Equal(SMAnimationButton.STATE.NORMAL, button.state);
		NoFinger();
		SMAnimationButton.freeze = false;
		Finger(on, TouchPhase.Began, 1);
		Assert.Equal(SMAnimationButton.STATE.NORMAL, button.state);
		NoFinger();
		Finger(on, TouchPhase.Began, 2);
		Assert.Equal(SMAnimationButton.STATE.ACTIVE, button.state);
		Assert.Empty(selected);
	}
}

public class AnimExtenderPluginTests : TestBase, ISMAnimExtenderTouchWaitEventListener {
	List<SMAnimExtender.EVENTTYPE> events = new List<SMAnimExtender.EVENTTYPE>();
	GameObject go;

	public AnimExtenderPluginTests() {
		go = new GameObject("Anim");
	}

	/// <summary>
	/// Records each touch-wait event in the order it arrives.
	/// </summary>
	void ISMAnimExtenderTouchWaitEventListener.OnTouchWaitEvent(SMAnimExtender.EVENTTYPE type) {
		events.Add(type);
	}

	[Fact]
	public void PlayNextIsFinishAndIsDoneOnceFollowTheClips() {
		Kit.Bones(go, Kit.Clip(6, WrapMode.Once), Kit.Clip(6, WrapMode.Once));
		SMAnimExtender ext = go.AddComponent<SMAnimExtender>();
		Frames(3);
		Assert.False(ext.IsDoneOnce());
		Frames(3);
		Assert.True(ext.IsDoneOnce());
		Assert.False(ext.IsFinish());
		ext.Next();
		Assert.Equal(1, ext.playingAnim);
		Frames(6);
		Assert.True(ext.IsFinish());
		ext.Next();
		Assert.Equal(1, ext.playingAnim);
		ext.Play(0);
		Assert.Equal(0, ext.playingAnim);
		Assert.False(ext.IsDoneOnce());
	}

	[Fact]
	public void NextAndChangeTriggersSwitchClips() {
		// "next" at frame 3 of clip 0 moves to clip 1; "change:3" at frame 2 of clip 1 jumps to
		// clip 3, passing over clip 2 and disabling clip 1's state.
		BoneAnimation ba = Kit.Bones(go, Kit.Clip(10, WrapMode.Once, Kit.At(3, "next")),
			Kit.Clip(10, WrapMode.Once, Kit.At(2, "change:3")), Kit.Clip(10, WrapMode.Once), Kit.Clip(10, WrapMode.Loop));
		SMAnimExtender ext = go.AddComponent<SMAnimExtender>();
		Frames(3);
		Assert.Equal(1, ext.playingAnim);
		Frames(2);
		Assert.Equal(3, ext.playingAnim);
		Assert.True(ba[3].enabled);
		Assert.False(ba[1].enabled);
	}

	[Fact]
	public void ActivateHangsTheChildOnItsBoneAndDeactivateTakesItBack() {
		GameObject star = new GameObject("Star");
		star.transform.SetParent(go.transform, false);
		star.SetActive(false);
		GameObject bone = new GameObject("Bone");
		bone.transform.SetParent(go.transform, false);
		bone.transform.localPosition = new Vector3(50, 0, 0);
		// At frame 2 the Star child is made active and hung under the bone's transform through
		// mBoneSource, taking the bone's x of 50; at frame 5 it goes back under go, inactive.
		BoneAnimation ba = Kit.Bones(go, Kit.Clip(10, WrapMode.Once, Kit.At(2, "activate", "Star"), Kit.At(5, "deactivate", "Star")));
		AnimationBone source = new AnimationBone();
		source.boneName = "Star";
		source.boneTransform = bone.transform;
		ba.mBoneSource = new[] { source };
		go.AddComponent<SMAnimExtender>();
		Frames(2);
		Assert.True(star.activeSelf);
		Assert.Same(bone.transform, star.transform.parent);
		Assert.Equal(50f, star.transform.position.x);
		Frames(3);
		Assert.False(star.activeSelf);
		Assert.Same(go.transform, star.transform.parent);
	}

	// The last trigger first names a child that is not there, which is skipped, then destroys the object.
	[Fact]
	public void TouchWaitsForAKeyAndDestroyRemovesTheObject() {
		// "touch" at frame 2 raises START, the space key TOUCH, "touch:off" at frame 6 END, and
		// "destroy" at frame 8 removes go.
		Kit.Bones(go, Kit.Clip(20, WrapMode.Once, Kit.At(2, "touch"), Kit.At(6, "touch:off"), Kit.At(8, "destroy:Gone&destroy")));
		go.AddComponent<SMAnimExtender>();
		SMAnimExtender.RegisterListener(this);
		Frames(2);
		Engine.input.keys.Add("space");
		Frames(1);
		Engine.input.keys.Clear();
		Frames(4);
		// Unity's overloaded equality makes a destroyed object compare equal to null.
		Assert.True(go != null);
		Frames(1);
		Assert.Equal(new[] { SMAnimExtender.EVENTTYPE.START, SMAnimExtender.EVENTTYPE.TOUCH, SMAnimExtender.EVENTTYPE.END }, events);
		Assert.True(go == null);
	}
}

public class SpriteNumberPluginTests : TestBase {
	GameObject go;

	public SpriteNumberPluginTests() {
		go = new GameObject("Number");
	}

	/// <summary>
	/// Each glyph is built as an asset with a Sprite of the given width and height 30.
	/// </summary>
	static SmoothMoves.Sprite Glyph(string name, float width) {
		return Engine.BuildAsset(() => {
			GameObject g = new GameObject(name);
			g.AddComponent<SmoothMoves.Sprite>().size = new Vector2(width, 30);
			return g;
		}).GetComponent<SmoothMoves.Sprite>();
	}

	// Digits 20 px wide, separator 10; the object stays inactive until the test sets it up.
	T Make<T>() where T : SMSpriteNumber {
		// Unity defers a component's start-up callbacks on an inactive object until
		// SetActive(true).
		go.SetActive(false);
		T n = go.AddComponent<T>();
		for (int d = 0; d < 10; d++) {
			n.numberSpriteList.Add(Glyph(d.ToString(), 20));
		}
		n.commaSprite = Glyph(",", 10);
		n.minusSprite = Glyph("-", 20);
		return n;
	}

	// What is drawn, left to right: each copy's parent is named after its source sprite.
	string Drawn() {
		return string.Concat(go.transform.Cast<Transform>().OrderBy(t => t.localPosition.x).Select(t => t.name.Replace("_base", "")));
	}

	List<GameObject> Copies() {
		// The first child of each parent is the drawn copy itself.
		return go.transform.Cast<Transform>().Select(t => t.GetChild(0).gameObject).ToList();
	}

	[Fact]
	public void GroupsDigitsRightToLeftFromTheAnchor() {
		SMSpriteNumber n = Make<SMSpriteNumber>();
		n.number = 1234567;
		n.anchor = SMSpriteNumber.ANCHOR.LEFT;
		go.SetActive(true);
		Assert.Equal("1,234,567", Drawn());
		float[] x = { 150, 130, 110, 95, 80, 60, 40, 25, 10 };
		Assert.Equal(x, go.transform.Cast<Transform>().Select(t => t.localPosition.x));
	}

	[Fact]
	public void NegativeNumberGetsTheMinusAndFixDigitPadsWithZeros() {
		// -7 padded to three digits draws as "-007".
		SMSpriteNumber n = Make<SMSpriteNumber>();
		n.number = -7;
		n.fixDigit = 3;
		go.SetActive(true);
		Assert.Equal("-007", Drawn());
	}

	[Fact]
	public void RedrawReusesThePooledCopies() {
		// 123 draws three copies; after UpdateNumber(32) and a frame, two of the first copies are
		// reused and the third is destroyed.
		SMSpriteNumber n = Make<SMSpriteNumber>();
		n.number = 123;
		go.SetActive(true);
		List<GameObject> before = Copies();
		n.UpdateNumber(32);
		Frames(1);
		Assert.Equal("32", Drawn());
		List<GameObject> after = Copies();
		Assert.Equal(2, after.Count);
		Assert.Contains(before[0], after);
		Assert.Contains(before[1], after);
		Assert.True(before[2] == null);
	}

	[Fact]
	public void TimeDrawsMinutesSecondsAndHundredths() {
		// 83.456 seconds is 1 minute 23 seconds; the hundredths show 45, so .456 is cut, not
		// rounded to 46.
		SMSpriteTime t = Make<SMSpriteTime>();
		t.colonSprite = Glyph(":", 10);
		t.drawDecimal = true;
		go.SetActive(true);
		t.UpdateTime(83.456f);
		Frames(1);
		Assert.Equal("1:23:45", Drawn());
	}
}

public class AppAdPluginTests : TestBase {
	/// <summary>
	/// The camera, Frame, Fader and sound manager are set up before App.Init.
	/// </summary>
	public AppAdPluginTests() {
		B.MainCamera();
		new GameObject("Frame");
		new GameObject("Fader");
		NewSoundManager();
		App.Init();
	}

	[Fact]
	public void BannerShowsAndMovesTheFrameDownByItsShare() {
		App.BannerDisp();
		Assert.Contains("ad banner " + Constants.ADMOB_BANNER_ID + " Top", Engine.log);
		Assert.Equal(100, App.bannerHeight);
		Assert.Equal(-100f, App.frame.transform.localPosition.y, 4);
	}

	[Fact]
	public void InterstitialShowsOncePerReady() {
		App.ReadyAd();
		App.DispAd();
		App.DispAd();
		Assert.Single(Engine.log, l => l.StartsWith("ad interstitial show"));
	}

	[Fact]
	public void IconIsRegisteredOnceThenOnlyToggled() {
		App.AdIconDisp();
		App.AdIconHide();
		App.AdIconDisp();
		string spot = Constants.IMOBILE_ICON_SPOT_ID;
		Assert.Equal(new[] {
			"ad imobile registerInline " + Constants.IMOBILE_PUBLISHER_ID + " " + Constants.IMOBILE_MEDIA_ID + " " + spot,
			"ad imobile start " + spot,
			"ad imobile show " + spot + " BANNER CENTER TOP view 1",
			"ad imobile setVisibility 1 False",
			"ad imobile setVisibility 1 True",
		}, Engine.log.Where(l => l.StartsWith("ad imobile")));
	}
}

public class SharePluginTests : TestBase {
	[Fact]
	public void FacebookReachesThePluginWithTheScreenshot() {
		// Screen (280, 190) is world (-80, -450), the title's Facebook button.
		Play("frames 60\ntap 280 190\nframes 30\n");
		// FaceBookShare hands the plug-in no text: its message argument is not passed on.
		Assert.Contains("share facebook url=" + Constants.APPR_URL + " text= image=" + dataPath + "/screenshot.png exists=True", Engine.log);
	}

	[Fact]
	public void ReviewDialogAnsweredNoOpensNothing() {
		// The dialog is answered no: no URL opens and no message goes to the named handler.
		ShareManager.ConfirmDialogShow("review", "ask", "Menu", "OnReviewYes", null);
		Assert.True(AndroidDevice.AnswerDialog(false));
		Assert.DoesNotContain(Engine.log, l => l.StartsWith("url") || l.Contains("UnitySendMessage"));
	}

	[Fact]
	public void PapayaShareStartsAChooserForTheStoreSearch() {
		// The chooser wraps a VIEW intent on the store search.
		ShareManager.PapayaShare();
		Assert.Contains("android com.unity3d.player.UnityPlayerActivity.startActivity(Intent(\"android.intent.action.CHOOSER\", "
			+ "Intent(\"android.intent.action.VIEW\", Uri(\"market://search?q=pub:SampleStudio\")), \"Select application\"))", Engine.log);
	}
}
