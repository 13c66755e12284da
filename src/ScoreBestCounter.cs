/*
 * Draws the integer saved under the key score as one digit sprite per child Image, showing 0 if
 * the key is absent.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreBestCounter : MonoBehaviour {
	void OnEnable()
	{
		ShowNumber();
	}
	void ShowNumber()
	{
		string highscore = PlayerPrefs.HasKey("score") == false ? "0" : PlayerPrefs.GetInt("score").ToString();
		// Children past the last digit are made fully transparent, so 42 with five children shows
		// 4 and 2 and hides the other three.
		if (highscore.Length <= transform.childCount)
		{
			for (int i = 0; i < highscore.Length; i++)
			{
				transform.GetChild(i).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
				transform.GetChild(i).GetComponent<Image>().sprite = GameManager.Ins.GetNumberspr(int.Parse(highscore[i].ToString()));
			}
			for (int i = highscore.Length; i < transform.childCount; i++)
			{
				transform.GetChild(i).GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
			}
		}
		else
		{
			// With more digits than children, each child shows the leading digits in order and the
			// rest are not drawn.
			for (int i = 0; i < transform.childCount; i++)
			{
				transform.GetChild(i).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
				transform.GetChild(i).GetComponent<Image>().sprite = GameManager.Ins.GetNumberspr(int.Parse(highscore[i].ToString()));
			}
		}
	}
}
