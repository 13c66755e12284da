using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Defines a Button object that is responsible for one level.
/// In game it optionally locks the level that is locked on the User profile.
/// The locked level does not allow clicking and shows a padlock to indicate that.
/// </summary>
[RequireComponent(typeof(Button))]
public class LevelButton : MonoBehaviour {

    private LevelButtonLocker locker;
    private Text label;
    [SerializeField]
    public LevelProfile profile;

    [SerializeField]
    private Sprite[] ListSpr;

	private Image MyImage;
    /// <summary>
    /// Keyed by level number. The dictionary is static, so a button of a scene loaded again
    /// takes the place of the one before it.
    /// </summary>
    public static Dictionary<int, LevelButton> all = new Dictionary<int, LevelButton>();
    public static void PlayLevel(int i) {
        if (!all.ContainsKey(i)) { return; }
        all[i].OnClick();
    }

    void Awake() {
		MyImage = GetComponent<Image>();
        Button button = GetComponent<Button>();
        locker = GetComponent<LevelButtonLocker>();
		// The level number comes from sibling order, so reordering buttons in the hierarchy
		// renumbers the levels.
		profile.level=GetNumber();
        // Register the level number with the button. 
        all[profile.level] = this;

        if (button != null) {
            button.onClick.AddListener(() => OnClick());
        }
        label = GetComponentInChildren<Text>();
        gameObject.name = GetNumber().ToString();
        label.text = gameObject.name;
    }
	void OnEnable(){
		if (IsLocked ()) {
			MyImage.sprite=ListSpr[0];
		} else {
			// Heart keys are zero-based, so level 3 reads Heart2. The stored value indexes ListSpr
			// and must stay below its length. Without a key the sprite is left unchanged.
			if(PlayerPrefs.HasKey("Heart"+(profile.level-1).ToString()))
			{
				int i=PlayerPrefs.GetInt("Heart"+(profile.level-1).ToString());
				MyImage.sprite=ListSpr[i];
			}
		}
	}
    public void OnClick() {
        // Clicks are ignored while a UI animation is running.
        if (CPanel.uiAnimation > 0) { return; }	
		LoadLevel();
    }

    public bool IsLocked() {
        if (locker) {
            return locker.IsLocked();
        }
        return false;
    }
    /// <summary>
    /// Scrolls only for the last open level, meaning this one is unlocked and the next one exists
    /// and is locked.
    /// </summary>
    public void ShowItIfItCurrentLevel() {
        if (IsLocked()) { return; }
        if (!all.ContainsKey(profile.level + 1) || !all[profile.level + 1].IsLocked()) { return; }
		ScrollRect scrollRect = GetComponentInParent<ScrollRect>();
		RectTransform content = scrollRect.content;
		Vector3 pos = content.transform.position;
		// Shifts the content so this button sits at half the screen height.
		pos.y += Screen.height / 2 - this.transform.position.y;
		content.transform.position = pos;
		scrollRect.velocity = Vector2.up * 10f;
    }

    public void LoadLevel()
    {
    	// Only sets the current profile. Counters pick it up on their next OnEnable.
    	LevelProfile.main = profile;
    }
    public int GetNumber()
    {
        return transform.GetSiblingIndex() + 1;
    }
}
