using System.Collections;
using UnityEngine;

/// <summary>
/// A panel of a UIServer page, shown and hidden through a short transition.
/// </summary>
public class CPanel : MonoBehaviour {
	/// <summary>
	/// Transitions running now; buttons ignore clicks while it is above zero.
	/// </summary>
	public static int uiAnimation;

	public string page;
	[SerializeField] private float duration = .15f;

	public void SetVisible(bool visible) {
		if (gameObject.activeSelf == visible) {
			return;
		}

		// A hidden panel stays active until its transition ends.
		gameObject.SetActive(true);
		StartCoroutine(ITransition(visible));
	}

	private IEnumerator ITransition(bool visible) {
		uiAnimation++;
		yield return new WaitForSeconds(duration);
		uiAnimation--;
		gameObject.SetActive(visible);
	}
}
