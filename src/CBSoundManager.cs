/*
 * Drives game audio through the EazyTools SoundManager: one background-music track held in
 * musicAudioControl, plus effects looked up in the AudioControls array by SoundAssetType. Update
 * polls the music each frame. When the clip has stopped, or is within the last half percent of its
 * length, Update starts the clip from GetCurrentStateAudioClip. Each play call stores the returned
 * Audio handle in the matching control, and Pause and Stop read it later. The enable and disable
 * methods switch the library's global volumes between 0 and 1.
 */
using System;
using UnityEngine;
using EazyTools.SoundManager;

[System.Serializable]
public class CBSoundManager : MonoBehaviour
{
	/// <summary>
	/// Each value is used as an index into AudioControls, so the array must follow this order and
	/// hold at least five entries.
	/// </summary>
	public enum SoundAssetType
	{
		ButtonClick = 0,
		Step = 1,
		GameOver = 2,
		BrockenBottle = 3,
		CarCrash = 4

	}

	public SampleBaseControls musicAudioControl;
	public AudioControls[] AudioControls;

	void Update() {
		if (musicAudioControl.audio == null) {
			return;
		}

		if(musicAudioControl.isEnd()){
			return;
		}

		float time = 0;
		if (musicAudioControl.audio.audioSource != null)
		{
			// Progress through the clip as a fraction from 0 to 1; for example, 29.85 s into a 30
			// s clip gives 0.995, which starts the next clip below.
			time = musicAudioControl.audio.audioSource.time / musicAudioControl.audio.audioSource.clip.length;
		}

		if(!musicAudioControl.audio.playing || (musicAudioControl.audio.playing && time >= 0.995f))
		{
			var clip = musicAudioControl.GetCurrentStateAudioClip();
				int id = SoundManager.PlayMusic(clip,1,false,true,0,0,0,true);
				musicAudioControl.audio = SoundManager.GetAudio(id);
		}
	}

    //play background sound
    public void PlayMusic()
    {
		// A paused track resumes where it stopped. Otherwise, including when no track has been
		// started yet, the start clip is played and its handle is stored.
		if(musicAudioControl.audio != null && musicAudioControl.audio.paused){
			musicAudioControl.audio.Resume();
		}else{
			var clip = musicAudioControl.GetStartAudioClip();
			int id = SoundManager.PlayMusic(clip,1,false,true);
			musicAudioControl.audio = SoundManager.GetAudio(id);
        }
	}

    //stop game background sound
    public void EndMusic()
    {
		if (musicAudioControl.audio.playing) {
			musicAudioControl.audio.Stop();
		}
		// After the current track is stopped, the stop clip becomes the handle that Update polls.
		var clip = musicAudioControl.GetStopAudioClip ();
		int id = SoundManager.PlayMusic (clip, 1, false, false, 0, 0, -1);
		musicAudioControl.audio = SoundManager.GetAudio (id);
	}

    public void PlaySoundFx(SoundAssetType soundType)
    {
		int index = (int)soundType;
		AudioControls control = AudioControls [index];

		int id = SoundManager.PlaySound (control.audioclip, 1);
			AudioControls [index].audio = SoundManager.GetAudio (id);
		
    }

	public void PlayUISound(SoundAssetType soundType)
	{
		int index = (int)soundType;
		AudioControls control = AudioControls [index];

		int id = SoundManager.PlayUISound (control.audioclip);
		AudioControls [index].audio = SoundManager.GetAudio (id);

	}

	public void Pause(SoundAssetType soundType)
	{
		int index = (int)soundType;
		AudioControls control = AudioControls [index];

		if (control.audio == null) {
			return;
		}

		if (!control.audio.paused) {
			control.audio.Pause ();
		}
	}

	public void PauseMusic()
	{
		SoundManager.PauseAllMusic ();
	}

	/// <summary>
	/// Stops a sound that is playing or paused.
	/// </summary>
	public void Stop(SoundAssetType soundType)
	{
		int index = (int)soundType;
		AudioControls control = AudioControls [index];

		if (control.audio == null) {
			return;
		}

		if (control.audio.playing || control.audio.paused) {
			control.audio.Stop ();
		}
	}

	/// <summary>
	/// Stops all sound files
	/// </summary>
	public void StopAll()
	{
		SoundManager.StopAll ();
	}

	/// <summary>
	/// Stops all music over a specified fade out time
	/// </summary>
	public void StopMusic(float fadeOutSec)
	{
		SoundManager.StopAllMusic (fadeOutSec);
	}

	public Boolean isSFXEnabled()
	{
		// Only the effects volume is tested, and it must be exactly 1; EnableSFX and DisableSFX
		// set it together with the UI-sound volume.
		return SoundManager.globalSoundsVolume == 1.0f;
	}

	public void EnableSFX()
	{
		SoundManager.globalSoundsVolume = 1.0f;
		SoundManager.globalUISoundsVolume = 1.0f;
	}

	public void DisableSFX()
	{
		SoundManager.globalSoundsVolume = 0.0f;
		SoundManager.globalUISoundsVolume = 0.0f;
	}


	public Boolean isMusicEnabled()
	{
		return SoundManager.globalMusicVolume == 1.0f;
	}

	public void EnableMusic()
	{
		SoundManager.globalMusicVolume = 1.0f;
	}

	public void DisableMusic()
	{
		SoundManager.globalMusicVolume = 0.0f;
	}


}
