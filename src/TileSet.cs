/*
 * A tray block made of child cell sprites whose local positions serve as whole-cell offsets. On
 * each updateAblePos broadcast it lists every grid anchor where its shape fits, tints itself and
 * reports to GameManager.CheckGameOver. Once ButtonSpawn sets ParentSlot, it follows the pointer
 * and redraws ghosts and line previews whenever its rounded position changes. On release, Set
 * either writes its sprites into the grid or sends the block back to its slot.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class TileSet : MonoBehaviour {
	/// <summary>
	/// Grid anchors where the shape fits; an empty list means the block cannot be placed anywhere.
	/// </summary>
	private List<Vector2> ListAble;
	private Transform ParentSlot;
	private Vector2 CurrentPos;
	private bool isSet;

	// Use this for initialization
	private void Awake() {
		ListAble = new List<Vector2>();
	}

	public void SetParent(Transform par) {
		ParentSlot = par;
	}

	private void OnEnable() {
		isSet = false;
		ChangeColor();
		GameManager.Ins.updateAblePos += CalcuAblePos;
		ParentSlot = null;
	}

	// Update is called once per frame
	private void Update() {
		if (ParentSlot == null) {
			return;
		}

		// Nothing is redrawn until the block crosses into a new cell.
		if (GridManager.roundVec2(transform.position) == CurrentPos) {
			return;
		}

		CurrentPos = GridManager.roundVec2(transform.position);

		if (!isAbleSet()) {
			GridManager.ClearGhost();
			if (GameManager.Ins.ClearCheckFull != null && !isSet) {
				GameManager.Ins.ClearCheckFull();
			}
			return;
		}

		GridManager.ClearGhost();
		// The delegate is null when no Tile has subscribed.
		if (GameManager.Ins.ClearCheckFull != null && !isSet) {
			GameManager.Ins.ClearCheckFull();
		}

		foreach (Transform childImg in transform) {
			GridManager.DrawGhost((int) GridManager.roundVec2(childImg.position).x,
				(int) GridManager.roundVec2(childImg.position).y,
				childImg.GetComponent<SpriteRenderer>().sprite);
		}

		// The first child's sprite stands for the whole block, since ChangeColor gives every child
		// the same sprite.
		GameManager.Ins.CheckFullWithGhost(transform.GetChild(0).GetComponent<SpriteRenderer>().sprite);
	}

	private void CalcuAblePos() {
		ListAble.Clear();
		for (var i = 0; i < GridManager.Width; i++) {
			for (var j = 0; j < GridManager.Height; j++) {
				if (GridManager.Tiles[i, j].isHaveImage) {
					continue;
				}

				if (isAbleSet(i, j)) {
					ListAble.Add(new Vector2(i, j));
				}
			}
		}

		CheckColor();
		GameManager.Ins.CheckGameOver();
	}

	private void CheckColor() {
		foreach (Transform childImg in transform) {
			childImg.GetComponent<SpriteRenderer>().color = isNotAblePos()
				? GameManager.Ins.GetNotAbleClr()
				: GameManager.Ins.GetAbleClr();
		}
	}

	private void ChangeColor() {
		var clr = GameManager.Ins.RandomColor();
		foreach (Transform childImg in transform) {
			childImg.GetComponent<SpriteRenderer>().sprite = clr;
		}
	}

	public bool isAbleSet() {
		foreach (Transform childImg in transform) {
			var i = (int) GridManager.roundVec2(childImg.position).x;
			var j = (int) GridManager.roundVec2(childImg.position).y;

			if (!GridManager.insideBorder(new Vector2(i, j))) {
				return false;
			}

			if (GridManager.Tiles[i, j].isHaveImage) {
				return false;
			}
		}

		return true;
	}

	public bool isAbleSet(int i, int j) {
		foreach (Transform childImg in transform) {
			// For example, a child at local (1, 0) tested at i = 9 lands on x = 10, outside the
			// 10-wide grid, so that anchor is rejected.
			var x = (int) GridManager.roundVec2(childImg.localPosition).x + i;
			var y = (int) GridManager.roundVec2(childImg.localPosition).y + j;

			if (!GridManager.insideBorder(new Vector2(x, y))) {
				return false;
			}

			if (GridManager.Tiles[x, y].isHaveImage) {
				return false;
			}
		}

		return true;
	}

	public bool isNotAblePos() {
		return ListAble.Count == 0;
	}

	/// <summary>
	/// Leaving the tray makes the remaining blocks recount and tries a spawn, which fills the tray
	/// only when it is empty.
	/// </summary>
	private void OnDisable() {
		if (GameManager.Ins.updateAblePos != null) {
			GameManager.Ins.updateAblePos();
		}

		GameManager.Ins.SpawnNext();
	}

	public void ClearSeft() {
		gameObject.Recycle();
	}

	public void Set() {
		GridManager.ClearGhost();
		if (isAbleSet()) {
			isSet = true;
			StartCoroutine(ISet());
		}
		else {
			// Failed drop: the block goes back into its slot at tray scale, with its cells at full
			// size.
			transform.SetParent(ParentSlot);
			ParentSlot = null;
			transform.localPosition = Vector2.zero;
			foreach (Transform childImg in transform) {
				childImg.localScale = Vector2.one;
			}

			transform.localScale = new Vector2(0.5f, 0.5f);
		}
	}

	IEnumerator ISet() {
		var score = 0;
		var targetPos = GridManager.roundVec2(transform.position);
		// The block snaps to the nearest cell over 0.1 seconds, and the wait lets child positions
		// round onto their cells.
		transform.DOMove(targetPos, .1f).SetEase(Ease.InOutQuad);
		yield return new WaitForSeconds(.1f);
		foreach (Transform childImg in transform) {
			GridManager.Tiles[(int) GridManager.roundVec2(childImg.position).x,
				(int) GridManager.roundVec2(childImg.position).y].SetImage(
				childImg.GetComponent<SpriteRenderer>().sprite);
			// One point per cell placed, so a four-cell block gives 4, added after any line score.
			score++;
		}

		GameManager.Ins.SetTile();
		// Unsubscribing keeps this placed block out of later broadcasts, so CheckGameOver counts
		// only blocks still in the tray.
		GameManager.Ins.updateAblePos -= CalcuAblePos;
		GameManager.Ins.AddScore(score);
		AudioAssistant.Shot("land");
		gameObject.Recycle();
	}
}
