/*
 * Holds one AudioSource per game sound, each set in the Inspector, and plays them when other
 * scripts ask; Utilities.GetAudioManager finds and caches this object. A one-shot sound just
 * restarts its source. A looped sound is switched through ToogleLoopSound. Music starts at full
 * volume in Start and can fade in or out over two seconds with iTween.
 */
using UnityEngine;
using System.Collections;

public class AudioManager : MonoBehaviour {
	[SerializeField] AudioSource			button;
	[SerializeField] AudioSource			drive;
	[SerializeField] AudioSource			legs;
	[SerializeField] AudioSource			jump;
	[SerializeField] AudioSource			horn;
	[SerializeField] AudioSource			heli;
	[SerializeField] AudioSource			sirene;
	[SerializeField] AudioSource			pling;
	[SerializeField] AudioSource			unlock;
	[SerializeField] AudioSource			fanfare;
	[SerializeField] AudioSource			present;
	[SerializeField] AudioSource			connect;
	[SerializeField] AudioSource			yaaay;
	[SerializeField] AudioSource			music;
	
	public AudioManager() {
	}
	
	public void PlayButtonSound() {
		button.Play();
	}
	public void PlayJumpSound() {
		jump.Play();
	}
	public void PlayHornSound() {
		horn.Play();
	}
	public void PlayPlingSound() {
		pling.Play();
	}
	public void PlayUnlockSound() {
		unlock.Play();
	}
	public void PlayFanfareSound() {
		fanfare.Play();
	}
	public void PlayPresentSound() {
		present.Play();
	}
	public void PlayConnectSound() {
		connect.Play();
	}
	public void PlayYaaaySound() {
		yaaay.Play();
	}
	public void PlayDriveSound(bool playBool) {
		ToogleLoopSound(drive, playBool);
	}
	public void PlayLegsSound(bool playBool) {
		ToogleLoopSound(legs, playBool);
	}
	public void PlayHeliSound(bool playBool) {
		ToogleLoopSound(heli, playBool);
	}
	public void PlaySireneSound(bool playBool) {
		ToogleLoopSound(sirene, playBool);
	}
	
	public void PlayMusic() {
		music.volume = 1f;
		music.Play();
	}
	/// <summary>
	/// Fading in restarts the clip and tweens the volume up to 1 from its current value. Fading out
	/// tweens it to 0 and then calls StopMusicAfterFade by name on this object.
	/// </summary>
	public void FadeMusic(bool fadeIn) {
		if(fadeIn) {
			music.Play();
			Hashtable _ht = new Hashtable();
			_ht.Add("volume", 1);
			_ht.Add("time", 2);
			iTween.AudioTo(music.gameObject, _ht);
		}
		else {
			Hashtable _ht = new Hashtable();
			_ht.Add("volume", 0);
			_ht.Add("time", 2);
			_ht.Add("oncomplete", "StopMusicAfterFade");
			_ht.Add("oncompletetarget", gameObject);
			iTween.AudioTo(music.gameObject, _ht);
		}
	}
	
	/// <summary>
	/// Mutes or unmutes every active AudioSource in the scene except the unlock and fanfare
	/// sources, so those two stay audible.
	/// </summary>
	public void MuteInUnlock(bool muteBool) {
		AudioSource[] _as = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		
		foreach (AudioSource _aSource in _as) {
			if(_aSource != unlock && _aSource != fanfare)
				_aSource.mute = muteBool;
		}
	}
	
	void Start() {
		PlayMusic();
	}
	void StopMusicAfterFade() {
		music.Stop();
	}
	
	
	
	/// <summary>
	/// On, it first stops any running volume tween, or a pending fade-out would pull the restored
	/// volume back to 0. Off fades to 0 over 0.2 s in real time, so it also finishes while time is
	/// scaled to zero. Stop is not called.
	/// </summary>
	void ToogleLoopSound(AudioSource audioSource, bool playBool) {
		if(playBool) {
			iTween.Stop(audioSource.gameObject);
			audioSource.volume = 1f;
			audioSource.Play();
		}
		else {
			Hashtable _ht = new Hashtable();
			_ht.Add("ignoretimescale", true);
			_ht.Add("volume", 0);
			_ht.Add("time", 0.2f);
			iTween.AudioTo(audioSource.gameObject, _ht);
		}
	}
}
