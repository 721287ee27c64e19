/*
 * Extends the SmoothMoves BoneAnimation on the same GameObject. Awake records its clip names and
 * subscribes to its user triggers. Playback is by clip index, and each trigger tag the animation
 * fires is turned into an action: showing bone objects, spawning or destroying prefabs, waiting
 * for taps, jumping frames, switching clips, playing sounds, reparenting objects or swapping bone
 * shaders. Update adds to an active time, taken from Time.deltaTime or a supplied delta callback,
 * that gates a start delay, then polls input for touch waits and collider clicks. Listener lists,
 * the animation pool and the sound player are static and shared by all instances. Objects changed
 * by triggers are tracked per instance and reverted by OnDisable, which Start also calls.
 */
using System;
using System.Collections.Generic;
using SmoothMoves;
using UnityEngine;

/// <summary>
/// Sm animation extender.
/// SmoothMovesの機能を拡張してアニメ再生補助を追加します。
/// Triggerで以下の挙動を実装しています。
/// @activate :ボーンをGameObject化します。
/// @instantiate :指定したパスのprefabをインスタンス化します。
/// </summary>
[RequireComponent(typeof(BoneAnimation))]
[AddComponentMenu("Common/SMAnimExtender")]
public class SMAnimExtender : MonoBehaviour
{
	public const float DEFAULT_CROSSFADE_TIME = 0.05f;

	/// <summary>
	/// アニメ同期用リスナー
	/// </summary>
	static private List<ISMAnimExtenderTouchWaitEventListener> touchListenerList;

	/// <summary>
	/// アニメ同期用コライダーリストナー
	/// </summary>
	static private List<ISMAnimExtenderColliderEventListener> colliderListenerList;

	/// <summary>
	/// 終了同期用リスナー
	/// </summary>
	static private List<ISMAnimExtenderFadeoutEventListener> fadeoutListenerList;

	/// <summary>
	/// タイムスケール用
	/// </summary>
	public bool timeExtraSpan = false;
	/// <summary>
	/// When timeExtraSpan is set, Update calls this twice per frame: once to advance activeTime and
	/// once to set playback speed. SetExtraTimeSpan keeps the flag and the callback consistent.
	/// </summary>
	public Func<SMAnimExtender,float> deltaTimeListener;

	/// <summary>
	/// アニメプール用
	/// </summary>
	static private ISMAnimExtenderAnimationPool animationPool;
	/// <summary>
	/// Receives "sound" tag requests. While it is null, sound tags do nothing.
	/// </summary>
	static private ISMAnimExtenderSoundPlayer soundPlayer;

	/// <summary>
	/// 一時停止用・プレイリストから同じアニメに飛ばないように
	/// 再生済みのアニメを積んでおいて固有アニメ再生後にクリアする
	/// 対象アニメーションはプレイリストのアニメインデックスなど
	/// </summary>
	public List<int> pauseAnimationList = null;

	/// <summary>
	/// 対象ゲームオブジェクトをdisableにしたまま待機期間があるとき
	/// 最初の一回のFrame分の処理を行うので遅延前はオブジェクトもdisableにしておく
	/// </summary>
	public float delayTime = 0;

	/// <summary>
	/// The required BoneAnimation. IsDoneOnce and the frame and time getters need it to be set.
	/// </summary>
	private BoneAnimation root;
	private Animation anim;

	/// <summary>
	/// Clip names captured in Awake, used to check whether a clicked collider's name matches a
	/// clip.
	/// </summary>
	private List<string> animations = new List<string>();
	/// <summary>
	/// Time since enable, or since the last Change; OnDisable resets it to 0.
	/// </summary>
	private float activeTime = 0;

	/// <summary>
	/// Clip index used for speed scaling, finish checks and Next.
	/// </summary>
	public int playingAnim = 0;

	/// <summary>
	/// Tags are split on '&amp;', so "activate&amp;touch" runs both handlers in that order.
	/// </summary>
	private char[] multiTag = new char[]{'&'};
	/// <summary>
	/// Splits parameters, so "change:3" becomes ["change", "3"].
	/// </summary>
	private char[] tagSplitter = new char[] { ':' };

	/// <summary>
	/// タッチ待機可能
	/// </summary>
	private bool touchWait = false;
	/// <summary>
	/// While true, Update raycasts on each left mouse press. Set by the "collider" tag and cleared
	/// after a successful switch.
	/// </summary>
	private bool touchCollider = false;

	/// <summary>
	/// AnimEvent/ActivateObject
	/// </summary>
	private List<GameObject> activateList = new List<GameObject>();
	/// <summary>
	/// Objects turned off by "deactivate" that this instance had not activated; OnDisable turns
	/// them back on.
	/// </summary>
	private List<GameObject> deactivateList = new List<GameObject>();
	/// <summary>
	/// Instances created by triggers; OnDisable destroys them.
	/// </summary>
	private List<GameObject> destroyList = new List<GameObject>();
	/// <summary>
	/// Original parent and local transform of each object moved by "attach", restored on "detach"
	/// or OnDisable.
	/// </summary>
	private Dictionary<GameObject,AttachTransform> attachObjectDictionary = new Dictionary<GameObject, AttachTransform>();

	/// <summary>
	/// アニメ同期用リスナー登録delegate
	/// </summary>
	/// <param name="listener">Listener.</param>
	static public void RegisterListener(ISMAnimExtenderTouchWaitEventListener listener)
	{
		// Created lazily so registering before any Awake works; a listener already in the list is
		// not added again.
		if(touchListenerList == null) {
			touchListenerList = new List<ISMAnimExtenderTouchWaitEventListener>();
		}
		if(!touchListenerList.Contains(listener)) {
			touchListenerList.Add(listener);
		}
	}

	/// <summary>
	/// アニメ同期用リスナー登録解除delegate
	/// </summary>
	/// <param name="listener">Listener.</param>
	static public void UnregisterListener(ISMAnimExtenderTouchWaitEventListener listener)
	{
		if(touchListenerList == null) {
			return;
		}
		if(touchListenerList.Contains(listener)) {
			touchListenerList.Remove(listener);
		}
	}

	/// <summary>
	/// コライダー同期用リスナー登録delegate
	/// </summary>
	/// <param name="listener">Listener.</param>
	static public void RegisterListener(ISMAnimExtenderColliderEventListener listener)
	{
		if(colliderListenerList == null) {
			colliderListenerList = new List<ISMAnimExtenderColliderEventListener>();
		}
		if(!colliderListenerList.Contains(listener)) {
			colliderListenerList.Add(listener);
		}
	}
	
	/// <summary>
	/// コライダー同期用リスナー登録解除delegate
	/// </summary>
	/// <param name="listener">Listener.</param>
	static public void UnregisterListener(ISMAnimExtenderColliderEventListener listener)
	{
		if(colliderListenerList == null) {
			return;
		}
		if(colliderListenerList.Contains(listener)) {
			colliderListenerList.Remove(listener);
		}
	}

	/// <summary>
	/// フェードアウト用リスナー登録delegate
	/// </summary>
	/// <param name="listener">Listener.</param>
	static public void RegisterListener(ISMAnimExtenderFadeoutEventListener listener)
	{
		if(fadeoutListenerList == null) {
			fadeoutListenerList = new List<ISMAnimExtenderFadeoutEventListener>();
		}
		if(!fadeoutListenerList.Contains(listener)) {
			fadeoutListenerList.Add(listener);
		}
	}
	/// <summary>
	/// フェードアウト用リスナー登録解除delegate
	/// </summary>
	/// <param name="listener">Listener.</param>
	static public void UnregisterListener(ISMAnimExtenderFadeoutEventListener listener)
	{
		if(fadeoutListenerList == null) {
			return;
		}
		if(fadeoutListenerList.Contains(listener)) {
			fadeoutListenerList.Remove(listener);
		}
	}

	/// <summary>
	/// Animationを動しているmonobehaviorが所有しているアニメは他者にリソースを提供できないので
	/// アニメ特化処理補助(アニメ提供用プール)が必要
	/// </summary>
	/// <param name="animationPool">Animation pool.</param>
	static public void SystemInit(ISMAnimExtenderAnimationPool animationPool, ISMAnimExtenderSoundPlayer soundPlayer)
	{
		// Replaces the pool and player for every instance at once. A null pool removes the pool
		// fallback in "activate"; a null player disables all "sound" tags.
		SMAnimExtender.animationPool = animationPool;
		SMAnimExtender.soundPlayer = soundPlayer;
	}

	/// <summary>
	/// 指定したパスのprefabをインスタンス化し、SMAnimExtenderを取得します。
	/// 持っていない時は追加します。
	/// </summary>
	/// <returns>The resource.</returns>
	/// <param name="path">Path.</param>
	static public SMAnimExtender LoadResource(string path)
	{
		// Returns null when no prefab exists at the path; otherwise the new instance is guaranteed
		// to carry an extender, added if absent.
		GameObject prefab = Resources.Load<GameObject>(path);
		if(!prefab) {
			return null;
		}
		GameObject inst = (GameObject)Instantiate(prefab);
		if(inst) {
			SMAnimExtender extender = inst.GetComponent<SMAnimExtender>();
			if(extender) {
				return extender;
			}
			return inst.AddComponent<SMAnimExtender>();
		}
		return null;
	}

	/// <summary>
	/// Awake this instance.
	/// コンポーネント構築時試行用
	/// </summary>
	public void Awake()
	{
		root = base.gameObject.GetComponent<BoneAnimation>();
		if(root != null) {
			foreach(AnimationStateSM animation in root) {
				animations.Add(animation.name);
			}
			// With a delay, automatic playback is turned off so the clip does not start on its own
			// before the delay.
			if(delayTime > 0) {
				root.playAutomatically = false;
			}
			// Every user trigger this animation fires is routed through TriggerDelegate.
			root.RegisterUserTriggerDelegate(TriggerDelegate);
		}
		if(pauseAnimationList == null) {
			pauseAnimationList = new List<int>();
		}
		// The static lists are created here too, so Update and TriggerDelegate can read Count
		// without null checks.
		if(touchListenerList == null) {
			touchListenerList = new List<ISMAnimExtenderTouchWaitEventListener>();
		}
		if(colliderListenerList == null) {
			colliderListenerList = new List<ISMAnimExtenderColliderEventListener>();
		}
		if(fadeoutListenerList == null) {
			fadeoutListenerList = new List<ISMAnimExtenderFadeoutEventListener>();
		}
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	public void Start()
	{
		// Start runs the same reset as OnDisable, so the first frame begins from a clean state.
		OnDisable();
	}

	/// <summary>
	/// 遅延がある時は遅延中のRendererを非表示にします。
	/// </summary>
	public void OnEnable()
	{
		// The renderer stays hidden until Update sees activeTime reach delayTime.
		if(root != null && delayTime > 0) {
			root.renderer.enabled = false;
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	public void Update()
	{
		if(timeExtraSpan && deltaTimeListener != null) {
			activeTime += deltaTimeListener(this);
		} else {
			activeTime += Time.deltaTime;
		}
		// With delayTime 0.5 and frames of about 0.0167 s, roughly 30 frames return here, which
		// also skips touch and collider polling.
		if(delayTime > activeTime) {
			return;
		}
		if(root != null) {
			root.renderer.enabled = true;
			if(timeExtraSpan && deltaTimeListener != null) {
				AnimationStateSM animDetail = root[playingAnim];
				float delta = deltaTimeListener(this);
				// Per-frame speed is the delta times the clip's frame rate; a delta of 0.5 with
				// _fps 30 gives speed 15.
				animDetail.speed = delta * animDetail._fps;
			}
		}
		if(touchWait) {
			// Any key or mouse press ends the wait. This is the only place TOUCH is sent.
			if(Input.anyKeyDown) {
				touchWait = false;
				// 登録時にエラーが出るのを防ぐため
				if(touchListenerList.Count > 0) {
					foreach(ISMAnimExtenderTouchWaitEventListener listener in touchListenerList) {
						listener.OnTouchWaitEvent(EVENTTYPE.TOUCH);
					}
				}
			}
		}

		if(touchCollider) {
			if(Input.GetMouseButtonDown(0)) {
				// Casts from Camera.main through the mouse position, so a main camera must exist.
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hitObject = new RaycastHit();
				if(Physics.Raycast(ray,out hitObject)) {
					GameObject hit = hitObject.collider.gameObject;
					// Only colliders on active objects in this hierarchy count; hits on anything
					// else are ignored.
					Component[] colliderArray = base.gameObject.GetComponentsInChildren<Collider>(false);
					bool hitCollider =false;
					foreach(Component collider in colliderArray) {
						if(collider != null && collider.gameObject == hit) {
							hitCollider = true;
							break;
						}
					}
					if(hitCollider) {
						// ready starts true and is ANDed with each answer. Because &= does not
						// short-circuit, every listener is still called after one returns false.
						bool ready = true;
						if(colliderListenerList.Count > 0) {
							foreach(ISMAnimExtenderColliderEventListener listener in colliderListenerList) {
								Debug.Log("collider event :" + listener.ToString());
								ready &=listener.OnColliderEvent(hit.name);
							}
						}
						// The switch needs a clip named like the hit object: clicking a collider
						// object "Jump" plays clip "Jump" and stops polling. Otherwise polling
						// continues.
						if(ready && animations.Contains(hit.name)) {
							Debug.Log("collider event change anime to " + hit.name);
							Change(root.GetAnimationClipIndex(hit.name));
							touchCollider = false;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// 再生中のアニメ関連を初期化します。
	/// @activateなどで変更したオブジェクトの状態を初期状態に戻します。
	/// </summary>
	public void OnDisable() {
		// PlayingAnimationProc.
		activeTime = 0;
		if(root != null) {
			playingAnim = 0;
		}
		
		// ActivateGameObject.
		foreach(GameObject obj in activateList) {
			// Undoes trigger effects: activated objects are hidden, deactivated ones shown,
			// spawned ones destroyed and attached ones restored. The lists are then cleared so the
			// next enable starts empty.
			obj.SetActive(false);
		}
		foreach(GameObject obj in deactivateList) {
			obj.SetActive(true);
		}
		foreach(GameObject obj in destroyList) {
			Destroy(obj);
		}
		foreach(GameObject go in attachObjectDictionary.Keys) {
			// Keys whose objects were destroyed test false and are skipped.
			if(go) {
				AttachTransform trans = attachObjectDictionary[go];
				// A failing restore is logged so the remaining restores and the clears below still
				// run.
				try {
					trans.Copy(go.transform);
				} catch(Exception e) {
					Debug.Log("Exception:" + e.ToString());
				}
			}
		}
		activateList.Clear ();
		deactivateList.Clear ();
		destroyList.Clear ();
		attachObjectDictionary.Clear ();
	}

	/// <summary>
	/// Next this instance.
	/// 項目を持っていない時は無視
	/// </summary>
	public void Next(){
		// Advances only if a later clip exists: with 3 clips and playingAnim 2, the test 3 > 3
		// fails and nothing happens.
		if(root.GetClipCount() > playingAnim+1) {
			Change(playingAnim+1);
		}
	}

	/// <summary>
	/// Play the specified index.
	/// 項目を持っていない時は無視
	/// </summary>
	/// <param name="index">Index.</param>
	public void Play(int index) {
		Change(index);
	}

	/// <summary>
	/// Change the specified index.
	/// 指定のアニメを再生します
	/// </summary>
	/// <param name="index">Index.</param>
	private void Change(int index) {
		// Indices at or above the clip count are ignored.
		if(root != null && root.GetClipCount() > index) {
			// The current clip is stopped first when its index is valid.
			if(playingAnim >= 0 && root.GetClipCount() > playingAnim) {
				root.Stop(playingAnim);
			}
			// Setting activeTime to delayTime puts Update past the delay gate at once, so the
			// renderer shows immediately.
			activeTime = delayTime;
			playingAnim = index;
			root.Play(playingAnim);
		}
	}

	/// <summary>
	/// Gets the playing anim number.
	/// アニメのインデックス
	/// </summary>
	/// <returns>The playing anim number.</returns>
	public int GetPlayingAnimNumber() {
		return playingAnim;
	}

	/// <summary>
	/// True when inactive or without a root. False while a later clip exists. Otherwise the result
	/// depends on whether the current clip has played through.
	/// </summary>
	public bool IsFinish() {
		if(!gameObject.activeSelf) {
			return true;
		}
		if(root == null) {
			return true;
		}
		if(root.GetClipCount() > playingAnim+1) {
			return false;
		}
		return IsDoneOnce();
	}

	public bool IsDoneOnce() {
		AnimationStateSM animDetail = root[playingAnim];
		// For Default or Once wrap modes, a clip still playing is not done.
		if(animDetail.wrapMode == WrapMode.Default || animDetail.wrapMode == WrapMode.Once) {
			if(root.isPlaying) {
				return false;
			}
		}
		// Under any mode, done also needs frame to reach totalFrames: with totalFrames 30, frame
		// 29 returns false.
		if(animDetail.frame < animDetail.totalFrames) {
			return false;
		}
		return true;
	}

	public float GetCurrentTotalFrame() {
		AnimationStateSM animDetail = root[playingAnim];
		return animDetail.totalFrames;
	}

	public float GetCurrentTotalTime() {
		AnimationStateSM animDetail = root[playingAnim];
		// Duration in seconds: 60 frames at 30 fps gives 2.
		return animDetail.totalFrames / animDetail.fps;
	}

	public float GetCurrentFrame() {
		AnimationStateSM animDetail = root[playingAnim];
		return animDetail.frame;
	}

	
	/// <summary>
	/// Sets the extra time span.
	/// </summary>
	/// <param name="func">Func.</param>
	public void SetExtraTimeSpan(Func<SMAnimExtender,float> func) {
		// Passing null turns the custom delta off, so Update falls back to Time.deltaTime.
		if(func != null) {
			timeExtraSpan = true;
			deltaTimeListener = func;
		} else {
			timeExtraSpan = false;
			deltaTimeListener = null;
		}
	}

	public void BakeFirstFrame() {
		if(root != null) {
			// Calls ForceAnimationEvent for the current clip at frame 0.
			root.ForceAnimationEvent(playingAnim,0);
		}
	}

	/// <summary>
	/// Triggers the delegate.
	/// 特殊アニメ用トリガーデリゲート
	/// タグは'&'で複数指定でき、パラメータは':'で区切ります
	/// </summary>
	/// <param name="triggerEvent">Trigger event.</param>
	private void TriggerDelegate(UserTriggerEvent triggerEvent){ 
		// Exact tags are compared with ==, parameterised tags with StartsWith, so "change:2"
		// matches the change branch. Each part is handled in turn.
		string[] tagList = triggerEvent.tag.Split(multiTag);
		foreach(string tag in tagList) {
			/// トリックアクションに特殊効果を発生させるデリゲート
			if(tag == "activate") {
				// The source is searched as a direct child named like the bone, then under the
				// bone transform, and finally as a clone from the pool that is tracked for
				// destruction.
				Transform source = base.gameObject.transform.Find(triggerEvent.boneName);
				if(source == null) {
					source = triggerEvent.boneTransform.Find(triggerEvent.boneName);
				}
				if(source == null) {
					GameObject go = null;
					if(animationPool != null) {
						go = animationPool.GetAnimation(triggerEvent.boneName);
					}
					if(go != null) {
						source = ((GameObject)Instantiate(go)).transform;
						if(source != null) {
							destroyList.Add(source.gameObject);
							// The prefab name replaces the "(Clone)" suffix that Instantiate adds,
							// so a later "deactivate" can find the object in activateList by bone
							// name.
							source.gameObject.name = go.name;
						}
					}
				}
				/// 指定のボーンを親に紐ずけ
				if(source != null) {
					// With worldPositionStays false the object keeps its local values relative to
					// the bone.
					source.SetParent(triggerEvent.boneTransform, false);
					source.gameObject.SetActive(true);
					// A prior deactivate record is cancelled instead of adding a new one, so
					// deactivate followed by activate leaves both lists as they were and OnDisable
					// does nothing for it.
					if(deactivateList.Contains(source.gameObject)) {
						deactivateList.Remove(source.gameObject);
					} else if(!activateList.Contains(source.gameObject)) {
						activateList.Add(source.gameObject);
					}
				}
			}
			/// 指定のアニメを終了してリソースに戻す
			else if(tag == "deactivate") {
				// Looks only among direct children, then in activateList by name.
				Transform target = base.gameObject.transform.Find(triggerEvent.boneName);
				if(target == null) {
					foreach(GameObject obj in activateList) {
						if(obj.name == triggerEvent.boneName) {
							target = obj.transform;
							break;
						}
					}
				}
				if(target != null) {
					target.gameObject.SetActive(false);
					// Moved back under this object so it no longer follows the bone.
					target.parent = base.gameObject.transform;
					// Mirrors the activate bookkeeping, so activate followed by deactivate leaves
					// both lists unchanged.
					if(activateList.Contains(target.gameObject)) {
						activateList.Remove(target.gameObject);
					} else if(!deactivateList.Contains(target.gameObject)) {
						deactivateList.Add(target.gameObject);
					}
				}
			}
			/// 実体生成する
			else if(tag.StartsWith("instantiate")) {
				// "instantiate:path" loads that Resources path and parents a clone under the
				// firing bone; a tag without a path does nothing.
				string[] param = tag.Split(tagSplitter);
				if(param.Length > 1) {
					GameObject loadRes = (GameObject)Resources.Load(param[1]);
					if(loadRes) {
						GameObject inst = (GameObject)Instantiate(loadRes);
						destroyList.Add(inst);
						inst.name = loadRes.name;
						inst.transform.SetParent(triggerEvent.boneTransform, false);
						inst.SetActive(true);
					}
				}
			}
			else if(tag.StartsWith("destroy")) {
				string[] param = tag.Split(tagSplitter);
				if(param.Length > 1) {
					// "destroy:name" destroys a direct child immediately; a bare "destroy"
					// destroys this whole GameObject.
					Transform child = gameObject.transform.Find(param[1]);
					if(child != null) {
						if(destroyList.Contains(child.gameObject)) {
							destroyList.Remove(child.gameObject);
						}
						Destroy(child.gameObject);
					}
				}else {
					Destroy(transform.gameObject);
				}
			}
			else if(tag.StartsWith("touch")) {
				string[] param = tag.Split(tagSplitter);
				// "touch:off" ends the wait and any other form starts it. Listeners get END or
				// START to match.
				if(param.Length > 1 && param[1] == "off") {
					touchWait = false;
				} else {
					touchWait = true;
				}
				// 登録時にエラーが出るのを防ぐため
				if(touchListenerList.Count > 0) {
					foreach(ISMAnimExtenderTouchWaitEventListener listener in touchListenerList) {
						listener.OnTouchWaitEvent(touchWait?EVENTTYPE.START:EVENTTYPE.END);
					}
				}
			}
			/// 有効なアニメのフレームを指定のフレームに移動する
			else if(tag.StartsWith("jump")) {
				string[] param = tag.Split(tagSplitter);
				int moveIndex;
				// "jump:12" sets frameInt to 12 on every enabled state; a non-numeric parameter is
				// ignored.
				if(param.Length > 1 && int.TryParse(param[1],out moveIndex)) {
					foreach(AnimationStateSM stateSM in root) {
						if(stateSM.enabled) {
							stateSM.frameInt = moveIndex;
						}
					}
				}
			}
			else if(tag == "next") {
				Next();
			}
			else if(tag.StartsWith("change")) {
				string[] param = tag.Split(tagSplitter);
				int newIndex;
				// "change:2" plays clip 2 through Change, with the same range check.
				if(param.Length > 1 && int.TryParse(param[1],out newIndex)) {
					Change (newIndex);
				}
			}
			else if(tag == "fadeout") {
				if(fadeoutListenerList.Count > 0) {
					foreach(ISMAnimExtenderFadeoutEventListener listener in fadeoutListenerList) {
						listener.OnFadeoutEvent();
					}
				}
			}
			else if(tag.StartsWith("layer")) {
				string[] param = tag.Split(tagSplitter);
				int layerIndex;
				if(param.Length > 1) {
					// A number is used as the layer index. Otherwise the name is looked up, and
					// since NameToLayer returns -1 for unknown names, the layer stays unchanged.
					if(int.TryParse(param[1],out layerIndex)) {
						gameObject.layer = layerIndex;
					} else {
						layerIndex = LayerMask.NameToLayer(param[1]);
						if(layerIndex >= 0) {
							gameObject.layer = layerIndex;
						}
					}
				}
			}
			else if(tag.StartsWith("sound")) {
				if(soundPlayer != null) {
					string[] param = tag.Split(tagSplitter);
					// "sound:play:a:b" sends ["a", "b"]. At least one item must follow the verb,
					// and verbs other than play and stop are ignored.
					if(param.Length > 2) {
						string[] request = new string[param.Length-2];
						Array.Copy(param,2,request,0,request.Length);
						if(param[1] == "play") {
							soundPlayer.PlaySound(request);
						} else if(param[1] == "stop") {
							soundPlayer.StopSound(request);
						}
					}
				}
			}
			else if(tag.StartsWith("attach")) {
				string[] param = tag.Split(tagSplitter);
				if(param.Length > 1) {
					// Finds a scene object by name. Its original parent and local transform are
					// recorded only on the first attach, so repeated attaches keep the earliest
					// state.
					GameObject beforeParent = GameObject.Find(param[1]);
					if(beforeParent) {
						if(!attachObjectDictionary.ContainsKey(beforeParent)) {
							attachObjectDictionary.Add(beforeParent, new AttachTransform(beforeParent.transform));
						}
						// Assigning parent keeps the object's world position.
						beforeParent.transform.parent = triggerEvent.boneTransform;
					}
				}
			}
			else if(tag.StartsWith("detach")) {
				string[] param = tag.Split(tagSplitter);
				if(param.Length > 1) {
					// A named detach searches only direct children of the bone. Recorded objects
					// return to their recorded state; unrecorded ones are moved to the scene root.
					Transform beforeParent = triggerEvent.boneTransform.Find(param[1]);
					if(beforeParent) {
						if(attachObjectDictionary.ContainsKey(beforeParent.gameObject)) {
							AttachTransform attach = attachObjectDictionary[beforeParent.gameObject];
							attach.Copy(beforeParent);
							attachObjectDictionary.Remove(beforeParent.gameObject);
						} else {
							beforeParent.parent = null;
						}
					}
				} else {
					// A bare "detach" restores every recorded object and clears the record.
					foreach(GameObject go in attachObjectDictionary.Keys) {
						AttachTransform attach = attachObjectDictionary[go];
						attach.Copy(go.transform);
					}
					attachObjectDictionary.Clear();
				}
			}
			else if(tag.StartsWith("collider")) {
				string[] param = tag.Split(tagSplitter);
				// "collider:off" stops click polling, and any other form starts it.
				if(param.Length > 1 && param[1] == "off") {
					touchCollider = false;
				} else {
					touchCollider = true;
				}
			}
			else if(tag.StartsWith("parent")) {
				string[] param = tag.Split(tagSplitter);
				if(param.Length > 1) {
					// Reparents this whole object under a scene object. This is not recorded, so
					// OnDisable does not revert it.
					GameObject parent = GameObject.Find(param[1]);
					if(parent) {
						gameObject.transform.parent = parent.transform;
					}
				}
			}
			else if(tag.StartsWith("shader")) {
				string[] param = tag.Split(tagSplitter);
				if(param.Length > 1) {
					// Unknown shader names are ignored. The swap targets the bone that fired the
					// trigger and, without force, changes only its trigger frames.
					Shader shader = Shader.Find(param[1]);
					if(shader != null) {
						ChangeBoneShader(triggerEvent.boneAnimation,triggerEvent.boneNodeIndex,shader);
					}
				}
			}
			else {
				Debug.LogError("unknown trigger:" + tag);
			}
		}
	}

	public static int GetBoneNodeIndex(BoneAnimation boneAnimation, string boneName) {
		// Linear search by name. The -1 returned for a missing bone makes the index-based
		// overloads do nothing.
		foreach(AnimationBone item in boneAnimation.mBoneSource) {
			if(item.boneName == boneName) {
				return item.boneNodeIndex;
			}
		}
		Debug.Log ("unknown boneName :" + boneName);
		return -1;
	}

	public static Transform GetBoneNodeTransform(BoneAnimation boneAnimation, string boneName) {
		// Returns null when no bone has that name.
		foreach(AnimationBone item in boneAnimation.mBoneSource) {
			if(item.boneName == boneName) {
				return item.boneTransform;
			}
		}
		return null;
	}

	/// <summary>
	/// Reverts the bone shader.
	/// </summary>
	/// <param name="boneAnimation">Bone animation.</param>
	/// <param name="boneName">Bone name.</param>
	/// <param name="force">If set to <c>true</c> force.</param>
	public static void RevertBoneShader(BoneAnimation boneAnimation, string boneName, bool force = false) {
		RevertBoneShader(boneAnimation,GetBoneNodeIndex(boneAnimation,boneName),force);
	}
	
	/// <summary>
	/// Reverts the bone shader.
	/// </summary>
	/// <param name="boneAnimation">Bone animation.</param>
	/// <param name="boneNodeIndex">Bone node index.</param>
	/// <param name="force">If set to <c>true</c> force.</param>
	public static void RevertBoneShader(BoneAnimation boneAnimation, int boneNodeIndex, bool force = false) {
		// A missing bone, or one without a material, leaves everything unchanged.
		if(boneNodeIndex < 0) {
			return;
		}
		AnimationBone boneSource = boneAnimation.mBoneSource[boneNodeIndex];
		if(boneSource.materialIndex < 0) {
			return;
		}
		// Each trigger frame that sets this bone to its current material is rewritten to that
		// frame's original material. The last such frame decides originalIndex.
		int originalIndex = boneSource.materialIndex;
		for(int i = 0;i < boneAnimation.triggerFrames.Length;i++) {
			TriggerFrameBone triggerFrameBone = boneAnimation.triggerFrames[i].GetTriggerFrameBone(boneNodeIndex);
			if(triggerFrameBone != null && triggerFrameBone.triggerEventTypes.Contains(TriggerFrameBone.TRIGGER_EVENT_TYPE.ChangeMaterial) && triggerFrameBone.materialIndex == boneSource.materialIndex) {
				originalIndex = triggerFrameBone.originalMaterialIndex;
				// 元に戻している
				boneAnimation.triggerFrames[i].AddTriggerFrameBoneMaterialChangeNew(boneNodeIndex,triggerFrameBone.originalMaterialIndex);
			}
		}
		// force applies the result now and rebuilds the mesh; without it the change takes effect
		// only when trigger frames play.
		if(force) {
			boneSource.materialIndex = originalIndex;
			boneAnimation.GenerateMesh();
		}
	}

	public static void ChangeBoneShader(BoneAnimation boneAnimation, string boneName, string shaderName, bool force = false) {
		ChangeBoneShader(boneAnimation,GetBoneNodeIndex(boneAnimation,boneName),shaderName,force);
	}

	/// <summary>
	/// Changes the bone shader.
	/// </summary>
	/// <param name="boneAnimation">Bone animation.</param>
	/// <param name="boneNodeIndex">Bone node index.</param>
	/// <param name="shaderName">Shader name.</param>
	public static void ChangeBoneShader(BoneAnimation boneAnimation, int boneNodeIndex, string shaderName, bool force = false) {
		Shader replaceShader = Shader.Find(shaderName);
		ChangeBoneShader(boneAnimation,boneNodeIndex,replaceShader,force);
	}
	/// <summary>
	/// 指定のボーンに対して、シェーダーを差し替えたマテリアルで表示するように介入する
	/// ボーン登録の基礎情報はアニメに記録されているため、書き換えるとアニメ実行前は元に戻せなくなる
	/// 予め介入したい状態でアニメを作成するか、アニメ自体に記録するイベントタグを使用する
	/// </summary>
	/// <param name="boneAnimation">Bone animation.</param>
	/// <param name="boneNodeIndex">Bone node index.</param>
	/// <param name="replaceShader">Replace shader.</param>
	/// <param name="force">If set to <c>true</c> force.</param>
	public static void ChangeBoneShader(BoneAnimation boneAnimation, int boneNodeIndex, Shader replaceShader, bool force = false) {
		if(boneNodeIndex < 0) {
			return;
		}
		AnimationBone boneSource = boneAnimation.mBoneSource[boneNodeIndex];
		if(boneSource.materialIndex < 0) {
			return;
		}
		Material original = boneAnimation.mMaterialSource[boneSource.materialIndex];
		// Nothing changes when the bone already uses the requested shader.
		if(original.shader != replaceShader) {
			Material boundShader = null;
			int boundShaderIndex = boneAnimation.mMaterialSource.Length-1;
			for(;boundShaderIndex >= 0;boundShaderIndex--) {
				Material target = boneAnimation.mMaterialSource[boundShaderIndex];
				// Reuses a variant whose name starts with the original's and ends with "_" plus
				// the shader name, searching from the end of the array.
				if(target.name.StartsWith(original.name) && target.name.EndsWith("_" + replaceShader.name)) {
					boundShader = target;
					break;
				}
			}
			if(boundShader == null) {
				// Instantiate names a clone of "Body" as "Body(Clone)", so with shader "Unlit" the
				// variant becomes "Body(Clone)_Unlit", which the search above finds on the next
				// call.
				boundShader = (Material)Instantiate(original);
				boundShader.name = boundShader.name + "_" + replaceShader.name;
				boundShader.shader = replaceShader;
				List<Material> newMatSource = new List<Material>(boneAnimation.mMaterialSource);
				newMatSource.Add(boundShader);
				boneAnimation.mMaterialSource = newMatSource.ToArray();
				boundShaderIndex = boneAnimation.mMaterialSource.Length-1;
			}
			// Trigger frames that set this bone to its original material are redirected to the
			// variant's index.
			for(int i = 0;i < boneAnimation.triggerFrames.Length;i++) {
				TriggerFrameBone triggerFrameBone = boneAnimation.triggerFrames[i].GetTriggerFrameBone(boneNodeIndex);
				if(triggerFrameBone != null && triggerFrameBone.triggerEventTypes.Contains(TriggerFrameBone.TRIGGER_EVENT_TYPE.ChangeMaterial) && triggerFrameBone.materialIndex == boneSource.materialIndex) {
					boneAnimation.triggerFrames[i].AddTriggerFrameBoneMaterialChangeNew(boneNodeIndex,boundShaderIndex);
				}
			}
			if(force) {
				boneSource.materialIndex = boundShaderIndex;
				boneAnimation.GenerateMesh();
			}
		}
	}

	/// <summary>
	/// Gets the bone name list.
	/// シンボリックに指定できるボーン名のリストを取得する
	/// スクリプト化の参考にできる場合もある
	/// </summary>
	/// <returns>The bone name list.</returns>
	/// <param name="boneAnimation">Bone animation.</param>
	public static List<string> GetBoneNameList(BoneAnimation boneAnimation) {
		List<string> boneList = new List<string>();
		// One entry per bone source, in source order.
		foreach(AnimationBone item in boneAnimation.mBoneSource) {
			boneList.Add(item.boneName);
		}
		return boneList;
	}

	/// <summary>
	/// START when a touch wait begins, TOUCH when input ends it, END when "touch:off" fires.
	/// </summary>
	public enum EVENTTYPE {
		START,
		TOUCH,
		END
	}

	/// <summary>
	/// attach前の親とローカル座標を保持し、元に戻す
	/// </summary>
	private class AttachTransform {
		/// <summary>
		/// Snapshot of an attached object. Copy restores the parent first because the local values
		/// are relative to it.
		/// </summary>
		private Transform parent;
		private Vector3 localPosition;
		private Quaternion localRotation;
		private Vector3 localScale;
		public AttachTransform(Transform src) {
			parent = src.parent;
			localPosition = src.localPosition;
			localRotation = src.localRotation;
			localScale = src.localScale;
		}
		public void Copy(Transform dst) {
			// Objects carrying a BoneAnimation are left unchanged while AnimationManager.Exists is
			// false.
			if(dst.gameObject.GetComponent<BoneAnimation>() && !AnimationManager.Exists) {
				return;
			}
			dst.parent = parent;
			dst.localPosition = localPosition;
			dst.localRotation = localRotation;
			dst.localScale = localScale;
		}
	}
}
