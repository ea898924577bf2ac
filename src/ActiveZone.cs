using UnityEngine;

public class ActiveZone : MonoBehaviour {
	// set for the frame in which a zone was tapped, so the same tap does not walk
	public static bool ActiveZoneTriggered = false;

	// name of the GameplayHandlers method to call, e.g. "AZ_Borodach"
	public string handlerName;

	public void Trigger() {
		ActiveZoneTriggered = true;
		GameObject.Find("GameplayManager").SendMessage(handlerName);
	}

	public void SetCollisionEnabled(bool state) {
		GetComponent<Collider2D>().enabled = state;
	}
}
