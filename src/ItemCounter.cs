/*
 * Shows the PlayerPrefs integer stored under itemID as text, redrawn each time the component is
 * enabled; RefreshAll redraws every active ItemCounter and ItemMask in the scene at once.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class ItemCounter : MonoBehaviour {
	public string itemID;
	Text label;

	void Awake() {
		label = GetComponent<Text>();
	}
	
	void OnEnable() {
		Refresh();
	}

	public void Refresh() {
		// A key that was never set reads as 0.
		label.text = PlayerPrefs.GetInt(itemID).ToString();
	}
	public static void RefreshAll() {
		ItemCounter[] counters = FindObjectsOfType<ItemCounter>();
		foreach(ItemCounter counter in counters) {
			counter.Refresh();
		}
		
		ItemMask[] masks = FindObjectsOfType<ItemMask>();
		foreach(ItemMask mask in masks) {
			mask.Refresh();
		}
	}
}
