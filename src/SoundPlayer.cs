/*
 * Plays music on one AudioSource and effects on a pool of AudioSources added to this GameObject,
 * some of them held under slot names. Mute flags come from saved settings and from events and
 * apply to the whole pool, and looping effects stop on the loading-scene event. Music changes fade
 * out, swap the clip and fade back in through LeanTween, and Update keeps the object at an
 * attached Transform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundPlayer : Crl<SoundPlayer> {

	public AudioSource music;
	public AudioSource sound;
	public AudioClip ambient;
	public AudioClip bg;
	public AudioClip clickSound;

	Transform attachTarget;
	bool isMuteSound;
	bool isMuteMusic;

	List<AudioSource> listSound = new List<AudioSource>();
	Dictionary<string, AudioSource> dicSlot = new Dictionary<string, AudioSource>();

	/// <summary>
	/// Until bootstrap loading is done, Start only schedules itself to run again, so events and
	/// saved mute flags are applied once, after loading.
	/// </summary>
	void Start () {
		if (!GlobalController.Ins.IsBootStrapLoaded) {
			GlobalController.Ins.AddOnBootStrapLoaded (() => {
				Start();
			});
			return;
		}
		Evt.Ins.AutoRegister (ZMCConst.GameEvent.IsMuteMusic.ToString(), IsMuteMusic, this.gameObject);
		Evt.Ins.AutoRegister (ZMCConst.GameEvent.IsMuteSound.ToString(), IsMuteSound, this.gameObject);
		Evt.Ins.AutoRegister(ZMCConst.GameEvent.OnLoadingScene.ToString(), OnLoadingScene, this.gameObject);
		Evt.Ins.AutoRegister(ZMCConst.GameEvent.Input_ClickButton.ToString(), OnClickButton, this.gameObject);
		IsMuteMusic (PlayerSave.Ins.GetIsMuteMusic());
		IsMuteSound (PlayerSave.Ins.GetIsMuteSound());
	}
	void OnClickButton(object obj) {
		this.sound.PlayOneShot (this.clickSound);
	}

	/// <summary>
	/// Every slot source also comes from listSound, so a source can appear twice, and it is then
	/// muted or stopped twice.
	/// </summary>
	List<AudioSource> GetAllAudioSource() {
		List<AudioSource> allAudioSource = new List<AudioSource> (this.listSound);
		foreach( var item in this.dicSlot) {
			allAudioSource.Add (item.Value);
		}
		return allAudioSource;
	}

	void OnLoadingScene(object obj) {
		StopAllLoopSoundFx ();
	}

	void StopAllLoopSoundFx() {
		List<AudioSource> allAudioSource = GetAllAudioSource ();
		foreach ( AudioSource audioSource in allAudioSource ){
			if ( audioSource.loop ) {
				audioSource.Stop ();
			}
		}
	}
	void IsMuteMusic(object obj) {
		bool isMute = (bool)obj;
		this.music.mute = isMute;
		this.isMuteMusic = isMute;
	}
	public int PlaySoundCanNotBeOverride( AudioClip clip, bool loop = false) {
		return 0;
	}

	/// <summary>
	/// Picks a source in this order: the one held by slot, a pooled one already holding clip, an
	/// idle non-looping one, or a new component. For example, two calls with clip A and no slot
	/// first create a source, then stop and replay that same source. A new slot keeps its chosen
	/// source from then on.
	/// </summary>
	public void PlaySoundCanbeOverride( AudioClip clip, bool loop = false, string slot = "" ) {
		AudioSource audioSource = null;
		bool createSlot = false;
		if ( slot != string.Empty ) {
			audioSource = FindExistAudioSourceBySlot (slot);
			if (audioSource == null ) {
				createSlot = true;
			}
		}

		if ( audioSource == null ) {
			audioSource = FindExistAudioSourceByClip(clip);
		}

		if ( audioSource != null ) {
			audioSource.Stop();
		} else {
			audioSource = FindEmptyAudioSource();
			if ( audioSource == null ) {
				audioSource = CreateAudioSource();
				this.listSound.Add ( audioSource );
			}
		}
		if ( createSlot ) {
			this.dicSlot.Add (slot, audioSource);
		}
		audioSource.clip = clip;
		audioSource.loop = loop;
		// Mute is applied on each play, and by IsMuteSound to every source.
		audioSource.mute = this.isMuteSound;
		audioSource.Play ();
		if ( slot != string.Empty ) {
			this.dicSlot[slot] = audioSource;
		}
	}
	AudioSource FindExistAudioSourceByClip( AudioClip clip ) {
		foreach ( AudioSource audioSource in this.listSound ) {
			if ( audioSource.clip == clip ) {
				return audioSource;
			}
		}
		return null;
	}
	AudioSource FindExistAudioSourceBySlot( string slot ) {
		AudioSource audioSource = null;
		this.dicSlot.TryGetValue(slot, out audioSource);
		return audioSource;
	}

	/// <summary>
	/// Stopped looping sources do not count as free, so they are reused only when found by slot or
	/// by clip.
	/// </summary>
	AudioSource FindEmptyAudioSource() {
		foreach ( var item in this.listSound ) {
			if ( !item.loop && !item.isPlaying ) {
				return item;
			}
		}
		return null;
	}

	AudioSource CreateAudioSource() {
		return this.gameObject.AddComponent<AudioSource> ();
	}

	public void StopSound( AudioClip clip ) {
		AudioSource audioSource = FindExistAudioSourceByClip(clip);
		if ( audioSource != null ) {
			audioSource.Stop();
		}
	}

	void IsMuteSound(object obj) {
		bool isMute = (bool)obj;
		this.sound.mute = isMute;
		this.isMuteSound = isMute;
		foreach ( AudioSource audioSource in GetAllAudioSource () ) {
			audioSource.mute = isMute;
		}
	}
	public void PlayAmbient() {
		TransitionMusic(0.5f, () =>{
			this.music.clip = ambient;
			this.music.Play ();
		});
	}
	public void PlayBG() {
		TransitionMusic(0.5f, () =>{
			this.music.clip = bg;
			this.music.Play ();
		});
	}

	/// <summary>
	/// Fades the music volume from 1 to 0 over time, runs act, then fades back from 0 to 1. With
	/// 0.5 the whole change takes one second and ends at full volume, whatever the volume was
	/// before.
	/// </summary>
	void TransitionMusic( float time, Action act) {
		LeanTween.value (1, 0, time).setOnUpdate (SetCurrentVolumeMusicVolume).setOnComplete (() => {
			act.Invoke();
			LeanTween.value (0, 1, time).setOnUpdate (SetCurrentVolumeMusicVolume);
		});
	}

	void SetCurrentVolumeMusicVolume(float value) {
		this.music.volume = value;
	}

	public void AttachTo(Transform targetTF) {
		this.attachTarget = targetTF;
	}

	/// <summary>
	/// Moves to the target's position every frame while attachTarget is set.
	/// </summary>
	void Update () {
		if ( this.attachTarget != null) {
			this.transform.position = this.attachTarget.position;
		}
	}
}
