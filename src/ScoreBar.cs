using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class ScoreBar : MonoBehaviour {

    Slider slider;
    float target;
    float current;
    int max;

    void Awake() {
        slider = GetComponent<Slider>();
    }

    void OnEnable() {
        if (LevelProfile.main != null) {
            // The bar fills completely at the third star score.
            max = LevelProfile.main.thirdStarScore;
        }
    }

    void Update() {
        target = GameManager.Ins.GetScore();
        // Eases toward target by a third of the remaining gap per second, rounded up to a whole
        // score.
        current = Mathf.CeilToInt(Mathf.MoveTowards(current, target, Time.deltaTime * (target - current) / 3f));
        slider.value = current / max;
    }


}
