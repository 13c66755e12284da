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
        // Eases up toward target by a third of the remaining gap per second, rounded up to a whole
        // score; a lower target, as after a restart, is taken at once.
        current = target < current ? target : Mathf.CeilToInt(Mathf.MoveTowards(current, target, Time.deltaTime * (target - current) / 3f));
        // Empty while no level sets max.
        slider.value = max > 0 ? current / max : 0;
    }


}
