/*
 * Draws the current GameManager score as one digit sprite per child Image, redrawing only when the
 * score changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreCounter : MonoBehaviour {
	/// <summary>
	/// Starts at -1 so the first Update after any score redraws.
	/// </summary>
	private int counter = -1;
	void Update()
	{
		// Skips the redraw while the shown score still matches.
		if (counter == GameManager.Ins.GetScore())
		{
			return;
		}
		ShowNumber();
	}
	void OnEnable()
	{
		ShowNumber();
	}
	void ShowNumber()
	{
		string score = GameManager.Ins.GetScore().ToString();
		if (score.Length <= transform.childCount)
		{
			for (int i = 0; i < score.Length; i++)
			{
				transform.GetChild(i).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
				transform.GetChild(i).GetComponent<Image>().sprite = GameManager.Ins.GetNumberspr(int.Parse(score[i].ToString()));
			}
			// Example: score 42 with five children shows 4 and 2 in the first two and makes the
			// other three transparent.
			for (int i = score.Length; i < transform.childCount; i++)
			{
				transform.GetChild(i).GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
			}
		}
		else
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				transform.GetChild(i).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
				transform.GetChild(i).GetComponent<Image>().sprite = GameManager.Ins.GetNumberspr(int.Parse(score[i].ToString()));
			}
		}
		// Records the drawn score for the next Update check.
		counter = GameManager.Ins.GetScore();
	}
}
