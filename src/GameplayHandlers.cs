using UnityEngine;

public class GameplayHandlers : MonoBehaviour {
	public ArbuzState arbuzState;
	public ProdavshicaState prodavshicaState;

	// the level's audio, played when a saved game is loaded
	public AudioSource levelAudio;

	// the car's dirt, hidden until ShowCarDirt
	public GameObject carDirt;

	private GameplayManager gameplayManager;

	void Start() {
		gameplayManager = GetComponent<GameplayManager>();
	}

	// the hero's opening phrase, then normal play
	public void EntryDialog() {
		Character borodach = gameplayManager.Borodach.GetComponent<Character>();

		gameplayManager.actionsList.AddLast(new ATalk(borodach, 0));
		gameplayManager.actionsList.AddLast(new ASetControl(ControlTypes.Full));
		gameplayManager.ExecVM();
	}

	// the hero says one of his phrases
	public void AZ_Borodach() {
		Character borodach = gameplayManager.Borodach.GetComponent<Character>();

		gameplayManager.actionsList.AddLast(new ATakeControl());
		gameplayManager.actionsList.AddLast(new ATalk(borodach, Random.Range(0, borodach.Voices.Length)));
		gameplayManager.actionsList.AddLast(new AReturnControl());
		gameplayManager.ExecVM();
	}

	public void PlayAudio() {
		levelAudio.Play();
	}

	public void ShowCarDirt() {
		carDirt.SetActive(true);
	}
}
