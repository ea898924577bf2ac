/*
 * Plays the music clip or an indexed clip through the static SoundManager and stores the returned
 * Audio on that AudioControls entry. Music is switched on or off by setting the global music
 * volume to 1 or 0.
 */
using UnityEngine;
using EazyTools.SoundManager;

public class BSoundManager : MonoBehaviour
{
	public AudioControls musicAudioControl;
	/// <summary>
	/// Indexes come from callers of PlayAmbient and PlaySoundFx, and an index outside the array
	/// throws IndexOutOfRangeException.
	/// </summary>
	public AudioControls[] AudioControls;

	public void PlayMusic(float volume)
	{
		int id = SoundManager.PlayMusic(musicAudioControl.audioclip, volume, true, false);
		musicAudioControl.audio = SoundManager.GetAudio(id);
	}

	// The ambient loop plays beside the music and does not stop it.
	public void PlayAmbient(int index)
	{
		AudioControls control = AudioControls[index];
		int id = SoundManager.PlayMusic(control.audioclip, 1f, true, false, 0f, 0f, 0f, true);
		AudioControls[index].audio = SoundManager.GetAudio(id);
	}

	public void PlaySoundFx(int index)
	{
		AudioControls control = AudioControls[index];
		int id = SoundManager.PlaySound(control.audioclip, 1);
		AudioControls[index].audio = SoundManager.GetAudio(id);
	}

	public void StopAll()
	{
		SoundManager.StopAll();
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
