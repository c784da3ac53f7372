/*
 * Plays the game screen end to end. Each test starts the example in its own process with a new
 * prefs file, sends taps and waits, and inspects the shows it prints. OpenFirstPack brings a run
 * to stage 1 of the first pack, whose board is read here from the shipped data to aim taps and to
 * find a solution.
 */
using System;
using System.Linq;
using Xunit;
using static Example;

/// <summary>The game screen, run through the example as the game runs.</summary>
public class GameTests {
	static readonly int[][] Board = Example.Board(0, 0);
	static readonly int N = Board.Length;

	/// <summary>
	/// Two taps on one cell; the run reads them as two commands because commands are joined by
	/// newlines. The first tap makes a dot and the second a king.
	/// </summary>
	static string Twice(int i, int j) {
		return Cell(N, i, j) + "\n" + Cell(N, i, j);
	}

	[Fact]
	public void TapsCycleDotKingAndEmpty() {
		string output = Run(NewPrefs(), OpenFirstPack.Concat(new[] { Cell(N, 0, 0), "show", Cell(N, 0, 0), "show", Cell(N, 0, 0), "show" }).ToArray());
		string[] screens = Shows(output);
		Assert.EndsWith(" +dot", Tiles(screens[0])[0]);
		Assert.EndsWith(" +star", Tiles(screens[1])[0]);
		Assert.EndsWith(ACTIVE, Tiles(screens[2])[0]);
	}

	[Fact]
	public void BrokenRulesTurnTheirCellsToTheAlertColour() {
		// Two kings in one land, in other rows and columns and not touching.
		var cells = Enumerable.Range(0, N * N).Select(k => new[] { k / N, k % N }).ToArray();
		// Searches every ordered pair of cells for the first match; the distance limits also keep
		// a cell from pairing with itself.
		int[][] pair = cells.SelectMany(a => cells.Select(b => new[] { a, b }))
			.First(p => Board[p[0][0]][p[0][1]] == Board[p[1][0]][p[1][1]] && Math.Abs(p[0][0] - p[1][0]) > 1 && Math.Abs(p[0][1] - p[1][1]) > 1);
		// Each step puts down two kings that break one rule, shows, then clears one king: touching
		// at (0,0) and (1,1), a shared row with (0,2), and a shared column with (2,0).
		string output = Run(NewPrefs(), OpenFirstPack.Concat(new[] {
			// A tap on a king clears it.
			Twice(0, 0), Twice(1, 1), "show", Cell(N, 1, 1),
			Twice(0, 2), "show", Cell(N, 0, 2),
			Twice(2, 0), "show", Cell(N, 2, 0), Cell(N, 0, 0),
			Twice(pair[0][0], pair[0][1]), Twice(pair[1][0], pair[1][1]), "show" }).ToArray());
		var screens = Shows(output).Select(Tiles).ToArray();
		// Reads show s at tile index i * N + j, the same order that Cell taps use.
		Func<int, int, int, bool> alert = (s, i, j) => screens[s][i * N + j].Contains(ALERT);
		Assert.True(alert(0, 0, 0) && alert(0, 1, 1) && !alert(0, 0, 1) && !alert(0, 2, 2));
		Assert.True(Enumerable.Range(0, N).All(j => alert(1, 0, j)) && !alert(1, 1, 0));
		Assert.True(Enumerable.Range(0, N).All(i => alert(2, i, 0)) && !alert(2, 0, 1));
		int land = Board[pair[0][0]][pair[0][1]];
		Assert.True(cells.All(c => alert(3, c[0], c[1]) == (Board[c[0]][c[1]] == land)));
	}

	[Fact]
	public void ASolvedBoardHidesDotsShowsFinishStarsAndOpensVictory() {
		string output = Run(NewPrefs(), OpenFirstPack.Concat(Play(0, 0)).Concat(new[] { "wait 1.5", "show", "wait 2", "show" }).ToArray());
		string[] screens = Shows(output);
		var tiles = Tiles(screens[0]);
		// One finish star per row, with no dot or king left after the 1.5 second wait.
		Assert.Equal(N, tiles.Count(t => t.EndsWith(" +finishStar")));
		Assert.DoesNotContain(tiles, t => t.Contains("+dot") || t.Contains("+star"));
		Assert.StartsWith("scene 4", screens[1]);
		Assert.Contains("collectedStarsText \"3 stars collected!\"", screens[1]);
	}

	[Fact]
	public void TheTimeTakenGivesTwoOrOneStar() {
		// Waiting 23 or 60 seconds before solving lowers the rating from the 3 stars that a quick
		// solve earns.
		string two = Run(NewPrefs(), OpenFirstPack.Concat(new[] { "wait 23" }).Concat(Win(0, 0)).Concat(new[] { "show" }).ToArray());
		Assert.Contains("collectedStarsText \"2 stars collected!\"", Screen(two));
		Assert.Contains("timeText \"00:23\"", Screen(two));
		Assert.EndsWith(ACTIVE, Line(Screen(two), "star2"));
		Assert.DoesNotContain(ACTIVE, Line(Screen(two), "star3"));
		string one = Run(NewPrefs(), OpenFirstPack.Concat(new[] { "wait 60" }).Concat(Win(0, 0)).Concat(new[] { "show" }).ToArray());
		Assert.Contains("collectedStarsText \"1 star collected!\"", Screen(one));
	}

	[Fact]
	public void TheClockCountsInMinutesAndSecondsAndStandsStillInTheMenu() {
		string output = Run(NewPrefs(), OpenFirstPack.Concat(new[] { "wait 65.1", "show", "tap menuBt", "wait 10", "tap backBt", "show" }).ToArray());
		// The ten seconds spent in the menu leave the clock at 1:05.
		Assert.Contains("timeText \"1:05\"", Shows(output)[^2]);
		Assert.Contains("timeText \"1:05\"", Screen(output));
	}

	[Fact]
	public void ResetAsksFirstYesEmptiesTheBoardNoKeepsIt() {
		string output = Run(NewPrefs(), OpenFirstPack.Concat(new[] { Twice(0, 0), "tap resetBt", "show", "tap quitNoBt", "show", "tap resetBt", "tap quitYesBt", "show" }).ToArray());
		string[] screens = Shows(output);
		Assert.Contains("quitDialog", screens[0]);
		Assert.DoesNotContain("quitDialog", screens[1]);
		Assert.EndsWith(" +star", Tiles(screens[1])[0]);
		Assert.StartsWith("scene 1", screens[2]);
		Assert.DoesNotContain(Tiles(screens[2]), t => t.Contains("+"));
	}

	[Fact]
	public void MenuHomeAndLevelAskFirstOnAnUnfinishedBoard() {
		string prefs = NewPrefs();
		string output = Run(prefs, OpenFirstPack.Concat(new[] { "tap menuBt", "tap homeBt", "show", "tap quitNoBt", "show", "tap homeBt", "tap quitYesBt", "show" }).ToArray());
		string[] screens = Shows(output);
		Assert.Contains("quitDialog", screens[0]);
		Assert.StartsWith("scene 1", screens[1]);
		Assert.DoesNotContain("quitDialog", screens[1]);
		Assert.StartsWith("scene 0", screens[2]);
		// Same prefs, so the tutorial is not shown again and the pack opens straight into the
		// game; menu, level and yes then lead to scene 2.
		output = Run(prefs, "tap packButtons[0]", "tap menuBt", "tap levelBt", "tap quitYesBt", "show");
		Assert.StartsWith("scene 2", Screen(output));
	}
}
