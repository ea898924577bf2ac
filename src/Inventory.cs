using UnityEngine;

public class Inventory : MonoBehaviour {
	// lies outside the inventory, so the dragged item stays visible while the inventory is hidden
	public GameObject SelectedItemBackground;

	void Start() {
		// deferred, so GameplayManager can still find the inventory in its Start
		Invoke("Hide", 0);
	}

	public void AddItem(string itemName) {
		transform.Find(itemName).gameObject.SetActive(true);
	}

	public void RemoveItem(string itemName) {
		transform.Find(itemName).gameObject.SetActive(false);
	}

	public void RemoveAll() {
		foreach (InventoryItem item in GetComponentsInChildren<InventoryItem>(true)) {
			item.gameObject.SetActive(false);
		}
	}

	public void Show() {
		gameObject.SetActive(true);
	}

	public void Hide() {
		gameObject.SetActive(false);
	}
}
