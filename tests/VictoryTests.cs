/*
 * Plays the first pack through the Example helpers to reach the victory screen and the rate
 * prompt. WinFirstFive builds the commands from a fresh install to the victory screen of stage 5,
 * and the tests add taps after it. Replays of a stage check that stars are counted only once and
 * that the rate prompt stops after OK or Never.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static Example;

/// <summary>The victory screen and the rate prompt, run through the example.</summary>
public class VictoryTests {
	/// <summary>From a fresh install to the victory screen of the first pack's stage 5.</summary>
	static string[] WinFirstFive() {
		// The list starts with a copy of OpenFirstPack, so adding commands leaves the shared array
		// unchanged.
		var commands = new List<string>(OpenFirstPack);
		for (int level = 0; level < 5; level++) {
			// Stage 1 is opened by OpenFirstPack, and each later stage is reached from the
			// previous victory screen with nextLevelBt.
			if (level > 0) {
				commands.Add("tap nextLevelBt");
			}
			commands.AddRange(Win(0, level));
		}
		return commands.ToArray();
	}

	[Fact]
	public void VictoryShowsTheResultCountsStarsOnceAndLeadsOn() {
		string prefs = NewPrefs();
		string output = Run(prefs, OpenFirstPack.Concat(Win(0, 0)).Concat(new[] { "show", "tap homeBt", "show" }).ToArray());
		string victory = Shows(output)[^2];
		Assert.StartsWith("scene 4", victory);
		Assert.Contains("stageText \"STAGE 01\"", victory);
		Assert.Contains("timeText \"00:00\"", victory);
		Assert.Contains("collectedStarsText \"3 stars collected!\"", victory);
		// Winning with "00:00" gives 3 stars, so the third star icon is shown as ACTIVE.
		Assert.EndsWith(ACTIVE, Line(victory, "star3"));
		Assert.Null(Line(victory, "clearedPackText"));
		Assert.Contains("starNumberText \"3\"", Screen(output));
		Assert.Contains("packCollectedStars[0] \"3/18 stars collected\"", Screen(output));
		Assert.Contains("packLevels[0] \"2/6\"", Screen(output));

		// Stage 1 again, from the level choice: the stars are not counted twice.
		string[] replayStageOne = { "tap menuBt", "tap levelBt", "tap quitYesBt", "tap levelButtonPrefab(Clone)#0" };
		// Stage 1 is won twice more, once opened from the game menu and once from the level
		// choice, before moving on to stage 2.
		output = Run(prefs, new[] { "tap packButtons[0]" }.Concat(replayStageOne).Concat(Win(0, 0)).Concat(new[] { "tap levelBt", "show",
			"tap levelButtonPrefab(Clone)#0" }).Concat(Win(0, 0)).Concat(new[] { "tap nextLevelBt", "show", "tap menuBt", "tap homeBt", "tap quitYesBt", "show" }).ToArray());
		string[] screens = Shows(output);
		Assert.StartsWith("scene 2", screens[0]);
		Assert.Contains("levelText \"Stage: 2/6\"", screens[1]);
		// After three wins of stage 1, the total is still 3 and the pack still reads 3/18.
		Assert.Contains("starNumberText \"3\"", screens[2]);
		Assert.Contains("packCollectedStars[0] \"3/18 stars collected\"", screens[2]);
	}

	[Fact]
	public void ThePacksLastBoardHidesNextAndShowsThePackCleared() {
		// After stage 5, the first nextLevelBt brings up the rate prompt. rateNeverBt closes it,
		// and a second nextLevelBt opens stage 6.
		string output = Run(NewPrefs(), WinFirstFive().Concat(new[] { "tap nextLevelBt", "tap rateNeverBt", "tap nextLevelBt" }).Concat(Win(0, 5)).Concat(new[] { "show" }).ToArray());
		string victory = Screen(output);
		Assert.Contains("stageText \"STAGE 06\"", victory);
		Assert.Null(Line(victory, "nextLevelBt"));
		Assert.Contains("packText \"Pack: Meadow\"", victory);
		Assert.NotNull(Line(victory, "clearedPackText"));
	}

	[Fact]
	public void TheRatePromptComesAfterStageFiveLaterClosesItOkAndNeverEndIt() {
		string prefs = NewPrefs();
		string[] replayStageFive = { "tap menuBt", "tap levelBt", "tap quitYesBt", "tap levelButtonPrefab(Clone)#4" };
		// In order: the prompt appears, Escape closes it, and next goes on to stage 6. Stage 5 is
		// then replayed and rated OK, and after one more replay the prompt is expected to stay
		// away.
		string output = Run(prefs, WinFirstFive().Concat(new[] { "tap nextLevelBt", "show", "key escape", "show", "tap nextLevelBt", "show" }).Concat(replayStageFive)
			.Concat(Win(0, 4)).Concat(new[] { "tap nextLevelBt", "tap rateOkBt", "show", "tap nextLevelBt" }).Concat(replayStageFive).Concat(Win(0, 4)).Concat(new[] { "tap nextLevelBt", "show" }).ToArray());
		string[] screens = Shows(output);
		Assert.NotNull(Line(screens[0], "rateLayer"));
		Assert.StartsWith("scene 4", screens[1]);
		Assert.Null(Line(screens[1], "rateLayer"));
		Assert.Contains("levelText \"Stage: 6/6\"", screens[2]);
		Assert.Null(Line(screens[3], "rateLayer"));
		// The store link printed by rateOkBt is expected in the text that Shows returns as its
		// third piece.
		Assert.Contains(StoreUrl, screens[2]);
		Assert.StartsWith("scene 1", screens[4]);

		// A fresh install that taps Never first does not prompt again when stage 5 is replayed, so
		// next goes straight to the game scene.
		output = Run(NewPrefs(), WinFirstFive().Concat(new[] { "tap nextLevelBt", "tap rateNeverBt", "tap nextLevelBt" }).Concat(replayStageFive)
			.Concat(Win(0, 4)).Concat(new[] { "tap nextLevelBt", "show" }).ToArray());
		Assert.StartsWith("scene 1", Screen(output));
	}
}
