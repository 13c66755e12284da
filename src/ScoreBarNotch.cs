/*
 * Places a star notch along the parent score bar at that star's score as a fraction of the third
 * star score.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class ScoreBarNotch : MonoBehaviour {
	RectTransform rect;
	public StarType star;

	void Awake() {
		rect = GetComponent<RectTransform>();
	}

	void OnEnable() {
		if(LevelProfile.main == null) { return; }	
		float target = 0f;
		float max = LevelProfile.main.thirdStarScore;

		switch(star) {
		case StarType.First:
			target = LevelProfile.main.firstStarScore;
			break;
		case StarType.Second:
			target = LevelProfile.main.secondStarScore;
			break;
		case StarType.Third:
			target = LevelProfile.main.thirdStarScore;
			break;
		}

		// Example: first star 100, third 300, parent 600 wide, notch 20 wide gives 1/3, so x = 200
		// - 10 = 190.
		target /= max;
		Vector2 pivotPosition =  rect.anchoredPosition;
		// Half the notch's own width is subtracted from the scaled position.
		pivotPosition.x = target * ((RectTransform)rect.parent).rect.width - rect.rect.width / 2;
		rect.anchoredPosition = pivotPosition;
	}

}
