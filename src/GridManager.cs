/*
 * Owns the static 10 by 10 grid of Tile cells, indexed [x, y] and placed at world (x, y), so a
 * rounded world position is also a cell index. CheckFull flags full rows and columns, scores them
 * and fades the flagged cells. CheckFullGhost runs the same scan with ghost previews counted as
 * filled, and it only swaps sprites.
 */
using UnityEngine;

public class GridManager : MonoBehaviour {
	public static int Width = 10;
	public static int Height = 10;
	public static Tile[,] Tiles = new Tile[Width, Height];
	public static bool isDrawed = false;
    private int lineCount;
    public GoogleAnalyticsV4 googleAnanytics;
	[SerializeField] private GameObject TileObj;
	[SerializeField] private Transform RootTile;
	// Use this for initialization
	private void Start() {
		Spawn();
		googleAnanytics.LogScreen("Main");
	}

	public static Vector2 roundVec2(Vector2 v) {
		return new Vector2(Mathf.Round(v.x), Mathf.Round(v.y));
	}

	public static bool insideBorder(Vector2 pos) {
		// Callers pass coordinates already rounded to whole numbers, so the casts do not move
		// them.
		return (int) pos.x >= 0 && (int) pos.x < Width && (int) pos.y >= 0 && (int) pos.y < Height;
	}

	private void Spawn() {
		for (var j = 0; j < Width; j++) {
			for (var i = 0; i < Height; i++) {
				// Cell [j, i] is spawned at world (j, i), which is what lets roundVec2 turn
				// positions into indices.
				var newTile = TileObj.Spawn(new Vector2(j, i));
				newTile.transform.SetParent(RootTile);
				Tiles[j, i] = newTile.GetComponent<Tile>();
			}
		}
	}

	private bool isRowFull(int y) {
		for (var x = 0; x < Width; x++) {
			if (!Tiles[x, y].isHaveImage) {
				return false;
			}
		}

		return true;
	}

	private bool isCollumFull(int x) {
		for (var y = 0; y < Height; y++) {
			if (!Tiles[x, y].isHaveImage) {
				return false;
			}
		}

		return true;
	}

	private bool isRowFullWithGhost(int y) {
		for (var x = 0; x < Width; x++) {
			// A ghost cell counts as filled here, so a line the dragged block would complete is
			// found before the block is placed.
			if (!Tiles[x, y].isHaveImage && !Tiles[x, y].isDrawGhost) {
				return false;
			}
		}

		return true;
	}

	private bool isCollumFullWithGhost(int x) {
		for (var y = 0; y < Height; y++) {
			if (!Tiles[x, y].isHaveImage && !Tiles[x, y].isDrawGhost) {
				return false;
			}
		}

		return true;
	}

	private void SetClearRow(int i) {
		for (var x = 0; x < Width; x++) {
			Tiles[x, i].isAllowToClear = true;
		}

		lineCount++;
	}

	private void CheckFullRow(int i, Sprite spr) {
		for (var x = 0; x < Width; x++) {
			Tiles[x, i].SetCheckFullIMG(spr);
		}
	}

	private void CheckFullCollum(int i, Sprite spr) {
		for (var y = 0; y < Height; y++) {
			Tiles[i, y].SetCheckFullIMG(spr);
		}
	}

	public static void DrawGhost(int x, int y, Sprite img) {
		Tiles[x, y].SetImage(img, GameManager.Ins.GetNotAbleClr());
	}

	public static void ClearGhost() {
		for (var i = 0; i < Width; i++) {
			for (var j = 0; j < Height; j++) {
				if (Tiles[i, j].isDrawGhost) {
					Tiles[i, j].clearGhost();
				}
			}
		}
	}

	private void SetClearCollum(int i) {
		for (var y = 0; y < Height; y++) {
			Tiles[i, y].isAllowToClear = true;
		}
        lineCount++;
    }

	public void CheckFull() {
		for (var j = 0; j < Height; j++) {
			if (isRowFull(j)) {
				SetClearRow(j);
			}
		}

		// Columns are checked after rows but before any clearing, so a cell in both a full row and
		// a full column counts toward both lines.
		for (var i = 0; i < Width; i++) {
			if (isCollumFull(i)) {
				SetClearCollum(i);
			}
		}

		Clear();
	}

	public void CheckFullGhost(Sprite Spr) {
		for (var j = 0; j < Height; j++) {
			if (isRowFullWithGhost(j)) {
				CheckFullRow(j, Spr);
			}
		}

		for (var i = 0; i < Width; i++) {
			if (isCollumFullWithGhost(i)) {
				CheckFullCollum(i, Spr);
			}
		}
	}

	public void ClearTile() {
		for (var i = 0; i < Width; i++) {
			for (var j = 0; j < Height; j++) {
				Tiles[i, j].Clear();
			}
		}
	}

	private void Clear() {
		if (lineCount != 0) {
			// Score grows with the square of the lines cleared at once: 1 line gives 10, 2 give
			// 40, 3 give 90.
			GameManager.Ins.AddScore(lineCount * lineCount * 10);
			AudioAssistant.Shot("set");
		}
		for (var i = 0; i < Width; i++) {
			for (var j = 0; j < Height; j++) {
				if (Tiles[i, j].isAllowToClear) {
					Tiles[i, j].ClearWithScore();
				}
			}
		}

	    lineCount = 0;
    }
}
