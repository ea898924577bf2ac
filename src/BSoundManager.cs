using UnityEngine;
using EazyTools.SoundManager;

public class BSoundManager : MonoBehaviour
{
	public AudioControls musicAudioControl;
	public AudioControls[] AudioControls;

	private AudioControls ambientControl;

	// The ambient clip is played again each time it ends.
	void Update()
	{
		if (ambientControl != null && !ambientControl.audio.playing)
		{
			int id = SoundManager.PlaySound(ambientControl.audioclip, 1);
			ambientControl.audio = SoundManager.GetAudio(id);
		}
	}

	public void PlayMusic(float volume)
	{
		int id = SoundManager.PlayMusic(musicAudioControl.audioclip, volume, true, false);
		musicAudioControl.audio = SoundManager.GetAudio(id);
	}

	public void PlayAmbient(int index)
	{
		PlaySoundFx(index);
		ambientControl = AudioControls[index];
	}

	public void PlaySoundFx(int index)
	{
		AudioControls control = AudioControls[index];
		int id = SoundManager.PlaySound(control.audioclip, 1);
		AudioControls[index].audio = SoundManager.GetAudio(id);
	}

	public void StopAll()
	{
		ambientControl = null;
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
