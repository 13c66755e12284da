/*
 * Tests run the scene through the Game host and check the text it writes to the console: screens,
 * sounds, music, ads, analytics, URLs and Android calls. Each test first calls Load, which saves
 * preferences to a temporary file, points PlayerPrefs at it, clears the chosen level, builds a new
 * Game and seeds Random. After that, Do or Printed capture what one command or action prints, and
 * LastScreen, Line and Row cut one screen, line or board row out of that text. Fill marks tiles
 * taken straight through GridManager, and Cells reads a dealt piece's cell offsets, so a test can
 * build a board around whatever piece it was given.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps static state (GameManager.Ins, GridManager.Tiles, LevelButton.all, LevelProfile.main).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example's scene with its own commands and reads what it prints.
/// </summary>
public class GameTests : IDisposable {
	/// <summary>
	/// Printed empties this before each action, so the captured text holds only that action's
	/// output.
	/// </summary>
	readonly StringWriter output = new StringWriter();
	/// <summary>
	/// GetTempFileName creates the empty file; Dispose deletes it after the test.
	/// </summary>
	readonly string prefs = Path.GetTempFileName();
	Game game;

	public GameTests() {
		// xUnit makes a new instance for each test, so each test writes into its own StringWriter.
		Console.SetOut(output);
	}

	public void Dispose() {
		File.Delete(prefs);
	}

	/// <summary>
	/// Starts the program with these saved values and, with a seed, known pieces.
	/// </summary>
	Game Load(string saved = "", int seed = 0) {
		// Space-separated key=value pairs become one pair per line, the format PlayerPrefs reads;
		// "Heart0=2" gives one line, and "" leaves the file empty, so no key is set.
		File.WriteAllText(prefs, saved.Replace(' ', '\n'));
		// Setting the path also drops PlayerPrefs' cached values, so the next read takes this
		// file.
		PlayerPrefs.path = prefs;
		LevelProfile.main = null;
		game = new Game();
		// Seeded after the Game is built, so pieces drawn later, as on start, repeat with the
		// seed; the default 0 gives a fixed deal too.
		UnityEngine.Random.InitState(seed);
		return game;
	}

	string Printed(Action action) {
		output.GetStringBuilder().Clear();
		action();
		return output.ToString();
	}

	string Do(string command) {
		return Printed(() => game.Command(command));
	}

	/// <summary>
	/// The last screen in what a command printed.
	/// </summary>
	static string LastScreen(string printed) {
		// If nothing printed "page:", LastIndexOf gives -1 and Substring throws.
		return printed.Substring(printed.LastIndexOf("page:"));
	}

	static string Line(string screen, string start) {
		// First throws when no line starts with start; TrimEnd drops trailing spaces and any
		// carriage return.
		return screen.Split('\n').First(l => l.StartsWith(start)).TrimEnd();
	}

	static string Row(string screen, int y) {
		// A board row prints as its number, a space, then one character per column; for y = 4, "4
		// ..X......" gives "..X......".
		return Line(screen, y + " ").Substring(2);
	}

	(int x, int y)[] Cells(int slot) {
		// Slots are numbered from 1; the piece is the slot's first child, and each of its children
		// is one cell at a whole-number local offset.
		return game.slots[slot - 1].GetChild(0).Cast<Transform>().Select(c => ((int) c.localPosition.x, (int) c.localPosition.y)).ToArray();
	}

	static void Fill(Func<int, int, bool> where) {
		// One sprite named X, so every filled tile prints as X.
		var placed = new Sprite { name = "X" };
		for (var x = 0; x < GridManager.Width; x++) {
			for (var y = 0; y < GridManager.Height; y++) {
				if (where(x, y)) {
					GridManager.Tiles[x, y].SetImage(placed);
				}
			}
		}
	}

	/// <summary>
	/// Two free cells in each row and column, none of them side by side: only a one-cell piece fits.
	/// </summary>
	static bool AllButTwoAcross(int x, int y) {
		// Row 2, for example, is free only at x = 2 and x = 7; the free cells of any row are five
		// columns apart.
		return x != y && x != (y + 5) % 10;
	}

	[Fact]
	public void StartScreenShowsStartPlaysMenuLogsMainAndHidesPromotions() {
		var shown = Printed(() => Load());
		Assert.Contains("page: StartScreen [Start]", game.Screen());
		Assert.Contains("music: Menu (loop)", shown);
		Assert.Contains("analytics: screen Main", shown);
		// Ordinal order puts _RateGame last, because '_' comes after the capital letters.
		Assert.Equal(new[] { "MoreGame", "ShareGame", "_RateGame" }, PrintHelper.instance.hidden.OrderBy(n => n, StringComparer.Ordinal));
	}

	[Fact]
	public void PlayOpensTheFieldWithScoreZeroAndThreePieces() {
		Load();
		var shown = Do("start");
		Assert.StartsWith("page: Field", Line(shown, "page"));
		Assert.Contains("music: Field (loop)", shown);
		Assert.Contains("sound: start", shown);
		Assert.StartsWith("score: 0 ", Line(shown, "score"));
		foreach (var slot in new[] { 1, 2, 3 }) {
			Assert.Matches("^slot " + slot + ": [RGBYP] \\(0,0\\)", Line(shown, "slot " + slot));
		}
	}

	[Fact]
	public void HeldPieceShowsItsGhostAndTheLineItWouldFillAndMovingOffRestores() {
		Load();
		Do("start");
		var cells = Cells(1);
		// Row 0 is filled except where the piece would land at (0,0), so holding it there would
		// complete the row.
		Fill((x, y) => y == 0 && !cells.Contains((x, 0)));
		// "slot 1: " is eight characters long, so index 8 is the piece's colour letter.
		var colour = Line(game.Screen(), "slot 1")[8];
		var held = game.Hold(1, 0, 0);
		var row = Row(held, 0);
		// The whole row shows in the piece's colour, upper or lower case, and the lower-case
		// letters are exactly the piece's cells that fall in row 0.
		Assert.Equal(10, row.Count(c => char.ToUpper(c) == colour));
		Assert.Equal(cells.Count(c => c.y == 0), row.Count(c => c == char.ToLower(colour)));
		// The world point (30, 30) lies off the board, so after a frame the ghost and the
		// highlight should be gone and only the X tiles left.
		Input.mousePosition = game.camera.WorldToScreenPoint(new Vector3(30, 30));
		game.Run(.1f);
		Assert.Equal(new string('X', 10 - cells.Count(c => c.y == 0)), Row(game.Screen(), 0).Replace(".", ""));
	}

	[Fact]
	public void LegalDropSnapsScoresACellAPointAndLands() {
		Load();
		Do("start");
		var cells = Cells(1);
		var colour = Line(game.Screen(), "slot 1")[8];
		// The piece's origin goes to column 3, row 4, so its cell (cx, cy) lands at row 4 + cy,
		// column 3 + cx.
		var shown = Do("drag 1 3 4");
		var after = LastScreen(shown);
		Assert.Contains("sound: land", shown);
		Assert.StartsWith("score: " + cells.Length + " ", Line(after, "score"));
		Assert.All(cells, c => Assert.Equal(colour, Row(after, 4 + c.y)[3 + c.x]));
		Assert.Equal(cells.Length, Enumerable.Range(0, 10).Sum(y => Row(after, y).Count(ch => ch != '.')));
		Assert.Equal("slot 1: empty", Line(after, "slot 1"));
	}

	[Theory]
	[InlineData(20, 20, false)]
	[InlineData(0, 0, true)]
	public void DropOutsideTheBoardOrOnTakenCellsSendsThePieceBack(int x, int y, bool taken) {
		Load();
		Do("start");
		Fill((cx, cy) => taken && cx == 0 && cy == 0);
		var before = Line(game.Screen(), "slot 1");
		var after = Do($"drag 1 {x} {y}");
		after = LastScreen(after);
		Assert.Equal(before, Line(after, "slot 1"));
		Assert.StartsWith("score: 0 ", Line(after, "score"));
		Assert.DoesNotContain("sound: land", after);
		// The cast to Vector2 drops z, so only x and y are compared with the half scale.
		Assert.Equal(new Vector2(.5f, .5f), (Vector2) game.slots[0].GetChild(0).localScale);
	}

	[Theory]
	[InlineData(false, 10)]
	[InlineData(true, 40)]
	public void FullLinesClearTogetherAndScoreNSquaredTimesTen(bool column, int lineScore) {
		Load();
		Do("start");
		var cells = Cells(1);
		Fill((x, y) => (y == 0 || column && x == 0) && !cells.Contains((x, y)));
		var shown = Do("drag 1 0 0");
		var after = LastScreen(shown);
		Assert.Contains("sound: set", shown);
		Assert.StartsWith("score: " + (cells.Length + lineScore) + " ", Line(after, "score"));
		var cleared = column ? 19 : 10;
		Assert.Contains("bubbles: " + cleared + " ", after);
		// Right after the clear, every cell of row 0 shows '*' while the tiles already hold no
		// image.
		Assert.Equal(new string('*', 10), Row(after, 0));
		Assert.False(GridManager.Tiles[5, 0].isHaveImage);
		// A piece dropped on the fading row stays there after the fade.
		var colour = Line(after, "slot 2")[8];
		// The second piece goes onto (5,0) while the row is still fading; after 1.5 s only that
		// cell should be left in the row.
		Do("drag 2 5 0");
		game.Run(1.5f);
		Assert.Equal(".....", Row(game.Screen(), 0).Substring(0, 5));
		Assert.Equal(colour, Row(game.Screen(), 0)[5]);
		Assert.Contains("bubbles: 0 ", game.Screen());
	}

	[Fact]
	public void ThreeNewPiecesAppearWhenAllSlotsAreUsed() {
		Load();
		Do("start");
		Do("drag 1 0 0");
		Do("drag 2 0 3");
		var shown = Do("drag 3 0 6");
		var after = LastScreen(shown);
		foreach (var slot in new[] { 1, 2, 3 }) {
			Assert.DoesNotContain("empty", Line(after, "slot " + slot));
		}
	}

	[Fact]
	public void ScoreDigitsFollowTheScoreBestShowsTheSavedBestAndThePanelPulsesOnce() {
		// The saved best is 2; the score line ends with it before any drop.
		Load("score=2");
		var shown = Do("start");
		Assert.EndsWith("best: 2", Line(shown, "score"));
		shown = Do("drag 1 0 0");
		Assert.Contains("(panel scale", Line(LastScreen(shown), "score"));
		game.Run(2);
		// After 2 s the pulse is over and the score line is back to its plain form.
		Assert.Equal("score: " + GameManager.Ins.GetScore() + "  best: 2", Line(game.Screen(), "score"));
		// A second scoring drop must not pulse the panel again.
		shown = Do("drag 2 0 5");
		Assert.DoesNotContain("panel scale", shown);
		// No save happened without a game over, so a fresh load with nothing saved shows best 0.
		Load();
		Assert.EndsWith("best: 0", Line(Do("start"), "score"));
	}

	[Fact]
	public void GameOverComesWhenNoPieceLeftFitsSavesTheBestAndReturnsToTheStartPage() {
		// With seed 14 on this board, slot 1 holds a one-cell piece and slot 2 a lower-case piece
		// that holding leaves unchanged.
		Load(seed: 14);
		Fill(AllButTwoAcross);
		var shown = Do("start");
		Assert.Matches("^slot 1: [RGBYP] \\(0,0\\)$", Line(shown, "slot 1"));
		Assert.Matches("^slot 2: [rgbyp] ", Line(shown, "slot 2"));
		Assert.Equal(Line(shown, "slot 2"), Line(game.Hold(2, 0, 0), "slot 2"));
		game.Release();
		// (0,0) is free because x == y; this drop scores 1 and leaves no piece that fits.
		shown = Do("drag 1 0 0");
		Assert.Contains("sound: lose", shown);
		shown = Do("wait .5");
		Assert.Contains('#', Row(shown, 1));
		// shown was reset at the first wait, so the check proves the lose sound does not repeat
		// during the waits.
		shown += Do("wait 2");
		Assert.DoesNotContain("sound: lose", shown);
		Assert.Contains("ad: interstitial asked for", shown);
		Assert.Contains("music: Menu (loop)", shown);
		shown = LastScreen(shown);
		Assert.Contains("page: StartScreen [GameOver YourScore]", shown);
		Assert.Contains("your score: 1\n", shown);
		Assert.Equal("..........", Row(shown, 1));
		Assert.Equal("slot 1: empty", Line(shown, "slot 1"));
		Assert.Contains("score=1", File.ReadAllText(prefs));
		// Trim drops the newline that WriteAllLines ends the file with.
		Load(File.ReadAllText(prefs).Trim());
		Assert.EndsWith("best: 1", Line(Do("start"), "score"));
	}

	[Theory]
	[InlineData("", "score=0")]
	[InlineData("score=5", "score=5")]
	public void TheBestIsSavedOnlyWhenHigher(string saved, string kept) {
		Load(saved);
		// On a full board the first deal already fits nowhere; an empty save gets score=0, while a
		// saved 5 stays because 0 is not higher.
		Fill((x, y) => true);
		Assert.Contains("sound: lose", Do("start"));
		Assert.Equal(kept, File.ReadAllText(prefs).Trim());
	}

	[Fact]
	public void PauseSlidesTheButtonsStopsTimeAndBlocksDragsUntilPressedAgain() {
		Load();
		Do("start");
		var shown = Do("pause");
		Assert.Contains("ad: interstitial asked for", shown);
		Assert.StartsWith("paused", Line(shown, "pause"));
		shown = Do("wait 1");
		// After the one-second slide, time is stopped and the buttons sit at these x positions.
		Assert.Equal("paused, time stopped; score x 700, best x 1500, pause x 1300", Line(shown, "pause"));
		var before = Line(shown, "slot 1");
		// Holding a piece while paused changes nothing.
		Assert.Equal(before, Line(game.Hold(1, 0, 0), "slot 1"));
		game.Release();
		Do("pause");
		shown = Do("wait 1");
		Assert.Equal("playing; score x 300, best x 700, pause x 900", Line(shown, "playing"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void APausePressDuringTheSlideIsIgnored() {
		Load();
		Do("start");
		// The click goes straight to the button, and 0.2 s later the slide is still running, so
		// the pause command that follows is ignored and the game stays paused.
		game.pause.onClick.Invoke();
		game.Run(.2f);
		var shown = Do("pause");
		Assert.StartsWith("paused", Line(shown, "pause"));
		Assert.Equal("paused, time stopped; score x 700, best x 1500, pause x 1300", Line(Do("wait 1"), "pause"));
	}

	[Fact]
	public void RestartClearsBoardAndSlotsAndStartsAtZero() {
		Load();
		Do("start");
		Do("drag 1 0 0");
		var shown = Do("restart");
		Assert.Contains("sound: start", shown);
		Assert.StartsWith("score: 0 ", Line(shown, "score"));
		Assert.All(Enumerable.Range(0, 10), y => Assert.Equal("..........", Row(shown, y)));
		Assert.DoesNotContain("empty", Line(shown, "slot 1"));
	}

	[Fact]
	public void RateOpensTheMarketPage() {
		Load();
		Assert.Contains("open URL: market://details?id=com.example.game", Do("rate"));
	}

	[Fact]
	public void ShareStartsASendIntentWithTheStoreLinkThroughTheChooser() {
		Load();
		var shown = Do("share");
		Assert.Contains("setAction(android.content.Intent.ACTION_SEND)", shown);
		Assert.Matches("putExtra\\(android.content.Intent.EXTRA_TEXT, http://play.google.com/store/apps/details\\?id=", shown);
		Assert.Contains("currentActivity.startActivity(android.content.Intent.createChooser())", shown);
	}

	[Fact]
	public void MoreGamesAsksTheActivityForItsExitPopup() {
		Load();
		Assert.Contains("android: com.unity3d.player.UnityPlayer.currentActivity.exitPopup()", Do("more"));
	}

	[Fact]
	public void LevelButtonsAreNumberedShowPadlockOrHeartAndAClickChoosesTheLevel() {
		Load("Heart0=2");
		// The scene loaded a second time.
		Load("Heart0=2");
		Assert.Equal("levels: 1 Heart2, 2 Button, 3 Padlock", Line(game.Screen(), "levels"));
		Do("level 2");
		Assert.StartsWith("Level 2 ", Line(Do("start"), "Level"));
	}

	[Fact]
	public void ALevelClickDuringAPanelTransitionIsIgnored() {
		Load();
		Do("level 1");
		// Play starts a panel transition; PlayLevel(2) during it leaves level 1 chosen.
		game.play.onClick.Invoke();
		// The level buttons are static, so loading again checks that the numbering does not run on
		// past 3.
		LevelButton.PlayLevel(2);
		Assert.Equal(1, LevelProfile.main.level);
	}

	[Fact]
	public void TheFieldShowsLevelTargetLevelBestScoreBarAndNotchesAtTheStarScores() {
		Load("Best_Score_1=77");
		Do("level 1");
		// Level best 77 comes from Best_Score_1; the bar starts at 0.00.
		Assert.Equal("Level 1  target: 100  level best: 77  bar: 0.00  notches: 90 190 290", Line(Do("start"), "Level"));
		Do("drag 1 0 0");
		// The bar is the score over 300, written with two decimals.
		Assert.Contains("bar: " + (GameManager.Ins.GetScore() / 300f).ToString("0.00"), Line(Do("wait 2"), "Level"));
		Do("restart");
		Assert.Contains("bar: 0.00", Line(Do("wait 2"), "Level"));
	}

	[Fact]
	public void TheScoreBarStaysEmptyWithNoLevel() {
		Load();
		Do("start");
		Assert.Contains("bar: 0.00 ", LastScreen(Do("drag 1 0 0")));
	}

	[Theory]
	[InlineData("Bomb=0", "item: 0, mask shown")]
	[InlineData("Bomb=3", "item: 3")]
	public void TheItemCounterShowsTheSavedCountAndItsMaskWhileItIsZero(string saved, string shown) {
		Load(saved);
		Assert.Equal(shown, Line(game.Screen(), "item"));
	}

	[Theory]
	[InlineData(9, "1.80")]
	[InlineData(2, "1.00")]
	public void TheBackgroundScaleFollowsTheCameraAboveItsFloor(float size, string scale) {
		Load();
		game.camera.orthographicSize = size;
		// A size of 2 stays at the scale's floor of 1.00.
		Assert.EndsWith("background scale: " + scale, Line(Do("wait .1"), "bubbles"));
	}

	[Fact]
	public void EffectsDrawOnTheirSortingLayerAndAreRecycledAfterTheirLifetime() {
		Load();
		Do("start");
		// Filling inside the lambda reads the piece's cells once for each board cell.
		Fill((x, y) => y == 0 && !Cells(1).Contains((x, y)));
		Do("drag 1 0 0");
		var effect = UnityEngine.Object.FindObjectsOfType<ParticleEffect>()[0].GetComponent<Renderer>();
		Assert.Equal(("Effects", 10), (effect.sortingLayerName, effect.sortingOrder));
		// The ten bubbles still show at 0.4 s and are recycled by 0.7 s.
		Assert.Contains("bubbles: 10 ", Do("wait .4"));
		Assert.Contains("bubbles: 0 ", Do("wait .3"));
		var background = UnityEngine.Object.FindObjectsOfType<SetSortingLayer>()[0].GetComponent<Renderer>();
		Assert.Equal(("Background", -1), (background.sortingLayerName, background.sortingOrder));
	}

	[Fact]
	public void RefreshAllShowsANewSavedItemCount() {
		Load("Bomb=0");
		// SetInt without Save, so RefreshAll must read the in-memory value.
		PlayerPrefs.SetInt("Bomb", 2);
		ItemCounter.RefreshAll();
		Assert.Equal("item: 2", Line(game.Screen(), "item"));
	}

	[Fact]
	public void OnlyTheLastOpenLevelScrollsIntoView() {
		Load("Heart0=1");
		var scroll = game.play.transform.parent.GetComponentInChildren<UnityEngine.UI.ScrollRect>();
		LevelButton.all[1].ShowItIfItCurrentLevel();
		Assert.Equal(Vector2.zero, scroll.velocity);
		LevelButton.all[2].ShowItIfItCurrentLevel();
		Assert.Equal(Vector2.up * 10f, scroll.velocity);
		// The scrolled button is moved to half the screen height, 960 for the 1920 default.
		Assert.Equal(UnityEngine.Screen.height / 2, LevelButton.all[2].transform.position.y);
	}
}
