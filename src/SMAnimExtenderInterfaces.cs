/*
 * The listener, pool and sound-player interfaces that SMAnimExtender calls.
 */
using UnityEngine;

public interface ISMAnimExtenderTouchWaitEventListener {
	void OnTouchWaitEvent(SMAnimExtender.EVENTTYPE type);
}

public interface ISMAnimExtenderColliderEventListener {
	bool OnColliderEvent(string name);
}

public interface ISMAnimExtenderFadeoutEventListener {
	void OnFadeoutEvent();
}

public interface ISMAnimExtenderAnimationPool {
	GameObject GetAnimation(string name);
}

public interface ISMAnimExtenderSoundPlayer {
	/// <summary>
	/// Both sound calls take an array of names, so one call can start or stop several sounds.
	/// </summary>
	void PlaySound(string[] names);
	void StopSound(string[] names);
}
