using UnityEngine;

public class MusorkaAnimEvents : MonoBehaviour {
    public ParticleSystem particle;
    public AudioClip musorkaDown;
    public AudioSource  mainAudioSource;
    // Use this for initialization
    void Start () {
        // Replaces any source assigned in the Inspector. An event firing before Start uses the old
        // value.
        mainAudioSource = gameObject.AddComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void PlayPuffParitcle ()
    {
        mainAudioSource.clip = musorkaDown;
        mainAudioSource.Play();
        // Stopping first restarts the effect from the beginning even if it is still playing.
        particle.Stop();
        particle.Play();
    }
}
