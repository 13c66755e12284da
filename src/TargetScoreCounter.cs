using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Displays the target score based on the level profile.
/// </summary>
[RequireComponent(typeof(Text))]
public class TargetScoreCounter : MonoBehaviour {
	Text label;
	
	void Awake() {
		label = GetComponent<Text>();
	}
	
	/// <summary>
	/// Target is the first star score. Without a profile, the label keeps its previous text.
	/// </summary>
	void OnEnable() {
		if(LevelProfile.main!=null) {
			label.text = LevelProfile.main.firstStarScore.ToString();
		}
	}
}
