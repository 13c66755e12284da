/*
 * One grid cell that tracks whether a block piece sits on it, whether it is marked for clearing
 * and whether it shows a ghost preview. CurrentSpr keeps the placed sprite so ReTurnOriSpr, run
 * through GameManager.ClearCheckFull, can undo a line-preview sprite. During game over the cell
 * fades to grey.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Tile : MonoBehaviour {
	public bool isHaveImage;
	public bool isAllowToClear;
	public bool isDrawGhost;
	private int colorID = -1;
	private _2dxFX_GrayScale gray;
	private SpriteRenderer mySpr;
	private Sprite CurrentSpr;
	// Use this for initialization
	private void Start() {
		isHaveImage = false;
		mySpr = GetComponent<SpriteRenderer>();
		gray = GetComponent<_2dxFX_GrayScale>();
		gray._EffectAmount = 0;
		CheckNoneSpr();
		GameManager.Ins.ClearCheckFull += ReTurnOriSpr;
	}

	private void Update() {
		if (GameManager.Ins.GetGameState() != GameState.GameOver) {
			return;
		}

		if (gray._EffectAmount >= 1) {
			return;
		}

		// Rising by twice the frame time, the grey effect reaches full strength in about half a
		// second.
		gray._EffectAmount += Time.deltaTime * 2;
	}

	public Sprite GetSpr() {
		return mySpr.sprite;
	}

	private void CheckNoneSpr() {
		if (isHaveImage) {
			return;
		}
		mySpr.sprite = null;
	}

	public void Clear() {
		mySpr.sprite = null;
		isHaveImage = false;
		isAllowToClear = false;
		isDrawGhost = false;
		CurrentSpr = null;
		gray._EffectAmount = 0;
	}

	public void ClearWithScore() {
		StartCoroutine(IClear());
		
	}

	IEnumerator IClear() {
		// The flags reset before the fade, so placement checks treat the cell as empty at once.
		isHaveImage = false;
		isAllowToClear = false;
		isDrawGhost = false;
		var clr = mySpr.color;
		clr.a = 0;
		mySpr.DOColor(clr, 1f);
		SpawnScore();
		yield return new WaitForSeconds(1.0f);
		// Alpha is restored so that a later sprite on this cell is visible.
		clr.a = 1;
		mySpr.color = clr;
		// A block placed on the cell while it faded stays.
		if (!isHaveImage) {
			mySpr.sprite = null;
			CurrentSpr = null;
		}
		gray._EffectAmount = 0;
	}

	public void SetImage(Sprite img) {
		mySpr.sprite = img;
		CurrentSpr = img;
		isHaveImage = true;
	}

	private void SpawnScore() {
		GameManager.Ins.GetBubble().Spawn(transform.position);
	}

	public void SetCheckFullIMG(Sprite spr) {
		mySpr.sprite = spr;
		colorID = GameManager.Ins.GetColorID(spr);
	}

	private void ReTurnOriSpr() {
		if (mySpr.sprite == CurrentSpr) {
			return;
		}

		mySpr.sprite = CurrentSpr;
	}

	public void SetImage(Sprite img, Color clr) {
		mySpr.sprite = img;
		mySpr.color = clr;
		// A ghost leaves isHaveImage false, so it never blocks placement.
		isDrawGhost = true;
	}

	public void clearGhost() {
		mySpr.sprite = null;
		mySpr.color = GameManager.Ins.GetAbleClr();
		isDrawGhost = false;
	}
}
