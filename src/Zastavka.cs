/*
 * Pauses gameplay when its object starts. On a restart it hides itself at once. Otherwise Invoke
 * with zero delay runs StartMainMenu, which pauses gameplay again and hides the object.
 */
using UnityEngine;

public class Zastavka : MonoBehaviour {

	void Start () {
        GameplayManager gameplayManager = GameObject.Find("GameplayManager").GetComponent<GameplayManager>();
        gameplayManager.SetControl(ControlTypes.Pause);
        if (GamePersistence.IsGameRestarting)
        {
            this.gameObject.SetActive(false);
        }
        else {
	this.Invoke("StartMainMenu",0);
		}

	}

    void StartMainMenu()
    {
        GameplayManager gameplayManager = GameObject.Find("GameplayManager").GetComponent<GameplayManager>();
        gameplayManager.SetControl(ControlTypes.Pause);
        this.gameObject.SetActive(false);
    }
	
	void Update () {
		
	}
}
