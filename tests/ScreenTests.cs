/*
 * Covers the level choice screen, the tutorial, the Escape key and a restart, all run as command
 * lists through the Example helpers. The restart and level choice tests keep one prefs value
 * across two runs so that the second run reads the saved progress. Screens come from Shows, and
 * Line is compared with null to test whether a named element is on a screen.
 */
using System.Linq;
using Xunit;
using static Example;

/// <summary>The level choice and tutorial screens, Escape, and a restart, run through the example.</summary>
public class ScreenTests {
	[Fact]
	public void LevelChoiceListsTheLevelsInTheirStatesOpensOneAndGoesBack() {
		string prefs = NewPrefs();
		// Stages 1 and 2 of the first pack are won before the level choice screen is opened, so
		// stage 3 is the current one.
		string output = Run(prefs, OpenFirstPack.Concat(Win(0, 0)).Concat(new[] { "tap nextLevelBt" })
			.Concat(Win(0, 1)).Concat(new[] { "tap levelBt", "show", "tap levelButtonPrefab(Clone)#3", "show" }).ToArray());
		string choice = Screen(output);
		Assert.StartsWith("scene 2", choice);
		// Only the level button lines are kept, one per stage of the pack.
		string[] buttons = choice.Split('\n').Where(l => l.StartsWith("levelButtonPrefab(Clone)")).ToArray();
		Assert.Equal(6, buttons.Length);
		string current = "RGBA(0.000, 0.765, 0.478, 1.000)", locked = "RGBA(0.404, 0.404, 0.404, 1.000)";
		// Each button line is compared from "RGBA" onward: the two won stages show ACTIVE, stage 3
		// shows the current colour, and the last three show the locked colour.
		Assert.Equal(new[] { ACTIVE, ACTIVE, current, locked, locked, locked }, buttons.Select(l => l.Substring(l.IndexOf("RGBA"))));
		Assert.Contains("levelText \"3\"", choice);

		// Three paths from the level choice: open stage 1, go back to home with backBt, and go
		// back to home with Escape.
		output = Run(prefs, "tap packButtons[0]", "tap menuBt", "tap levelBt", "tap quitYesBt", "tap levelButtonPrefab(Clone)#0", "show",
			"tap menuBt", "tap levelBt", "tap quitYesBt", "tap backBt", "show", "tap packButtons[0]", "tap menuBt", "tap levelBt", "tap quitYesBt", "key escape", "show");
		string[] screens = Shows(output);
		Assert.Contains("levelText \"Stage: 1/6\"", screens[0]);
		Assert.StartsWith("scene 0", screens[1]);
		Assert.StartsWith("scene 0", screens[2]);
	}

	[Fact]
	public void TutorialSlidesBetweenPagesAndGoesHome() {
		// The waits of 0.3 give the slide time to finish before each show.
		string output = Run(NewPrefs(), "tap guideBt", "tap nextBt", "wait 0.3", "show", "tap prevBt", "wait 0.3", "show", "tap backBt", "show", "tap guideBt", "key escape", "show");
		string[] screens = Shows(output);
		// The second page shows only prevBt, and going back to the first page shows only nextBt.
		Assert.True(Line(screens[0], "prevBt") != null && Line(screens[0], "nextBt") == null);
		Assert.True(Line(screens[1], "prevBt") == null && Line(screens[1], "nextBt") != null);
		Assert.StartsWith("scene 0", screens[2]);
		Assert.StartsWith("scene 0", screens[3]);
	}

	[Fact]
	public void EscapeOnTheGameAndVictoryScreensClosesDialogsFirst() {
		// Each Escape is followed by a show, so every step of the unwinding can be checked one at
		// a time.
		string output = Run(NewPrefs(), OpenFirstPack.Concat(new[] { "tap menuBt", "tap getFreeStarsBt", "key escape", "show", "key escape", "show", "key escape", "show",
			"key escape", "show" }).Concat(Win(0, 0)).Concat(new[] { "key escape", "show" }).ToArray());
		string[] screens = Shows(output);
		// The first Escape closes only the free stars dialog and leaves the menu open. The second
		// closes the menu, the third opens the quit dialog, and the fourth closes that dialog
		// again.
		Assert.True(Line(screens[0], "freeCoinDialog") == null && Line(screens[0], "menuLayer") != null);
		Assert.Null(Line(screens[1], "menuLayer"));
		Assert.NotNull(Line(screens[2], "quitDialog"));
		Assert.True(screens[3].StartsWith("scene 1") && Line(screens[3], "quitDialog") == null);
		// On the victory screen, Escape leads to scene 0.
		Assert.StartsWith("scene 0", screens[4]);
	}

	[Fact]
	public void ARestartKeepsTheProgressAndSettings() {
		string prefs = NewPrefs();
		// The first run invites friends, unlocks pack 2, turns sound and music off and wins stage
		// 1. Its output is not read; only the saved prefs matter.
		RunWithFriends(prefs, Friends(7), InviteFromHome.Concat(new[] { "tap packButtons[1]", "tap unlockYesBt", "tap menuBt", "tap soundBt", "tap musicBt", "key escape" })
			.Concat(OpenFirstPack).Concat(Win(0, 0)).Concat(new[] { "tap homeBt" }).ToArray());
		string output = Run(prefs, "show", "tap packButtons[0]", "show", "tap menuBt", "tap levelBt", "tap quitYesBt", "show");
		string[] screens = Shows(output);
		Assert.Contains("starNumberText \"5\"", screens[0]);
		Assert.Contains("packLevels[0] \"2/6\"", screens[0]);
		Assert.Contains("packLevels[1] \"1/6\"", screens[0]);
		Assert.Contains("soundIcon soundOff", screens[0]);
		Assert.Contains("musicIcon musicOff", screens[0]);
		// With sound and music saved as off, the second run prints no audio lines at all.
		Assert.DoesNotContain("[audio]", output);
		Assert.Contains("levelText \"Stage: 2/6\"", screens[1]);
		Assert.EndsWith(ACTIVE, screens[2].Split('\n').First(l => l.StartsWith("levelButtonPrefab(Clone)")));
		// Pack 2 stays unlocked, so tapping it opens the game scene.
		Assert.StartsWith("scene 1", Screen(Run(prefs, "tap packButtons[1]", "show")));
	}
}
