/*
 * Test helper: runs the example as its own process with commands on its stdin, a prefs file
 * of the test's own and FB_FRIENDS as given, and reads what it prints. It also reads the
 * shipped level data and finds a placement of kings for a board, to play it by taps.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;

static class Example {
	public static string NewPrefs() {
		return Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
	}

	public static string Run(string prefs, params string[] commands) {
		return RunWithFriends(prefs, "", commands);
	}

	public static string RunWithFriends(string prefs, string friends, params string[] commands) {
		var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll")) {
			RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
		start.Environment["PLAYERPREFS_FILE"] = prefs;
		start.Environment["FB_FRIENDS"] = friends;
		using (Process p = Process.Start(start)) {
			var output = p.StandardOutput.ReadToEndAsync();
			try {
				p.StandardInput.Write(string.Join("\n", commands) + "\n");
				p.StandardInput.Close();
			} catch (IOException) {
				// The run ended before it read every command (Application.Quit).
			}
			p.WaitForExit();
			return output.Result;
		}
	}

	/// <summary>Each show, with what the run printed after it until the next.</summary>
	public static string[] Shows(string output) {
		return output.Split("scene ").Skip(1).Select(show => "scene " + show).ToArray();
	}

	/// <summary>What the last show printed.</summary>
	public static string Screen(string output) {
		return Shows(output)[^1];
	}

	public const string ACTIVE = "RGBA(0.000, 0.506, 0.380, 1.000)";
	public const string ALERT = "RGBA(0.714, 0.502, 0.502, 1.000)";
	public const string DISABLED = "RGBA(0.447, 0.447, 0.447, 1.000)";
	public const string StoreUrl = "[url] market://details?id=com.sudoku.kings";

	/// <summary>On a fresh install: the first opening shows the tutorial, back, then stage 1.</summary>
	public static readonly string[] OpenFirstPack = { "tap packButtons[0]", "tap backBt", "tap packButtons[0]" };

	/// <summary>Taps that invite that many friends of FB_FRIENDS from the home screen.</summary>
	public static readonly string[] InviteFromHome = { "tap menuBt", "tap getFreeStarsBt", "tap freeCoinInviteBt", "tap freeCoinNoBt", "key escape" };

	public static string Friends(int count) {
		return string.Join(",", Enumerable.Range(1, count).Select(i => "friend" + i));
	}

	/// <summary>Each board cell of a show, in order: its line, then " +dot", " +star" or " +finishStar".</summary>
	public static List<string> Tiles(string screen) {
		var tiles = new List<string>();
		bool inTile = false;
		foreach (string line in screen.Split('\n')) {
			string name = line.Split(' ')[0];
			if (name == "tilePrefab(Clone)") {
				tiles.Add(line);
				inTile = true;
			} else if (inTile && (name == "dot" || name == "star" || name == "finishStar")) {
				tiles[tiles.Count - 1] += " +" + name;
			} else {
				inTile = false;
			}
		}
		return tiles;
	}

	/// <summary>The line of the first object of that name in a show, or null.</summary>
	public static string Line(string screen, string name) {
		return screen.Split('\n').FirstOrDefault(l => l == name || l.StartsWith(name + " "));
	}

	static JsonElement Data(string file) {
		return JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file))).RootElement;
	}

	/// <summary>The land of each cell of the pack's board at that level.</summary>
	public static int[][] Board(int pack, int level) {
		int id = Data("bundle.json")[pack].GetProperty("boardIds")[level].GetInt32();
		JsonElement board = Data("boards.json").EnumerateArray().First(b => b.GetProperty("id").GetInt32() == id);
		return board.GetProperty("board").EnumerateArray().Select(r => r.EnumerateArray().Select(c => c.GetInt32()).ToArray()).ToArray();
	}

	/// <summary>A placement with k kings in every row, column and land, none touching, or null.</summary>
	public static List<int[]> Solve(int[][] board, int k) {
		int n = board.Length;
		var kings = new List<int[]>();
		var cols = new int[n];
		var lands = new int[n];
		return Place(board, k, 0, 0, kings, cols, lands) ? kings : null;
	}

	static bool Place(int[][] board, int k, int row, int from, List<int[]> kings, int[] cols, int[] lands) {
		int n = board.Length;
		int inRow = kings.Count(q => q[0] == row);
		if (inRow == k) {
			return row == n - 1 ? cols.All(c => c == k) && lands.All(l => l == k) : Place(board, k, row + 1, 0, kings, cols, lands);
		}
		for (int j = from; j < n; j++) {
			int land = board[row][j];
			if (cols[j] == k || lands[land] == k || kings.Any(q => Math.Abs(q[0] - row) <= 1 && Math.Abs(q[1] - j) <= 1)) {
				continue;
			}
			kings.Add(new[] { row, j });
			cols[j]++;
			lands[land]++;
			if (Place(board, k, row, j + 2, kings, cols, lands)) {
				return true;
			}
			kings.RemoveAt(kings.Count - 1);
			cols[j]--;
			lands[land]--;
		}
		return false;
	}

	public static string Cell(int n, int i, int j) {
		return "tap tilePrefab(Clone)#" + (i * n + j);
	}

	/// <summary>Taps that solve the pack's board at that level, then the wait for the victory screen.</summary>
	public static string[] Win(int pack, int level) {
		return Play(pack, level).Concat(new[] { "wait 3.5" }).ToArray();
	}

	/// <summary>Taps that solve the pack's board at that level: each king's cell twice.</summary>
	public static string[] Play(int pack, int level) {
		int[][] board = Board(pack, level);
		int k = Data("bundle.json")[pack].GetProperty("stars").GetInt32();
		return Solve(board, k).SelectMany(q => new[] { Cell(board.Length, q[0], q[1]), Cell(board.Length, q[0], q[1]) }).ToArray();
	}
}
