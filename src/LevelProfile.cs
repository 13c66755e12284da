using UnityEngine;

/// <summary>
/// Defines a level profile - a set of properties that is referenced and used in game.
/// </summary>
[System.Serializable]
public class LevelProfile {
                                               
	/// <summary>
	/// Profile of the chosen level. LevelButton.LoadLevel sets it, and the counters and score bar
	/// read it.
	/// </summary>
	public static LevelProfile main;
    const int maxSize = 12;
    public int levelID;
	public int level;
	public float MapHeight;
	public float MapWidth;
	/// <summary>
	/// thirdStarScore is also the score bar's full value.
	/// </summary>
	public int firstStarScore=100;
	public int secondStarScore=200;
	public int thirdStarScore=300;
}
