/*
 * Holds start, loop and stop clips. Fetching the stop clip sets the flag that isEnd reports, and
 * fetching the start clip clears it again.
 */
using System;
using UnityEngine;
using EazyTools.SoundManager;

[Serializable]
public class SampleBaseControls
{
	public AudioClip startClip;
	public AudioClip loopClip;
	public AudioClip stopClip;
	public Audio audio;
	private bool end;

	public AudioClip GetStartAudioClip()
	{
		end = false;
		return startClip;
	}

	public AudioClip GetCurrentStateAudioClip()
	{
		return loopClip;
	}

	public AudioClip GetStopAudioClip()
	{
		end = true;
		return stopClip;
	}

	public bool isEnd()
	{
		return end;
	}
}
