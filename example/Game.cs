/*
 * Builds the game's scene entirely in code, setting serialized fields by reflection while the root
 * is inactive, then drives it one fixed frame at a time through Engine.Frame. Main makes one Game,
 * prints the first screen and passes each input line to Command until input ends or quit is typed.
 * Command turns a word into a button click, a held-then-released drag through Hold and Release, a
 * wait, or a direct level start. It then runs frames so transitions settle and prints Screen.
 * Screen reads only the objects' state (active pages, digit images, the static GridManager.Tiles,
 * slot children), so it shows what the scripts left on them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: builds the game's scene in code, runs its frames, turns typed commands
/// into clicks and drags and prints what the screen shows.
/// </summary>
public class Game {
	/// <summary>
	/// Fifty frames per second of game time, so Run(.2f) is ten frames and Run(.1f) five.
	/// </summary>
	public const float FrameTime = .02f;
	/// <summary>
	/// Handed to GameManager as AbleClr and NAbleClr; Cell compares a tile's colour with NotAble to
	/// print its letter in lower case.
	/// </summary>
	public static readonly Color Able = new Color(1, 1, 1);
	public static readonly Color NotAble = new Color(.5f, .5f, .5f);

	/// <summary>
	/// The pieces: cell offsets, one of them (0, 0).
	/// </summary>
	static readonly int[][] Shapes = {
		new[] { 0, 0 },
		new[] { 0, 0, 1, 0 },
		new[] { 0, 0, 0, 1, 0, 2 },
		new[] { 0, 0, 1, 0, 0, 1 },
		new[] { 0, 0, 1, 0, 0, 1, 1, 1 },
		new[] { 0, 0, 1, 0, 2, 0, 3, 0, 4, 0 },
	};

	/// <summary>
	/// Printed for any line Command cannot parse, and in that case no screen follows.
	/// </summary>
	static readonly string Help = "commands: start | drag S X Y | pause | restart | rate | share | more | level N | wait S | quit";

	public Camera camera;
	public Transform[] slots;
	public Button play, pause, restart, rate, share, more;
	GameObject startPage, fieldPage, pauseBg, levelBar, item, background;
	/// <summary>
	/// pauseRects holds score, best and pause in that order, and startChildren holds Start,
	/// GameOver and YourScore in that order; Screen reads both by index.
	/// </summary>
	Transform[] pauseRects, startChildren, levels;
	Transform score, best;
	Text levelText, targetText, levelBestText;

	/// <summary>
	/// Builds the scene inactive, sets its fields as the scene file would, then loads it.
	/// </summary>
	public Game() {
		// Engine keeps objects, coroutines and tweens in statics, and CPanel counts running
		// transitions in a static, so both are cleared before a new scene is built in the same
		// process.
		Engine.Reset();
		CPanel.uiAnimation = 0;
		var scene = Make("Scene", null);
		// The root stays inactive while everything below it is built and wired, so no script's
		// Awake or OnEnable runs before its fields are set; Prefabs is never activated, so
		// templates never run and copies made from them start inactive.
		scene.SetActive(false);
		var prefabs = Make("Prefabs", null);
		prefabs.SetActive(false);

		// Cell prints the first letter of a sprite's name, so these one-letter names are what the
		// grid shows; the digit sprites' names are what Number joins.
		var sprites = "RGBYP".Select(c => new Sprite { name = c.ToString() }).ToArray();
		var digits = Enumerable.Range(0, 10).Select(i => new Sprite { name = i.ToString() }).ToArray();

		Make("Overlay", scene, typeof(PrintHelper));
		Make("Ads", scene, typeof(GoogleAds));
		var analytics = Make("Analytics", scene).AddComponent<GoogleAnalyticsV4>();
		Set(Make("Audio", scene).AddComponent<AudioAssistant>(),
			("tracks", Clips("Menu", "Field")), ("sounds", Clips("start", "land", "set", "lose")));
		camera = Make("Main Camera", scene).AddComponent<Camera>();
		camera.orthographicSize = 9;
		camera.transform.position = new Vector3(4.5f, 3, -10);
		var game = Make("GameManager", scene);
		background = Make("Background", scene, typeof(SpriteRenderer));
		background.AddComponent<BackgroundScaler>().targetCamera = camera;
		var sorting = background.AddComponent<SetSortingLayer>();
		sorting.sortingLayerName = "Background";
		sorting.sortingOrder = -1;

		var tile = Make("Tile", prefabs, typeof(SpriteRenderer), typeof(Tile), typeof(_2dxFX_GrayScale));
		// Each pair of a shape becomes one child Cell at that local offset, so { 0, 0, 1, 0, 0, 1
		// } gives cells at (0,0), (1,0) and (0,1).
		var pieces = Shapes.Select((cells, i) => {
			var piece = Make("Piece" + i, prefabs).AddComponent<TileSet>();
			for (var c = 0; c < cells.Length; c += 2) {
				Make("Cell", piece.gameObject, typeof(SpriteRenderer)).transform.localPosition = new Vector3(cells[c], cells[c + 1]);
			}
			return piece;
		}).ToArray();
		var bubble = Make("Bubble", prefabs, typeof(AutoDestroy), typeof(Renderer));
		var particles = bubble.AddComponent<ParticleSystem>();
		particles.duration = particles.startLifetime = .3f;
		var effect = bubble.AddComponent<ParticleEffect>();
		effect.sortingLayer = "Effects";
		effect.sortingOrder = 10;

		var holder = Make("Moving", scene);
		// Slots sit at world y -4, three units apart; Hold presses them through their world
		// position converted to screen coordinates.
		slots = new[] { 1.5f, 4.5f, 7.5f }.Select(x => {
			var slot = Make("Slot", scene, typeof(ButtonSpawn)).transform;
			slot.position = new Vector3(x, -4);
			return slot;
		}).ToArray();

		var ui = Make("UI", scene, typeof(RectTransform));
		startPage = Make("StartPage", ui, typeof(RectTransform), typeof(StartScreen));
		startPage.AddComponent<CPanel>().page = "StartScreen";
		startChildren = new[] { "Start", "GameOver", "YourScore" }.Select(n => Make(n, startPage, typeof(RectTransform)).transform).ToArray();
		Set(startPage.GetComponent<StartScreen>(), ("Start", startChildren[0]), ("GameOver", startChildren[1]), ("YourScore", startChildren[2]));
		Digits(startChildren[2].gameObject).AddComponent<ScoreCounter>();
		play = MakeButton("Play", startPage, typeof(StarLevelButton));
		rate = MakeButton("Rate", startPage, typeof(RateButton));
		Set(rate.GetComponent<RateButton>(), ("PackageID", "com.example.game"));
		share = MakeButton("Share", startPage, typeof(Share));
		Set(share.GetComponent<Share>(), ("PackageName", "com.example.game"));
		more = MakeButton("More", startPage, typeof(MoregameController));
		more.onClick.AddListener(more.GetComponent<MoregameController>().UpdateMoregame);
		// content is parented under Levels first, so GetComponentInParent, which starts at content
		// itself and finds nothing there, walks up to the ScrollRect on Levels.
		var content = Make("Content", Make("Levels", startPage, typeof(RectTransform), typeof(ScrollRect)), typeof(RectTransform));
		content.GetComponentInParent<ScrollRect>().content = (RectTransform) content.transform;
		var heartSprites = new[] { "Padlock", "Heart1", "Heart2", "Heart3" }.Select(n => new Sprite { name = n }).ToArray();
		levels = Enumerable.Range(0, 3).Select(i => {
			var level = MakeButton("Level", content, typeof(Image), typeof(LevelButton), typeof(LevelButtonLocker));
			Make("Label", level.gameObject, typeof(Text));
			level.GetComponent<Image>().sprite = new Sprite { name = "Button" };
			// Each button gets its own default LevelProfile; LevelButtonLocker reads its level,
			// and Screen prints the label text with the button's sprite name.
			Set(level.GetComponent<LevelButton>(), ("profile", new LevelProfile()), ("ListSpr", heartSprites));
			return level.transform;
		}).ToArray();
		item = Make("Item", startPage, typeof(Text));
		item.AddComponent<ItemCounter>().itemID = "Bomb";
		// Screen finds the inner Mask through item.GetChild(0).GetChild(0), so ItemMask must stay
		// item's first child and Mask its first child.
		var mask = Make("ItemMask", item);
		mask.AddComponent<ItemMask>().itemID = "Bomb";
		Make("Mask", mask);

		fieldPage = Make("FieldPage", ui, typeof(RectTransform));
		fieldPage.AddComponent<CPanel>().page = "Field";
		score = Digits(Make("Score", fieldPage, typeof(RectTransform))).transform;
		score.gameObject.AddComponent<ScoreCounter>();
		best = Digits(Make("Best", fieldPage, typeof(RectTransform))).transform;
		best.gameObject.AddComponent<ScoreBestCounter>();
		pauseBg = Make("PauseBg", fieldPage, typeof(RectTransform));
		pause = MakeButton("Pause", fieldPage);
		pauseRects = new[] { score, best, pause.transform };
		// These screen positions are what Screen reports as score x, best x and pause x.
		score.position = new Vector3(300, 1800);
		best.position = new Vector3(700, 1800);
		pause.transform.position = new Vector3(900, 1800);
		Set(pause.gameObject.AddComponent<PauseMenu>(), ("ScoreBtn", score), ("BestScoreBtn", best), ("Pause", pause.transform));
		pause.GetComponent<PauseMenu>().PauseBg = pauseBg;
		// Screen reports paused or playing from this object's own active flag.
		pauseBg.SetActive(false);
		restart = MakeButton("Restart", fieldPage);
		levelText = Make("Level", fieldPage, typeof(Text), typeof(LevelCounter)).GetComponent<Text>();
		targetText = Make("Target", fieldPage, typeof(Text), typeof(TargetScoreCounter)).GetComponent<Text>();
		levelBestText = Make("LevelBest", fieldPage, typeof(Text), typeof(BestScoreCounter)).GetComponent<Text>();
		levelBar = Make("ScoreBar", fieldPage, typeof(RectTransform), typeof(Slider), typeof(ScoreBar));
		((RectTransform) levelBar.transform).sizeDelta = new Vector2(300, 20);
		foreach (var star in new[] { StarType.First, StarType.Second, StarType.Third }) {
			var notch = Make("Notch", levelBar, typeof(RectTransform));
			((RectTransform) notch.transform).sizeDelta = new Vector2(20, 20);
			notch.AddComponent<ScoreBarNotch>().star = star;
		}
		// The field page starts hidden; both pages are registered with UIServer, which shows one
		// by name.
		fieldPage.SetActive(false);
		Set(Make("UIServer", ui).AddComponent<UIServer>(), ("panels", new[] { startPage.GetComponent<CPanel>(), fieldPage.GetComponent<CPanel>() }));

		var manager = game.AddComponent<GameManager>();
		var grid = game.AddComponent<GridManager>();
		grid.googleAnanytics = analytics;
		Set(grid, ("TileObj", tile), ("RootTile", Make("Tiles", scene).transform));
		Set(manager, ("ParentMovingObj", holder.transform), ("MyBlock", pieces), ("MyColor", sprites),
			("AbleClr", Able), ("NAbleClr", NotAble), ("BtnSpawn", slots.Select(s => s.GetComponent<ButtonSpawn>()).ToArray()),
			("BubbleScore", bubble), ("myStartscr", startPage.GetComponent<StartScreen>()), ("numberSpr", digits),
			("ScorePanel", (RectTransform) score));
		play.onClick.AddListener(play.GetComponent<StarLevelButton>().OnClick);
		play.onClick.AddListener(manager.StartGame);
		restart.onClick.AddListener(manager.Restart);

		// Activating the root wakes and enables every script under the scene in one pass; the ten
		// frames that follow run Start, the first updates and any opening transitions.
		scene.SetActive(true);
		Run(.2f);
	}

	/// <summary>
	/// RectTransform goes to the constructor so it replaces the default Transform; the object stays
	/// inactive while it is parented and filled, then becomes active only if it has a parent, so
	/// roots stay off until activated by hand.
	/// </summary>
	static GameObject Make(string name, GameObject parent, params Type[] types) {
		var obj = new GameObject(name, types.Where(t => t == typeof(RectTransform)).ToArray());
		obj.SetActive(false);
		obj.transform.SetParent(parent?.transform, false);
		foreach (var t in types.Where(t => t != typeof(RectTransform))) {
			obj.AddComponent(t);
		}
		obj.SetActive(parent != null);
		return obj;
	}

	static Button MakeButton(string name, GameObject parent, params Type[] types) {
		return Make(name, parent, new[] { typeof(RectTransform), typeof(Button) }.Concat(types).ToArray()).GetComponent<Button>();
	}

	/// <summary>
	/// Four images per score panel; Number prints only those whose alpha is above zero.
	/// </summary>
	static GameObject Digits(GameObject panel) {
		for (var i = 0; i < 4; i++) {
			Make("Digit", panel, typeof(Image));
		}
		return panel;
	}

	static AudioClip[] Clips(params string[] names) {
		return names.Select(n => new AudioClip { name = n }).ToArray();
	}

	/// <summary>
	/// Sets serialized fields by name, as the scene file does.
	/// </summary>
	static void Set(object target, params (string name, object value)[] fields) {
		// Fields are found by name, public or private; a name the type lacks makes GetField return
		// null and SetValue throw, so a misspelled name fails during construction.
		foreach (var (name, value) in fields) {
			target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
		}
	}

	public void Run(float seconds) {
		// The half-frame margin absorbs float error in t, so the frame count is seconds /
		// FrameTime rounded: .2 runs ten frames, .1 five, and anything under .01 none.
		for (var t = 0f; t < seconds - FrameTime / 2; t += FrameTime) {
			Engine.Frame(FrameTime);
		}
	}

	/// <summary>
	/// Presses slot s (1 to 3) and moves the pointer so that the held piece's (0, 0) cell is over
	/// cell (x, y); returns the screen with the preview. Release drops the piece.
	/// </summary>
	public string Hold(int s, int x, int y) {
		// s counts from 1; the pointer is placed on the slot first so the press lands where the
		// piece sits.
		Input.mousePosition = camera.WorldToScreenPoint(slots[s - 1].position);
		slots[s - 1].gameObject.SendMessage("OnMouseDown");
		// One frame lets the press be handled before the pointer moves.
		Engine.Frame(FrameTime);
		// For drag 1 4 5 the pointer goes to world (4, 2), three units below the target cell.
		Input.mousePosition = camera.WorldToScreenPoint(new Vector3(x, y - 3));
		Run(.1f);
		return Screen();
	}

	public void Release() {
		// Ten frames follow the release, so the drop and its effects settle before the next screen
		// is read.
		Input.ReleaseMouse();
		Run(.2f);
	}

	/// <summary>
	/// Runs one typed command and prints the screen after it.
	/// </summary>
	public void Command(string line) {
		// Empty entries are dropped, so extra spaces between words are harmless.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		var buttons = new Dictionary<string, Button> { { "start", play }, { "pause", pause }, { "restart", restart }, { "rate", rate }, { "share", share }, { "more", more } };
		if (words.Length == 1 && buttons.ContainsKey(words[0])) {
			// Only a button on the screen can be clicked.
			if (buttons[words[0]].gameObject.activeInHierarchy) {
				buttons[words[0]].onClick.Invoke();
			}
			// Frames run even when the button was not visible, so a refused click still advances
			// time.
			Run(.2f);
		} else if (words.Length == 4 && words[0] == "drag" && int.TryParse(words[1], out var s) && s >= 1 && s <= 3
			&& int.TryParse(words[2], out var x) && int.TryParse(words[3], out var y)) {
			// A drag prints two screens: the preview while held and, at the end of Command, the
			// result after release.
			Console.Write(Hold(s, x, y));
			Release();
		} else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out var seconds)) {
			Run(seconds);
		} else if (words.Length == 2 && words[0] == "level" && int.TryParse(words[1], out var level)) {
			// Starts the level without clicking a level button, so nothing here consults
			// LevelButtonLocker.
			LevelButton.PlayLevel(level);
			Run(.2f);
		} else {
			Console.WriteLine(Help);
			return;
		}
		Console.Write(Screen());
	}

	/// <summary>
	/// What the player sees, read from the scene's objects.
	/// </summary>
	public string Screen() {
		var text = new StringBuilder();
		// A hidden panel stays active until its transition ends, so mid-transition both pages can
		// print, as StartScreen + Field.
		var pages = new[] { startPage, fieldPage }.Where(p => p.activeInHierarchy).Select(p => p.GetComponent<CPanel>().page);
		text.AppendLine("page: " + string.Join(" + ", pages) + (startPage.activeInHierarchy
			? " [" + string.Join(" ", startChildren.Where(c => c.gameObject.activeSelf).Select(c => c.name)) + "]" : ""));
		if (startPage.activeInHierarchy) {
			if (startChildren[2].gameObject.activeInHierarchy) {
				text.AppendLine("your score: " + Number(startChildren[2]));
			}
			// The level object has no Text of its own, so GetComponentInChildren returns its
			// Label; a missing sprite prints nothing after the label.
			text.AppendLine("levels: " + string.Join(", ", levels.Select(l => l.GetComponentInChildren<Text>().text + " " + l.GetComponent<Image>().sprite?.name)));
			text.AppendLine("item: " + item.GetComponent<Text>().text + (item.transform.GetChild(0).GetChild(0).gameObject.activeSelf ? ", mask shown" : ""));
		}
		if (fieldPage.activeInHierarchy) {
			// The scale is shown only while the score panel's scale differs from (1, 1, 1).
			text.AppendLine("score: " + Number(score) + (score.localScale == Vector3.one ? "" : " (panel scale " + score.localScale.x.ToString("0.00") + ")") + "  best: " + Number(best));
			text.AppendLine(levelText.text + "  target: " + targetText.text + "  level best: " + levelBestText.text
				+ "  bar: " + levelBar.GetComponent<Slider>().value.ToString("0.00") + "  notches: "
				+ string.Join(" ", levelBar.transform.Children().Select(n => ((RectTransform) n).anchoredPosition.x)));
			text.AppendLine((pauseBg.activeSelf ? "paused" : "playing") + (Time.timeScale == 0 ? ", time stopped" : "")
				+ "; score x " + pauseRects[0].position.x + ", best x " + pauseRects[1].position.x + ", pause x " + pauseRects[2].position.x);
		}
		// Rows print from the top, Height - 1, down to 0, with the row number on the left; the
		// ruler below labels ten columns.
		for (var y = GridManager.Height - 1; y >= 0; y--) {
			text.Append(y + " ");
			for (var x = 0; x < GridManager.Width; x++) {
				// An empty grid cell prints a space; a tile with no sprite prints '.'.
				text.Append(GridManager.Tiles[x, y] == null ? ' ' : Cell(GridManager.Tiles[x, y].GetComponent<SpriteRenderer>(),
					GridManager.Tiles[x, y].GetComponent<_2dxFX_GrayScale>()._EffectAmount > 0));
			}
			text.AppendLine();
		}
		text.AppendLine("  0123456789");
		for (var i = 0; i < slots.Length; i++) {
			text.Append("slot " + (i + 1) + ": ");
			// A slot is empty when it has no child, as after Pool.Recycle takes a piece off its
			// parent.
			if (slots[i].childCount == 0) {
				text.AppendLine("empty");
				continue;
			}
			// The slot's first child is the piece; its colour is read from its first cell, and
			// each cell's local offset follows.
			var cells = slots[i].GetChild(0).Children();
			text.AppendLine(Cell(cells[0].GetComponent<SpriteRenderer>(), false) + " "
				+ string.Join("", cells.Select(c => "(" + c.localPosition.x + "," + c.localPosition.y + ")")));
		}
		// Only active objects are counted, so the inactive Bubble template is not.
		text.AppendLine("bubbles: " + UnityEngine.Object.FindObjectsOfType<AutoDestroy>().Length + "  background scale: " + background.transform.localScale.x.ToString("0.00"));
		return text.ToString();
	}

	/// <summary>
	/// '.' for no sprite, the colour's letter, lower case in the "not able" colour, '*' while fading
	/// and '#' when greyed.
	/// </summary>
	static char Cell(SpriteRenderer renderer, bool grey) {
		// Grey wins over everything else; for instance, a sprite named B in the NotAble colour
		// prints 'b', and in Able with alpha .5 it prints '*'.
		if (renderer.sprite == null) {
			return '.';
		}
		var letter = renderer.sprite.name[0];
		return grey ? '#' : renderer.color == NotAble ? char.ToLower(letter) : renderer.color.a < 1 ? '*' : letter;
	}

	/// <summary>
	/// The digits that a score panel's images show.
	/// </summary>
	static string Number(Transform panel) {
		// Joins the sprite names of the visible digit images in child order; an image with alpha 0
		// is skipped and one with no sprite adds nothing.
		return string.Concat(panel.Children().Select(d => d.GetComponent<Image>()).Where(i => i.color.a > 0).Select(i => i.sprite?.name));
	}

	public static void Main() {
		var game = new Game();
		Console.Write(game.Screen());
		string line;
		// Input ends at end of stream or at a line that trims to quit.
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
			game.Command(line);
		}
	}
}

static class TransformChildren {
	public static List<Transform> Children(this Transform t) {
		// Transform enumerates its children; the list lets callers index them and stays fixed if
		// the hierarchy changes while it is in use.
		return t.Cast<Transform>().ToList();
	}
}
