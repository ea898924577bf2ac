/*
 * Pairs a clip with the Audio handle recorded when BSoundManager plays it.
 */
using System;
using UnityEngine;
using EazyTools.SoundManager;

[Serializable]
public class AudioControls
{
	public AudioClip audioclip;
	public Audio audio;
}
