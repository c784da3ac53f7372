/*
 * Checks the shipped packs and boards, the Settings level moves and a few public calls, all inside
 * the test process. Data comes through DataFactory after each test's constructor reloads it, and
 * boards are read back by setting Settings.currentPack and currentLevels. The "game state"
 * collection keeps xUnit from running these tests in parallel, since that state is static.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The level data and DataFactory, in this process: they share static state.</summary>
[Collection("game state")]
public class DataTests {
	/// <summary>
	/// xUnit makes a new instance for each test, so each test starts from freshly loaded data and a
	/// prefs path of its own.
	/// </summary>
	public DataTests() {
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Example.NewPrefs());
		Load();
	}

	static TextAsset Asset(string file) {
		return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file)));
	}

	static void Load() {
		DataFactory.LoadBoardsFromJson(Asset("boards.json"));
		DataFactory.LoadPacksFromJson(Asset("bundle.json"));
	}

	static int[][] Cells(BoardModel b) {
		return Enumerable.Range(0, b.dimension.x).Select(i => Enumerable.Range(0, b.dimension.y).Select(j => b.board[i, j]).ToArray()).ToArray();
	}

	/// <summary>The cells of a land reachable from its first cell.</summary>
	static int Reach(int[][] cells, int land) {
		// Assumes a square board; cells are flattened as k = i * n + j, so k = 7 with n = 5 is row
		// 1, column 2.
		int n = cells.Length;
		var seen = new bool[n, n];
		var todo = new System.Collections.Generic.Stack<int>(new[] { Enumerable.Range(0, n * n).First(k => cells[k / n][k % n] == land) });
		int count = 0;
		while (todo.Count > 0) {
			int k = todo.Pop(), i = k / n, j = k % n;
			// Drops steps that leave the board: from row 0 an upward step such as k = -3 gives i =
			// 0 and j = -3 under C# truncating division, so j < 0 catches it. Seen cells are
			// skipped, so a cell pushed twice counts once.
			if (i < 0 || i >= n || j < 0 || j >= n || seen[i, j] || cells[i][j] != land) {
				continue;
			}
			seen[i, j] = true;
			count++;
			// Sideways steps stay in the row, pushing -1 otherwise; at column 0, k - 1 would be
			// the previous row's last cell.
			foreach (int next in new[] { k - n, k + n, j > 0 ? k - 1 : -1, j < n - 1 ? k + 1 : -1 }) {
				todo.Push(next);
			}
		}
		return count;
	}

	[Fact]
	public void ShippedPacksNameDistinctSquareSolvableBoardsOfConnectedLands() {
		Assert.Equal(15, DataFactory.packs.Count);
		Assert.Equal(0, DataFactory.packs[0].starUnlock);
		var shapes = new System.Collections.Generic.HashSet<string>();
		for (int p = 0; p < 15; p++) {
			Assert.True(DataFactory.packs[p].boardIds.Count >= 6);
			Assert.True(p == 0 || DataFactory.packs[p].starUnlock > DataFactory.packs[p - 1].starUnlock);
			for (int l = 0; l < DataFactory.packs[p].boardIds.Count; l++) {
				Settings.currentPack = p;
				Settings.currentLevels[p] = l;
				BoardModel b = DataFactory.GetCurrentBoardModel();
				int n = b.dimension.x;
				Assert.Equal(n, b.dimension.y);
				int[][] cells = Cells(b);
				Assert.Equal(n, cells.SelectMany(r => r).Distinct().Count());
				// Each land is connected: the fill from its first cell reaches every cell of that
				// land.
				Assert.All(cells.SelectMany(r => r).Distinct(), land => Assert.Equal(cells.SelectMany(r => r).Count(c => c == land), Reach(cells, land)));
				Assert.InRange(n, b.stars == 1 ? 5 : 8, b.stars == 1 ? 8 : 10);
				// HashSet.Add returns false on a repeat, so no two boards in any pack share a
				// layout.
				Assert.True(shapes.Add(string.Join(",", cells.SelectMany(r => r))));
				Assert.True(b.rating1 > b.rating3);
				Assert.NotNull(Example.Solve(cells, b.stars));
			}
		}
	}

	[Fact]
	public void SecondLoadReplacesThePacks() {
		// This is the second load after the constructor's; the count staying at 15 shows the packs
		// are replaced, not appended.
		Load();
		Assert.Equal(15, DataFactory.packs.Count);
	}

	[Fact]
	public void CurrentBoardFollowsSettings() {
		Settings.currentPack = 10;
		Settings.currentLevels[10] = 2;
		BoardModel b = DataFactory.GetCurrentBoardModel();
		Assert.Equal(2, b.stars);
		Assert.Equal(Example.Board(10, 2), Cells(b));
	}

	[Fact]
	public void NextLevelMovesOnFromAMiddleLevelAndKeepsTheHighestPassed() {
		Settings.currentPack = 0;
		// From level 2 with 1 passed, NextLevel marks 2 as passed and moves to 3; from level 0 it
		// moves to 1 without lowering passed.
		Settings.SetCurrentLevels(0, 2);
		Settings.SetPassedLevels(0, 1);
		Settings.NextLevel();
		Assert.Equal(3, Settings.currentLevels[0]);
		Assert.Equal(2, Settings.passedLevels[0]);

		Settings.SetCurrentLevels(0, 0);
		Settings.NextLevel();
		Assert.Equal(1, Settings.currentLevels[0]);
		Assert.Equal(2, Settings.passedLevels[0]);
	}

	[Fact]
	public void NextLevelOnThePacksLastLevelMarksItPassedAndStays() {
		Settings.currentPack = 1;
		Settings.SetCurrentLevels(1, 5);
		Settings.SetPassedLevels(1, 4);
		Settings.NextLevel();
		Assert.Equal(5, Settings.currentLevels[1]);
		Assert.Equal(5, Settings.passedLevels[1]);
	}
}

/// <summary>Public calls that no screen makes, in this process with the engine stand-in's loop.</summary>
[Collection("game state")]
public class PublicCallTests {
	[Fact]
	public void SceneFadeInOutFadesInAtStartAndEndSceneFadesOutToHome() {
		GUITexture texture = null;
		SceneFadeInOut fade = null;
		PlayerLoop.sceneBuilder = level => {
			GameObject fader = new GameObject("fader");
			texture = fader.AddComponent<GUITexture>();
			texture.color = Color.black;
			fade = fader.AddComponent<SceneFadeInOut>();
			fade.fadeSpeed = 1.5f;
		};
		PlayerLoop.LoadScene(Settings.VICTORY_SCENE);
		Assert.Equal(Screen.width + 1, texture.pixelInset.width);
		// Capped at 100 frames, 2 seconds of game time at the default step, so a fade that never
		// ends fails the assertion instead of hanging.
		for (int i = 0; i < 100 && texture.enabled; i++) {
			PlayerLoop.RunFrame();
		}
		Assert.False(texture.enabled);
		Assert.Equal(0, texture.color.a);

		// Loading home reruns the builder, which reassigns texture and fade; ending keeps the
		// first fader's texture for the checks after the switch.
		GUITexture ending = texture;
		for (int i = 0; i < 100 && Application.loadedLevel != Settings.HOME_SCENE; i++) {
			fade.EndScene();
			Assert.True(ending.enabled);
			PlayerLoop.RunFrame();
		}
		Assert.True(ending.color.a >= 0.95f);
		Assert.Equal(Settings.HOME_SCENE, Application.loadedLevel);
		// sceneBuilder is static, so it is cleared for the tests that follow.
		PlayerLoop.sceneBuilder = null;
	}

	[Fact]
	public void ADotFadedAtTheFinishShowsAgainWhenActivated() {
		TileController tile = null;
		PlayerLoop.sceneBuilder = level => {
			tile = new GameObject("tile").AddComponent<TileController>();
			tile.dot = new GameObject("dot");
			tile.dot.AddComponent<SpriteRenderer>();
			tile.star = new GameObject("star");
		};
		PlayerLoop.LoadScene(Settings.GAME_SCENE);
		tile.DisableDot();
		for (int i = 0; i < 30; i++) {
			PlayerLoop.RunFrame();
		}
		Assert.False(tile.dot.activeSelf);
		tile.ActiveDot();
		Assert.Equal(1, tile.dot.GetComponent<SpriteRenderer>().color.a);
		PlayerLoop.sceneBuilder = null;
	}

	[Fact]
	public void OtherGamesOpensThePublishersStorePage() {
		var output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		RateUtils.OtherGames();
		Console.SetOut(console);
		Assert.Equal("[url] market://search?q=pub:XXX\n", output.ToString());
	}
}
