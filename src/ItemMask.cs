using UnityEngine;

/// <summary>
/// Shows its children while the saved count of its item is 0.
/// </summary>
public class ItemMask : MonoBehaviour {
	public string itemID;

	private void OnEnable() {
		Refresh();
	}

	public void Refresh() {
		foreach (Transform child in transform) {
			child.gameObject.SetActive(PlayerPrefs.GetInt(itemID) == 0);
		}
	}
}
