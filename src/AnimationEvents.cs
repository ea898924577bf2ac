/*
 * Plays footstep, bird and other sounds, switches which of the renderers furajka_na_golove and
 * furajka_v_rykah is visible, and starts particle systems and the musorka animator. None of its
 * private handlers is called inside the class, so they are reached by method name through Unity
 * messaging. Sounds is read at the fixed indices 2 and 20, so it needs at least 21 clips. Once
 * FlippedMusorka has run, OnDeserialize, which Start calls, can put the animator straight into its
 * flipped idle.
 */
using UnityEngine;

public class AnimationEvents : MonoBehaviour {
	public AudioClip step1;
	public AudioClip step2;
	public AudioClip birds;

	public AudioClip[] Sounds;
	/// <summary>
	/// Static, so all instances share one handler: the first Start looks it up and later instances
	/// reuse it.
	/// </summary>
	public static GameplayHandlers gameplayHandlers;

	public Renderer furajka_v_rykah;
	public Renderer furajka_na_golove;

	private bool musorka_flipping = false;

	public ParticleSystem spraypaint_particle;

	public GameObject stars_particle_container;

	public AudioSource mainAudioSource;

	// Use this for initialization
	void Start () {
		if (gameplayHandlers == null) {
			gameplayHandlers = GameObject.Find("GameplayManager").GetComponent<GameplayHandlers>();
		}
		OnDeserialize();
	}

	private void OnDeserialize()
	{
		// Restores the flipped idle only when FlippedMusorka has set the flag.
		if (musorka_flipping) {
			GameObject musorka = GameObject.Find("musorka_parent_offset/musorka");
			var animator = musorka.GetComponent<Animator>();
			animator.SetBool("flipped_idle", true);
		}
	}

	private void ShowFurajkaNaGolove() 
	{
		furajka_na_golove.enabled = true;
		furajka_v_rykah.enabled = false;
	}
	
	private void HideFurajkaNaGolove()
	{
		furajka_na_golove.enabled = false;
		furajka_v_rykah.enabled = true;
	}

	private void Footstep1()
	{
		mainAudioSource.clip = step1;
		mainAudioSource.Play();
	}

	private void Footstep2()
	{
		mainAudioSource.clip = step2;
		mainAudioSource.Play();
	}

	private void Birds()
	{
		mainAudioSource.clip = birds;
		mainAudioSource.Play();
	}

	private void FlippedMusorka()
	{
		// Index 20 requires Sounds to hold at least 21 entries.
		mainAudioSource.clip = Sounds[20];
		mainAudioSource.Play();

		GameObject musorka = GameObject.Find("musorka_parent_offset/musorka");
		var animator = musorka.GetComponent<Animator>();
		animator.SetBool("musorka_flipping", true);
		// Recorded so OnDeserialize can restore the flipped pose without playing the flip again.
		musorka_flipping = true;
	}

	private void PlayAudioClip(int num)
	{
		// PlayClipAtPoint plays on a temporary source at the camera, so it does not replace the
		// clip on mainAudioSource.
		AudioSource.PlayClipAtPoint(Sounds[num], Camera.main.transform.position);
	}

	private void PrigokVLuju()
	{
		mainAudioSource.clip = Sounds[2];
		mainAudioSource.Play();
		gameplayHandlers.ShowCarDirt();
	}

	private void PlaySprayparticleParitcle(int state)
	{
		// Only 1 starts the spray; every other value, 0 or anything else, stops it.
		if (state == 1) {
			spraypaint_particle.Play();
		} else {
			spraypaint_particle.Stop();
		}
	}

	private void PlayStarsParitcle()
	{
		// GetComponentsInChildren also returns a ParticleSystem on the container itself and, by
		// default, skips inactive children.
		ParticleSystem[] stars_particles = stars_particle_container.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem stars_particle in stars_particles) {
			stars_particle.Play();
		}
	}

}
