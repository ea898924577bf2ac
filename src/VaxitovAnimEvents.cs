/*
 * Plays footstep and attack clips through a single AudioSource added at Start. Assigning a clip
 * and calling Play restarts that source, so each new sound cuts off the previous one.
 */
using UnityEngine;

public class VaxitovAnimEvents : MonoBehaviour
{
	public AudioClip step1;
	public AudioClip step2;
	public AudioClip attack;

	private AudioSource mainAudioSource;

	void Start()
	{
		mainAudioSource = gameObject.AddComponent<AudioSource>();
	}

	void Attack()
	{
		mainAudioSource.clip = attack;
		mainAudioSource.Play();
	}

	void Footstep1()
	{
		mainAudioSource.clip = step1;
		mainAudioSource.Play();
	}

	void Footstep2()
	{
		mainAudioSource.clip = step2;
		mainAudioSource.Play();
	}
}
