/*
 * Plays music and sound effects on two AudioSources that it adds to its own GameObject: index 0
 * for BGM and 1 for SE. PlayBGM and PlaySE only queue requests per bank. Update starts the queued
 * requests and clears the queues each frame. Mute, stop and the fade-out coroutine act on the BGM
 * source directly, and the fadeout slot lets a new PlayBGM cancel a fade in progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
	private enum BANK
	{
		BGM,
		SE,
		NUM
	}

	private class PlayRequest
	{
		public BANK bank;
		public int id;
		public float vol;
		public bool loop;
		public PlayRequest( BANK bank, int id, float vol, bool loop )
		{
			this.bank = bank;
			this.id = id;
			this.vol = vol;
			this.loop = loop;
		}
	}

	public List<AudioClip> audioClipList;
	public float bgmVol = 0.8f;
	public float seVol = 0.9f;

	AudioSource[] audioSourceArray = new AudioSource[2]; //!< 0:BGM, 1:SE
	bool[] mute = new bool[2];
	IEnumerator[] fadeout = new IEnumerator[2];

	Dictionary<BANK, List<PlayRequest>> playRequestDictionary = new Dictionary<BANK, List<PlayRequest>>();

	public void Awake()
	{
		for( int i=0; i<audioSourceArray.Length; ++i )
		{
			audioSourceArray[i] = gameObject.AddComponent<AudioSource>();
			mute[i] = false;
		}

		// GetValues also yields NUM, so a third list is created; nothing shown ever adds to it.
		foreach( BANK bank in System.Enum.GetValues(typeof(BANK)) )
		{
			playRequestDictionary.Add(bank, new List<PlayRequest>());
		}
	}

	public void Update()
	{
		foreach( BANK bank in System.Enum.GetValues(typeof(BANK)) )
		{
			List<PlayRequest> list = playRequestDictionary[bank];
			foreach( PlayRequest req in list )
			{
				// Looping requests always go to the BGM source. When BGM is muted the clip is
				// still assigned, so a later MuteBGM(false) starts it.
				if(req.loop)
				{
					audioSourceArray[0].clip = audioClipList[req.id];
					audioSourceArray[0].loop = true;
					audioSourceArray[0].volume = req.vol;
					if(!mute[0])
					{
						audioSourceArray[0].Play();
					}
				}
				else
				{
					// Non-looping requests, including BGM requested with loop false, play as
					// one-shots on their bank's source; a muted bank drops them.
					if(mute[(int)req.bank])
						continue;
					audioSourceArray[(int)req.bank].volume = req.vol;
					audioSourceArray[(int)req.bank].PlayOneShot(audioClipList[req.id]);
				}
			}
			list.Clear();
		}
	}

	public void MuteBGM( bool on )
	{
		if( mute[0] == on )
			return;
		mute[0] = on;
		if( audioSourceArray[0].clip != null )
		{
			if( !on )
				audioSourceArray[0].Play();
			else
				audioSourceArray[0].Stop();
		}
	}
	public void PlayBGM( int clip, bool loop = true )
	{
		if( 0<=clip && clip<audioClipList.Count && audioClipList[clip]!=null )
		{
			if(fadeout[0]!=null){
				StopCoroutine(fadeout[0]);
				fadeout[0]=null;
				audioSourceArray[0].volume = bgmVol;
			}
			if(audioSourceArray[0].clip == audioClipList[clip] && audioSourceArray[0].isPlaying)
			{
				if(fadeout[0]!=null){
					StopCoroutine(fadeout[0]);
					fadeout[0]=null;
				}
				return;
			}
			List<PlayRequest> list = playRequestDictionary[BANK.BGM];
			PlayRequest req;
			// Only one BGM request waits at a time. A later call overwrites the pending request's
			// clip and loop but keeps its volume.
			if( list.Count > 0 )
			{
				req = list[0];
				req.id = clip;
				req.loop = loop;
			}
			else
			{
				req = new PlayRequest(BANK.BGM, clip, bgmVol, loop);
				list.Add(req);
			}
		}
	}

	public void MuteSE( bool on )
	{
		// This blocks new effects only; one-shots already playing finish.
		mute[1] = on;
	}
	public void PlaySE( int clip )
	{
		if( 0<=clip && clip<audioClipList.Count && audioClipList[clip]!=null )
		{
			List<PlayRequest> list = playRequestDictionary[BANK.SE];
			// The same clip queued twice in one frame plays only once.
			foreach(PlayRequest r in list)
			{
				if( r.id == clip )
					return;
			}

			PlayRequest req = new PlayRequest(BANK.SE, clip, seVol, false);
			list.Add(req);
		}
	}
	public void StopBGM()
	{
		audioSourceArray[(int)BANK.BGM].Stop();
		playRequestDictionary[BANK.BGM].Clear();
	}
	public void FadeoutBGM( float term = 1.0f )
	{
		playRequestDictionary[BANK.BGM].Clear();
		fadeout[0] = CoFadeOutBGM(BANK.BGM, term);
		StartCoroutine(fadeout[0]);
	}
	private IEnumerator CoFadeOutBGM( BANK bank, float term )
	{
		float time = term;
		float startVol = audioSourceArray[(int)bank].volume;
		do
		{
			time -= Time.deltaTime;
			// The volume falls linearly. With term 1.0 and a start volume of 0.8, after 0.25 s it
			// is 0.8 * 0.75 / 1 = 0.6. Max clamps the last step to 0.
			float vol = startVol * Mathf.Max(time, 0f) / term;
			audioSourceArray[(int)bank].volume = vol;
			yield return new WaitForEndOfFrame();
		} while(time>0);
		audioSourceArray[(int)bank].Stop();
		fadeout[(int)bank] = null;
	}
}
