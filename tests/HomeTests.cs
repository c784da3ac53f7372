/*
 * Drives the home screen through the example process: pack pages, locked packs, tutorials, the
 * thanks slot, Escape and when interstitials show. Tests that need stars reuse one prefs file
 * across runs and invite friends through FB_FRIENDS. Each invited friend gives one star, as the
 * count of 6 in the locked-pack test shows.
 */
using System.Linq;
using Xunit;
using static Example;

/// <summary>The home screen, run through the example as the game runs.</summary>
public class HomeTests {
	[Fact]
	public void StartShowsThePacksStarsAndFirstPageLoadsAdsPlaysMusicAndTheMenuOpens() {
		string output = Run(NewPrefs(), "show", "tap menuBt", "show");
		// Everything printed before the last show: the startup lines and the first show, from
		// before the menu opened.
		string home = output.Substring(0, output.LastIndexOf("scene "));
		Assert.Contains("packTitles[0] \"Meadow\"", home);
		Assert.Contains("packTitles[14] \"Crown\"", home);
		Assert.Contains("packDescs[0] \"Small lands for a first reign.\"", home);
		Assert.Contains("packLevels[0] \"1/6\"", home);
		Assert.Contains("packCollectedStars[0] \"0/18 stars collected\"", home);
		Assert.Contains("packCollectedStars[1] \"need 5 stars to unlock\"", home);
		Assert.Contains("starNumberText \"0\"", home);
		Assert.EndsWith(ACTIVE, Line(home, "circles[0]"));
		Assert.EndsWith(DISABLED, Line(home, "prevBt"));
		Assert.Contains("[admob] banner ca-app-pub-XXX/banner loaded", home);
		Assert.Contains("[admob] interstitial ca-app-pub-XXX/interstitial loaded", home);
		Assert.Contains("[audio] MusicSingleton plays", home);
		Assert.Null(Line(home, "menuLayer"));
		Assert.NotNull(Line(Screen(output), "menuLayer"));
	}

	[Fact]
	public void NextAndPrevMoveBetweenFourPagesAndStopAtTheEnds() {
		// Four next taps from page 0 would go past the last of four pages, so the fourth tap
		// checks the stop. The run waits 0.3 seconds after each tap.
		string output = Run(NewPrefs(), "tap nextBt", "wait 0.3", "tap nextBt", "wait 0.3", "tap nextBt", "wait 0.3", "tap nextBt", "wait 0.3", "show",
			"tap prevBt", "wait 0.3", "tap prevBt", "wait 0.3", "tap prevBt", "wait 0.3", "tap prevBt", "wait 0.3", "show");
		string last = Shows(output)[^2];
		Assert.EndsWith(DISABLED, Line(last, "nextBt"));
		Assert.EndsWith("RGBA(0.486, 0.145, 0.506, 1.000)", Line(last, "circles[3]"));
		string first = Screen(output);
		Assert.EndsWith(DISABLED, Line(first, "prevBt"));
		Assert.EndsWith(ACTIVE, Line(first, "circles[0]"));
		Assert.EndsWith(ACTIVE, Line(first, "nextBt"));
	}

	[Fact]
	public void FirstOpeningOfEachKindShowsItsTutorialPageLaterOnesPlay() {
		string prefs = NewPrefs();
		// The first opening goes to the tutorial, scene 3; after back, the same pack starts stage
		// 1.
		string output = Run(prefs, "tap packButtons[0]", "show", "tap backBt", "tap packButtons[0]", "show");
		Assert.StartsWith("scene 1", Screen(output));
		Assert.Contains("levelText \"Stage: 1/6\"", Screen(output));
		string tutorial = Shows(output)[^2];
		Assert.StartsWith("scene 3", tutorial);
		Assert.NotNull(Line(tutorial, "nextBt"));
		Assert.Null(Line(tutorial, "prevBt"));

		// Same prefs: 13 invited friends give 13 stars, enough to unlock pack 9. Its first opening
		// shows the tutorial's other page, with prevBt and no nextBt.
		string twoKings = RunWithFriends(prefs, Friends(13), InviteFromHome.Concat(new[] { "tap packButtons[9]", "tap unlockYesBt", "tap packButtons[9]", "show" }).ToArray());
		Assert.StartsWith("scene 3", Screen(twoKings));
		Assert.NotNull(Line(Screen(twoKings), "prevBt"));
		Assert.Null(Line(Screen(twoKings), "nextBt"));
		Assert.StartsWith("scene 1", Screen(Run(prefs, "tap packButtons[9]", "show")));
	}

	[Fact]
	public void ALockedPackAsksForStarsAndYesSpendsThem() {
		string prefs = NewPrefs();
		string output = Run(prefs, "tap packButtons[1]", "show", "tap unlockCloseBt", "tap packButtons[1]", "tap unlockGetFreeCoinBt", "show");
		string locked = Shows(output)[^2];
		Assert.Contains("unlockDesText \"You need 5 more stars!\"", locked);
		Assert.NotNull(Line(locked, "unlockGetFreeCoinBt"));
		Assert.NotNull(Line(locked, "unlockCloseBt"));
		Assert.Null(Line(locked, "unlockYesBt"));
		Assert.NotNull(Line(Screen(output), "freeCoinDialog"));
		Assert.Null(Line(Screen(output), "unlockDialog"));

		// Six friends give 6 stars, one more than pack 1's price of 5. No keeps both the stars and
		// the lock, while Yes leaves 1 star and opens the pack at 1/6.
		output = RunWithFriends(prefs, Friends(6), InviteFromHome.Concat(new[] { "tap packButtons[1]", "show", "tap unlockNoBt", "show", "tap packButtons[1]", "tap unlockYesBt", "show" }).ToArray());
		string asked = Shows(output)[^3];
		Assert.Contains("unlockDesText \"Use 5 stars to unlock this!\\nAre you sure?\"", asked);
		Assert.NotNull(Line(asked, "unlockYesBt"));
		string no = Shows(output)[^2];
		Assert.Contains("starNumberText \"6\"", no);
		Assert.Contains("packCollectedStars[1] \"need 5 stars to unlock\"", no);
		Assert.Null(Line(no, "unlockDialog"));
		string yes = Screen(output);
		Assert.Contains("starNumberText \"1\"", yes);
		Assert.Contains("packLevels[1] \"1/6\"", yes);
		Assert.Null(Line(yes, "packLockIcons[1]"));
		Assert.NotNull(Line(yes, "packArrowIcons[1]"));
		Assert.StartsWith("scene 3", Screen(Run(prefs, "tap packButtons[1]", "show")));
	}

	[Fact]
	public void ThanksSlotRatesTwiceAndCloses() {
		// Slot 15 lies past the fifteen packs and opens the thanks layer.
		string output = Run(NewPrefs(), "tap packButtons[15]", "show", "tap thanksRate1Bt", "tap thanksRate2Bt", "tap thanksCloseBt", "show");
		Assert.NotNull(Line(Shows(output)[^2], "thanksLayer"));
		Assert.Equal(2, output.Split('\n').Count(l => l == StoreUrl));
		Assert.Null(Line(Screen(output), "thanksLayer"));
	}

	[Fact]
	public void EscapeClosesTheTopDialogFirstThenQuits() {
		// Escape closes the dialog, then the menu, then quits. The run ends at the third, so its
		// last show is never read and only two shows print.
		string output = Run(NewPrefs(), "tap menuBt", "tap getFreeStarsBt", "key escape", "show", "key escape", "show", "key escape", "show");
		string[] screens = Shows(output);
		Assert.Equal(2, screens.Length);
		Assert.Null(Line(screens[0], "freeCoinDialog"));
		Assert.NotNull(Line(screens[0], "menuLayer"));
		Assert.Null(Line(screens[1], "menuLayer"));
		Assert.EndsWith("[quit]\n", output);
	}

	[Fact]
	public void InterstitialShowsOnEveryThirdCountedCallAndOnEachGameOutsideTheFirstPack() {
		string prefs = NewPrefs();
		string output = Run(prefs, "tap menuBt", "tap backBt", "tap menuBt", "tap backBt", "show", "tap menuBt", "tap backBt");
		// Banner showings are removed first, so any "shown" left would be an interstitial from the
		// first two menu round trips.
		Assert.DoesNotContain("shown", output.Substring(0, output.LastIndexOf("scene ")).Replace("banner ca-app-pub-XXX/banner shown", ""));
		// The third round trip shows the interstitial, and a new one loads right after.
		Assert.EndsWith("[admob] interstitial ca-app-pub-XXX/interstitial shown\n[admob] interstitial ca-app-pub-XXX/interstitial loaded\n", output);

		// Five friends pay for pack 1. Its game starts come from the third and fourth taps on
		// packButtons[1], after the second tap opens the tutorial.
		output = RunWithFriends(prefs, Friends(5), InviteFromHome.Concat(new[] { "tap packButtons[1]", "tap unlockYesBt", "tap packButtons[1]", "tap backBt",
			"tap packButtons[1]", "tap menuBt", "tap homeBt", "tap quitYesBt", "tap packButtons[1]" }).ToArray());
		// Two counted calls here (menu back, tutorial back), so both showings are the game starts.
		Assert.Equal(2, output.Split("interstitial ca-app-pub-XXX/interstitial shown").Length - 1);
	}
}
