/*
 * After a delay in seconds, enables or disables every Renderer beneath this object, inactive ones
 * included. Each call runs its own coroutine, so several calls can overlap.
 */
using UnityEngine;
using System.Collections;

public class LevelMeshItem : MonoBehaviour, ILevelGameItemInterface {

	public void Show(float time) {
		StartCoroutine(SetVisible(true, time));
	}

	public void Hide(float time) {
		StartCoroutine(SetVisible(false, time));
	}

	private IEnumerator SetVisible(bool visible, float time) {
		yield return new WaitForSeconds(time);

		foreach (Renderer itemRenderer in GetComponentsInChildren<Renderer>(true)) {
			itemRenderer.enabled = visible;
		}
	}
}
