/*
 * Scares a bird flock when this object enters a trigger named BirdsTrigger, and lands it again a
 * few seconds after the object leaves, talking to the landing-spot controller through SendMessage.
 * ScareBirds cancels any pending return and clears golubiCanComeback, so re-entering before the
 * delay ends drops the scheduled landing. The flag is checked again inside GolubiComeBack as a
 * second guard.
 */
using UnityEngine;

public class BorodachCollisionTriggers : MonoBehaviour {
	public bool birdsEnabled = true;

	private bool golubiCanComeback = false;
	private ActiveZone golubi_az;
	private GameObject landingSpotController;
	private AudioSource mainAudioSource;

	public AudioClip birdsScare;
	public AudioClip birdsLand;


	// Use this for initialization
	void Start () {
		mainAudioSource = GetComponent<AudioSource>();
		OnDeserialize();
	}

	private void OnDeserialize()
	{
		golubi_az = GameObject.Find("golubi_az").GetComponent<ActiveZone>();
		landingSpotController = GameObject.Find("LandingSpotController_home");

		if (!birdsEnabled) {
			// Transform.Find also finds inactive children, which GameObject.Find would miss, so
			// the flock can be switched off here whatever its current state.
			GameObject birdsFlock = GameObject.Find("GameStatic").transform.Find("birds_home_flock").gameObject;
			birdsFlock.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ScareBirds()
	{
		CancelInvoke ("GolubiComeBack");
		golubiCanComeback = false;
		landingSpotController.SendMessage("ScareAll");
		AudioSource audioSource = GameObject.Find("BirdsAudio_go").GetComponent<AudioSource>();
		audioSource.clip = birdsScare;
		audioSource.loop = false;
		audioSource.Play();
		// SendMessage carries one argument, so the three radii go in as one array. LandBirds sends
		// the same array with 0 in place of 5.
		float[] resetRadiuses = new float[]{5, 10, 15};
		landingSpotController.SendMessage("ResetBirdsSpeed", resetRadiuses);

		// Collision on golubi_az stays off until GolubiComeBack turns it on again.
		golubi_az.SetCollisionEnabled(false);
	}
	
	public void LandBirds()
	{
		CancelInvoke ("GolubiComeBack");
		float[] resetRadiuses = new float[]{0, 10, 15};
		landingSpotController.SendMessage("ResetBirdsSpeed", resetRadiuses);

		golubiCanComeback = true;
		// The landing is delayed by a random 2 to 4 seconds, for example 3.1.
		Invoke ("GolubiComeBack", Random.Range(2.0f, 4.0f));
	}

	void OnTriggerEnter (Collider other) {
		if ((other.gameObject.name == "BirdsTrigger") && birdsEnabled) {
			ScareBirds ();
		}
	}

	void OnTriggerExit (Collider other) {
		if ((other.gameObject.name == "BirdsTrigger") && birdsEnabled) {
			LandBirds ();
		}
	}

	void GolubiComeBack () {
		if (golubiCanComeback) {
			landingSpotController.SendMessage ("LandAll");
			golubi_az.SetCollisionEnabled(true);
		}
	}
}
