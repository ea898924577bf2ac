/*
 * Loads MenuScene through the shared scene manager, posting the call to UniRx's
 * MainThreadDispatcher so it runs on the main thread.
 */
using UnityEngine;

using UniRx;
using SylaVio;

public class ComicsController : MonoBehaviour {
	
	public void LoadMainMenu() {
		MainThreadDispatcher.Post((_) => FRSingleton<Common>.Instance.GetSceneManager().LoadScene("MenuScene", true), null);
	}
}
