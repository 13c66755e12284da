using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Displays the level number based on the level profile.
/// </summary>
[RequireComponent(typeof(Text))]
public class LevelCounter : MonoBehaviour {
	Text label;
	
	void Awake() {
		label = GetComponent<Text>();
	}

	/// <summary>
	/// Shows "Level 3" for level 3, or blank when no profile is set.
	/// </summary>
	void OnEnable() {
		if(LevelProfile.main!=null) {
			label.text = "Level " + LevelProfile.main.level.ToString();
		} else {
			label.text = string.Empty;
		}
	}
}
