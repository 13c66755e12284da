/*
 * Button that opens the store page for PackageID through the market scheme.
 */
using UnityEngine;
using UnityEngine.UI;
public class RateButton : MonoBehaviour {
	[SerializeField] string PackageID;
	void Awake()
	{
		GetComponent<Button> ().onClick.AddListener (OnRateButtonClick);
	}
	void OnRateButtonClick()
	{
		Application.OpenURL ("market://details?id=" + PackageID);
	}
}
