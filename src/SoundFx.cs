/*
 * Plays one AudioSource and keeps its mute and volume in step with the saved setting and with the
 * sound events registered in Start. SetOnEnd calls an action once one clip length has passed.
 */
using System;
using System.Collections;
using UnityEngine;
public class SoundFx : MonoBehaviour {
	public AudioSource audioSource;
	[HideInInspector]
	public bool isMuted;
	IEnumerator routinWaitForEndClip;
	void Start () {
		IsMuteSound (PlayerSave.Ins.GetIsMuteSound());
		Evt.Ins.AutoRegister (ZMCConst.GameEvent.OnChangeSoundVolume.ToString(), OnChangeSoundVolume, this.gameObject);
		Evt.Ins.AutoRegister (ZMCConst.GameEvent.IsMuteSound.ToString(), IsMuteSound, this.gameObject);

	}
	void IsMuteSound(object obj){
		bool isMuted = (bool)obj;
		this.audioSource.mute = isMuted;
		this.isMuted = isMuted;
	}
	/// <summary>
	/// The stored mute flag is applied again after the volume changes.
	/// </summary>
	void OnChangeSoundVolume(object obj){
		this.audioSource.volume = (float)obj;
		IsMuteSound (this.isMuted);
	}

	/// <summary>
	/// A looping source that is already playing keeps going; any other source restarts.
	/// </summary>
	public void Play() {
		if (this.audioSource.loop && this.audioSource.isPlaying) {
			return;
		}
		this.audioSource.Play ();
	}

	public void Stop() {
		this.audioSource.Stop ();
	}

	/// <summary>
	/// Only the latest action waits, because any pending wait is stopped first. The wait lasts the
	/// full clip length from this call, wherever playback is.
	/// </summary>
	public void SetOnEnd(Action onEnd) {
		if (this.routinWaitForEndClip != null) {
			StopCoroutine (this.routinWaitForEndClip);
		}
		this.routinWaitForEndClip = WaitForEndClip (this.audioSource.clip.length, onEnd);
		StartCoroutine (this.routinWaitForEndClip);
	}

	IEnumerator WaitForEndClip(float duration, Action onEnd){
		yield return new WaitForSeconds (duration);
		onEnd ();
	}
}
