using UnityEngine;

/// <summary>
/// Shows one page at a time; a page is the set of panels that carry its name.
/// </summary>
public class UIServer : MonoBehaviour {
	public static UIServer main;

	[SerializeField] private CPanel[] panels;

	private void Awake() {
		main = this;
	}

	/// <summary>
	/// Shows the panels of the named page and hides the others.
	/// </summary>
	public void ShowPage(string page) {
		foreach (var panel in panels) {
			panel.SetVisible(panel.page == page);
		}
	}

	/// <summary>
	/// Game time stops while paused.
	/// </summary>
	public void SetPause(bool isPause) {
		Time.timeScale = isPause ? 0 : 1;
	}
}
