/*
 * Runs one round: it holds the game state and score, fills every tray slot with a random block
 * once the tray is empty, makes the dragged block follow the pointer and hands it to TileSet.Set
 * on release. A placed block reports back through SetTile, which lowers the tray count and has
 * GridManager clear full lines. After each spawn the updateAblePos broadcast makes every tray
 * block recompute its free spots. Each block then calls CheckGameOver, and game over is judged
 * only after all of them have reported.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class GameManager : MonoBehaviour {
	public delegate void UpdateAble();

	public static GameManager Ins;
	private GameState myStt;

	[SerializeField] private Transform ParentMovingObj;
	/// <summary>
	/// Each tray TileSet adds its position check in OnEnable; StartGame sets this to null to drop
	/// subscribers left from the previous round.
	/// </summary>
	public UpdateAble updateAblePos;
	public UpdateAble ClearCheckFull;
	private bool isDown;

	[SerializeField] private TileSet[] MyBlock;
	[SerializeField] private Sprite[] MyColor;

	[SerializeField] private Color AbleClr;
	[SerializeField] private Color NAbleClr;

	[SerializeField] private ButtonSpawn[] BtnSpawn;
	[SerializeField] private GameObject BubbleScore;
	/// <summary>
	/// CountFinalTileSet counts CheckGameOver calls since the last check; currentNumberBlock is how
	/// many spawned blocks are still in the tray.
	/// </summary>
	private int CountFinalTileSet;
	private int currentNumberBlock;
	private GridManager Mygrid;

	[SerializeField] private StartScreen myStartscr;
	[SerializeField] private Sprite[] numberSpr;
	private int playerScore;
	private bool isNewScore;
	[SerializeField] private RectTransform ScorePanel;
	private bool isHigerThanBest;

	// Use this for initialization
	private void Awake() {
		Ins = this;
		myStt = GameState.Begin;
		Mygrid = GetComponent<GridManager>();
	}

	public void SetPause(bool isPause) {
		myStt = isPause ? GameState.Pause : GameState.Play;
	}

	public Sprite GetNumberspr(int index) {
		return numberSpr[index];
	}

	private void Start() {
		AudioAssistant.main.PlayMusic("Menu");
	}

	public void AddScore(int scr) {
		playerScore += scr;
		CheckScore();
	}

	

	public Sprite RandomColor() {
		return MyColor[UnityEngine.Random.Range(0, MyColor.Length)];
	}

	public GameState GetGameState() {
		return myStt;
	}

	private void CheckScore() {
		// The best score is kept under the PlayerPrefs key "score", and a missing key reads as 0;
		// isHigerThanBest limits the panel pulse to once per game.
		if (playerScore > PlayerPrefs.GetInt("score")) {
			
			if (!isHigerThanBest) {
				StartCoroutine(ScaleScore()); 
			}
			
		}
	}

	IEnumerator ScaleScore() {
		isHigerThanBest = true;
		var Scale = ScorePanel.localScale;
		ScorePanel.DOScale(Scale+new Vector3(.2f,.2f,.2f),.5f);
		yield return new WaitForSeconds(1);
		ScorePanel.DOScale(Scale, .5f);
	}

	public GameObject GetBubble() {
		return BubbleScore;
	}

	public Vector3 RecToTransform(Transform rec) {
		var cam = Camera.main;
		float height = cam.orthographicSize;
		// Screen pixels per world unit: with the camera centred on the origin, world y =
		// orthographicSize is the top edge, so 1080 pixels over a size of 5 gives 108.
		float pixelsPerUnit = cam.WorldToScreenPoint(new Vector3(0, height, 0)).y / (2f * height);
		Vector2 screenBottomLeft = cam.WorldToScreenPoint(Vector2.zero);
		Vector2 recPos = cam.WorldToScreenPoint(rec.transform.position);
		Vector2 vect = recPos - screenBottomLeft;
		return vect / pixelsPerUnit;
	}

	public Color GetAbleClr() {
		return AbleClr;
	}

	public Color GetNotAbleClr() {
		return NAbleClr;
	}

	public void StartMovingBlock(Transform Block) {
		// The block floats 3 units above the pointer, flattened to z = 0; FixedUpdate keeps it
		// following while isDown.
		var pos = Camera.main.ScreenToWorldPoint(Input.mousePosition) + new Vector3(0, 3, 0);
		pos.z = 0;
		ParentMovingObj.position = pos;
		isDown = true;
		Block.SetParent(ParentMovingObj, false);
		Block.localScale = Vector2.one;
		foreach (Transform childImg in Block) {
			childImg.localScale = new Vector2(0.9f, 0.9f);
		}
	}

	public bool GetNewScore() {
		return isNewScore;
	}

	public TileSet BlockSpwn() {
		return MyBlock[UnityEngine.Random.Range(0, MyBlock.Length)];
	}

	private void FixedUpdate() {
		if (isDown) {
			var pos = Camera.main.ScreenToWorldPoint(Input.mousePosition) + new Vector3(0, 3, 0);
			pos.z = 0;
			ParentMovingObj.position = pos;
		}
	}

	private bool isGameOver() {
		// Empty slots are skipped, and the first block that still has a free spot ends the check
		// with false.
		for (var i = 0; i < BtnSpawn.Length; i++) {
			if (BtnSpawn[i].transform.childCount == 0) {
				continue;
			}

			if (!BtnSpawn[i].transform.GetChild(0).GetComponent<TileSet>().isNotAblePos()) {
				return false;
			}
		}

		return true;
	}

	public int GetScore() {
		return playerScore;
	}

	public void CheckGameOver() {
		// Each tray block calls this once per updateAblePos broadcast; with three blocks, the
		// first two calls return and the third resets the counter and runs the check.
		CountFinalTileSet ++;
		if (CountFinalTileSet < currentNumberBlock) {
			return;
		}
		CountFinalTileSet = 0;
		if (!isGameOver()) {
			return;
		}

		if (myStt != GameState.Play)
		{
			return;
		}
		UpdateBestScore();
		myStt = GameState.GameOver;
		OpenGameOverScreen();
		
		// Clearing the first-time flag makes the start screen show the game-over panels next time.
		if (myStartscr.Get1stTime()) {
			myStartscr.Set1stTime();
		}

		AudioAssistant.Shot("lose");
	}

	public void SetTile() {
		DecreaseBlock();
		CheckFull();
	}

	public void CheckFull() {
		Mygrid.CheckFull();
	}

	public void CheckFullWithGhost(Sprite spr) {
		Mygrid.CheckFullGhost(spr);
	}

	private void Update() {
		if (isDown && Input.GetMouseButtonUp(0)) {
			isDown = false;
			
			ParentMovingObj.GetChild(0).GetComponent<TileSet>().Set();
		}
	}

	private void UpdateBestScore() {
		// The first finished game always counts as a new best; after that only a strictly higher
		// score does, so a tie leaves isNewScore false.
		if (!PlayerPrefs.HasKey("score")) {
			PlayerPrefs.SetInt("score", playerScore);
			isNewScore = true;
		}
		else {
			if (playerScore > PlayerPrefs.GetInt("score")) {
				PlayerPrefs.SetInt("score", playerScore);
				isNewScore = true;
			}
			else {
				isNewScore = false;
			}
		}

		PlayerPrefs.Save();
	}

	public void StartGame() {
		playerScore = 0;
		isHigerThanBest = false;
		updateAblePos = null;
		myStt = GameState.Play;
		currentNumberBlock = 0;
		SpawnNext();
		AudioAssistant.Shot("start");
		AudioAssistant.main.PlayMusic("Field");
		ScorePanel.localScale = new Vector3(1, 1, 1);
	}

	private void OpenGameOverScreen() {
		StartCoroutine(IOpenGameOver());
	}

	private IEnumerator IOpenGameOver() {
		yield return new WaitForSeconds(1.5f);
		GoogleAds.ins.ShowFull();
		yield return new WaitForSeconds(.5f);
		ClearTileSet();
		myStt = GameState.Begin;
		UIServer.main.ShowPage("StartScreen");
		Mygrid.ClearTile();
		AudioAssistant.main.PlayMusic("Menu");
	}

	public void Restart() {
		StartCoroutine(IRestart());
	}

	private IEnumerator IRestart() {
		// The state leaves Play before the tray is cleared, so any IspawnNext started meanwhile
		// stops at its state check; StartGame refills the tray after 0.1 seconds.
		myStt = GameState.Begin;
		Mygrid.ClearTile();
		ClearTileSet();
		yield return new WaitForSeconds(.1f);
		StartGame();
	}

	private void ClearTileSet() {
		for (var i = 0; i < BtnSpawn.Length; i++) {
			if (BtnSpawn[i].transform.childCount == 0) {
				continue;
			}

			BtnSpawn[i].transform.GetChild(0).GetComponent<TileSet>().ClearSeft();
		}
	}

	public int GetColorID(Sprite spr) {
		var currentID = -1;
		for (var i = 0; i < MyColor.Length; i++) {
			if (MyColor[i] == spr) {
				currentID = i;
			}
		}

		return currentID;
	}

	public void DecreaseBlock() {
		currentNumberBlock--;
	}
	

	public void SpawnNext() {
		StartCoroutine(IspawnNext());
	}

	IEnumerator IspawnNext() {
		yield return 0;
		if (currentNumberBlock != 0) {
			yield break;
		}

		if (myStt != GameState.Play)
		{
			yield break;
		}
		for (var i = 0; i < BtnSpawn.Length; i++) {
			var newTile = BlockSpwn().gameObject.Spawn();
			newTile.transform.SetParent(BtnSpawn[i].transform, false);
			newTile.transform.localScale = new Vector2(0.5f, 0.5f);
			currentNumberBlock++;
		}

		yield return new WaitForEndOfFrame();
		if (updateAblePos != null) {
			updateAblePos();
		}
	}
}
