/*
 * Toggles pause from a button: pausing shows a backdrop and slides the score, best-score and pause
 * buttons left, and unpausing slides them back, each over half a second.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{
    
    private Button myBtn;
    private bool isPause;

    public GameObject PauseBg;
    [SerializeField] private RectTransform ScoreBtn;
    [SerializeField] private RectTransform BestScoreBtn;
    [SerializeField] private RectTransform Pause;

    private bool isDoing;
    float range;
    void Awake()
    {
        myBtn = GetComponent<Button>();
        myBtn.onClick.AddListener(OnPauseGame);
        // range is the horizontal gap between the score and best-score buttons; the best-score
        // button moves two gaps and the other two move one.
        range = ScoreBtn.position.x - BestScoreBtn.position.x;

    }

    public void OnPauseGame() {
        StartCoroutine(IPause());
    }

    IEnumerator IPause() {
        
        // Clicks during the half-second slide are ignored.
        if (isDoing) {
            yield break;
        }
        if (!isPause) {
            PauseBg.gameObject.SetActive(true);
            isPause = true;
            isDoing = true;
            BestScoreBtn.DOMoveX(BestScoreBtn.position.x - range*2, .5f);
            ScoreBtn.DOMoveX(ScoreBtn.position.x- range, .5f);
            Pause.DOMoveX(Pause.position.x - range, .5f);
            GoogleAds.ins.ShowFull();
            // GameManager pauses at once but UIServer only after the slide; on resume the order is
            // reversed, so play resumes only once the buttons are back.
            GameManager.Ins.SetPause(isPause);
            yield return new WaitForSeconds(.5f);
            isDoing = false;
            UIServer.main.SetPause(isPause);
        }
        else {
            PauseBg.gameObject.SetActive(false);
            isPause = false;
            UIServer.main.SetPause(isPause);
            isDoing = true;
            BestScoreBtn.DOMoveX(BestScoreBtn.position.x + range*2, .5f);
            ScoreBtn.DOMoveX(ScoreBtn.position.x + range, .5f);
            Pause.DOMoveX(Pause.position.x  + range, .5f);
            yield return new WaitForSeconds(.5f);
            isDoing = false;
            GameManager.Ins.SetPause(isPause);
        }
    }
}
