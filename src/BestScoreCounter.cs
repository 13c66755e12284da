using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Displays the best score of the current level profile.
/// </summary>
[RequireComponent(typeof(Text))]
public class BestScoreCounter : MonoBehaviour {
	Text text;
	
	void Awake() {
		text = GetComponent<Text>();
	}

	void OnEnable() {
		if(LevelProfile.main!=null) {
			// Best score is stored per level under Best_Score_<level>. A missing key reads as 0.
			int BestScore=PlayerPrefs.GetInt("Best_Score_"+LevelProfile.main.level.ToString());
			text.text = BestScore.ToString();
		} else {
			text.text = string.Empty;
		}
	}
}
