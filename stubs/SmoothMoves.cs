/*
 * Plain stand-in for the SmoothMoves 2D animation plug-in. BoneAnimation plays named clips that
 * advance with time by their wrap mode and deliver user triggers to the registered delegates;
 * bones, materials and trigger frames are data only, and nothing is drawn. Sprite keeps its size
 * and colour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves {

	public delegate void UserTriggerDelegate(UserTriggerEvent triggerEvent);

	/// <summary>A user trigger of a clip: at frame, the tag is sent for the bone of that name.</summary>
	[Serializable]
	public class UserTrigger {
		public int frame;
		public string tag;
		public string boneName;
	}

	/// <summary>One clip of a BoneAnimation and its playing state.</summary>
	[Serializable]
	public class AnimationStateSM {
		public string name;
		public int totalFrames;
		public float fps = 30f;
		/// <summary>The frame rate a speed of 1 stands for: SMAnimExtender's time span sets
		/// speed = delta × _fps, which plays at normal pace while delta is one frame's time.</summary>
		public float _fps = 60f;
		public float speed = 1f;
		public WrapMode wrapMode;
		public List<UserTrigger> userTriggers = new List<UserTrigger>();

		[NonSerialized] public float frame;
		/// <summary>True while the clip plays.</summary>
		[NonSerialized] public bool enabled;
		/// <summary>Set by Play so that triggers at the start frame fire on the first step.</summary>
		[NonSerialized] internal bool fresh;
		/// <summary>Counts Play and Stop, so a trigger that restarts the clip ends the step.</summary>
		[NonSerialized] internal int plays;

		public int frameInt {
			set { frame = value; }
		}
	}

	/// <summary>What a user trigger delivers to the delegates.</summary>
	public class UserTriggerEvent {
		public string tag;
		public string boneName;
		public Transform boneTransform;
		public BoneAnimation boneAnimation;
		public int boneNodeIndex;
	}

	[Serializable]
	public class AnimationBone {
		public string boneName;
		public int boneNodeIndex;
		public Transform boneTransform;
		public int materialIndex;
	}

	[Serializable]
	public class TriggerFrameBone {
		public enum TRIGGER_EVENT_TYPE {
			ChangeMaterial,
		}

		public int boneNodeIndex;
		public List<TRIGGER_EVENT_TYPE> triggerEventTypes = new List<TRIGGER_EVENT_TYPE>();
		public int materialIndex;
		public int originalMaterialIndex;
	}

	[Serializable]
	public class TriggerFrame {
		public List<TriggerFrameBone> triggerFrameBones = new List<TriggerFrameBone>();

		public TriggerFrameBone GetTriggerFrameBone(int boneNodeIndex) {
			foreach (TriggerFrameBone bone in triggerFrameBones) {
				if (bone.boneNodeIndex == boneNodeIndex) {
					return bone;
				}
			}
			return null;
		}

		/// <summary>Records a change to materialIndex for the bone; the material it had before its
		/// first change is kept as the original.</summary>
		public void AddTriggerFrameBoneMaterialChangeNew(int boneNodeIndex, int materialIndex) {
			TriggerFrameBone bone = GetTriggerFrameBone(boneNodeIndex);
			if (bone == null) {
				bone = new TriggerFrameBone();
				bone.boneNodeIndex = boneNodeIndex;
				bone.materialIndex = materialIndex;
				triggerFrameBones.Add(bone);
			}
			if (!bone.triggerEventTypes.Contains(TriggerFrameBone.TRIGGER_EVENT_TYPE.ChangeMaterial)) {
				bone.triggerEventTypes.Add(TriggerFrameBone.TRIGGER_EVENT_TYPE.ChangeMaterial);
				bone.originalMaterialIndex = bone.materialIndex;
			}
			bone.materialIndex = materialIndex;
		}
	}

	[RequireComponent(typeof(MeshRenderer))]
	public class BoneAnimation : MonoBehaviour {
		public List<AnimationStateSM> clips = new List<AnimationStateSM>();
		public bool playAutomatically = true;
		public AnimationBone[] mBoneSource = new AnimationBone[0];
		public Material[] mMaterialSource = new Material[0];
		public TriggerFrame[] triggerFrames = new TriggerFrame[0];

		List<UserTriggerDelegate> triggerDelegates = new List<UserTriggerDelegate>();
		bool begun;

		public AnimationStateSM this[int index] {
			get { return clips[index]; }
		}

		public IEnumerator GetEnumerator() {
			return clips.GetEnumerator();
		}

		public int GetClipCount() {
			return clips.Count;
		}

		public int GetAnimationClipIndex(string clipName) {
			return clips.FindIndex(c => c.name == clipName);
		}

		public bool isPlaying {
			get { return clips.Exists(c => c.enabled); }
		}

		/// <summary>Starts clip index at frame 0; any other clip stops.</summary>
		public void Play(int index) {
			if (index < 0 || index >= clips.Count) {
				return;
			}
			foreach (AnimationStateSM clip in clips) {
				if (clip.enabled) {
					clip.enabled = false;
					clip.plays++;
				}
			}
			AnimationStateSM c = clips[index];
			c.frame = 0f;
			c.enabled = true;
			c.fresh = true;
			c.plays++;
		}

		public void Stop(int index) {
			if (index >= 0 && index < clips.Count && clips[index].enabled) {
				clips[index].enabled = false;
				clips[index].plays++;
			}
		}

		public void ForceAnimationEvent(int index, int frame) {
			clips[index].frame = frame;
		}

		public void RegisterUserTriggerDelegate(UserTriggerDelegate triggerDelegate) {
			triggerDelegates.Add(triggerDelegate);
		}

		/// <summary>Nothing is drawn, so there is no mesh to build from the bones' materials.</summary>
		public void GenerateMesh() {
		}

		void Start() {
			begun = true;
			if (playAutomatically) {
				Play(0);
			}
		}

		/// <summary>Activated again after its start, the animation plays from the top again.</summary>
		void OnEnable() {
			if (begun && playAutomatically) {
				Play(0);
			}
		}

		void Update() {
			for (int i = 0; i < clips.Count; i++) {
				if (clips[i].enabled) {
					Step(clips[i]);
				}
			}
		}

		/// <summary>Advances the clip by one frame's time, then fires the triggers it passed, in
		/// order, until one of them replays, stops or moves the clip.</summary>
		void Step(AnimationStateSM clip) {
			float from = clip.frame;
			float to = from + clip.fps * clip.speed * Time.deltaTime;
			bool first = clip.fresh;
			clip.fresh = false;
			bool loop = (clip.wrapMode == WrapMode.Loop || clip.wrapMode == WrapMode.PingPong) && clip.totalFrames > 0;
			if (loop) {
				clip.frame = to % clip.totalFrames;
			} else if (to >= clip.totalFrames) {
				to = clip.totalFrames;
				clip.frame = to;
				clip.enabled = false;
			} else {
				clip.frame = to;
			}

			List<KeyValuePair<float, UserTrigger>> due = new List<KeyValuePair<float, UserTrigger>>();
			int laps = loop ? (int)(to / clip.totalFrames) : 0;
			foreach (UserTrigger trigger in clip.userTriggers) {
				for (int lap = 0; lap <= laps; lap++) {
					float at = trigger.frame + lap * clip.totalFrames;
					if ((at > from || (first && at == from)) && at <= to) {
						due.Add(new KeyValuePair<float, UserTrigger>(at, trigger));
					}
				}
			}
			due.Sort((a, b) => a.Key.CompareTo(b.Key));

			int plays = clip.plays;
			float frame = clip.frame;
			foreach (KeyValuePair<float, UserTrigger> d in due) {
				Fire(d.Value);
				if (clip.plays != plays || clip.frame != frame) {
					break;
				}
			}
		}

		void Fire(UserTrigger trigger) {
			UserTriggerEvent e = new UserTriggerEvent();
			e.tag = trigger.tag;
			e.boneName = trigger.boneName;
			e.boneAnimation = this;
			e.boneNodeIndex = -1;
			e.boneTransform = transform;
			foreach (AnimationBone bone in mBoneSource) {
				if (bone.boneName == trigger.boneName) {
					e.boneNodeIndex = bone.boneNodeIndex;
					if (bone.boneTransform != null) {
						e.boneTransform = bone.boneTransform;
					}
					break;
				}
			}
			foreach (UserTriggerDelegate d in triggerDelegates.ToArray()) {
				d(e);
			}
		}
	}

	public static class AnimationManager {
		public static bool Exists {
			get { return true; }
		}
	}

	public class Sprite : MonoBehaviour {
		public Vector2 size;

		public Vector2 _halfSize {
			get { return new Vector2(size.x * 0.5f, size.y * 0.5f); }
		}

		/// <summary>Nothing is drawn, so a tint has nothing to change.</summary>
		public void SetColor(Color color) {
		}

		/// <summary>No mesh was built, so there is nothing to free.</summary>
		public void Dispose() {
		}

		/// <summary>No prefab link is kept, so there is nothing to cut.</summary>
		public void DisconnectInstance() {
		}
	}
}
