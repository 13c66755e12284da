using UnityEngine;

/// <summary>
/// Locks a level until the level before has a saved result; level 1 is always open.
/// </summary>
public class LevelButtonLocker : MonoBehaviour {
	/// <summary>
	/// Reads the Heart key of the level before, the key its LevelButton reads for that level.
	/// </summary>
	public bool IsLocked() {
		var level = GetComponent<LevelButton>().profile.level;
		return level > 1 && !PlayerPrefs.HasKey("Heart" + (level - 2));
	}
}
