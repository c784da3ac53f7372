/*
 * Drives the home and game menus through the Example helpers. Each test hands Run or
 * RunWithFriends a list of commands, and some reuse one prefs value across runs so that a later
 * run sees what an earlier one saved. The asserts read the returned text by splitting it on "scene
 * " or on log markers, then check icon states, star counts, audio lines and the store link.
 */
using System.Linq;
using Xunit;
using static Example;

/// <summary>The menus of the home and game screens, run through the example.</summary>
public class MenuTests {
	[Fact]
	public void SoundAndMusicToggleAreSavedAndRateOpensTheStore() {
		string prefs = NewPrefs();
		string output = Run(prefs, "tap menuBt", "tap soundBt", "tap musicBt", "tap rateBt", "show");
		// Cutting the output at the last "scene " drops the final shown screen, so this checks
		// that the music stop line and then the store link were the last lines printed before it.
		Assert.EndsWith("[audio] MusicSingleton stops\n" + StoreUrl + "\n", output.Substring(0, output.LastIndexOf("scene ")));
		Assert.Contains("soundIcon soundOff", Screen(output));
		Assert.Contains("musicIcon musicOff", Screen(output));

		// The same prefs are reused, so sound and music start off. The asserts after this expect
		// no audio lines before the second split, and play lines once music and then sound are
		// turned back on.
		output = Run(prefs, "show", "tap packButtons[0]", "tap backBt", "tap packButtons[0]", "tap menuBt", "show", "tap musicBt", "tap soundBt", "tap rateBt", "show");
		// parts[0] and parts[1] hold the text before the second "scene " marker, and parts[2]
		// holds the text after it up to the third marker.
		string[] parts = output.Split("scene ");
		Assert.DoesNotContain("[audio]", parts[0] + parts[1]);
		Assert.Contains("musicIcon musicOff", parts[2]);
		Assert.EndsWith("[audio] MusicSingleton plays\n[audio] GameController plays\n" + StoreUrl + "\n", parts[2]);
		Assert.Contains("soundIcon soundOn", Screen(output));
		Assert.Contains("musicIcon musicOn", Screen(output));
	}

	[Fact]
	public void AVideoAddsAStarOnBothScreens() {
		string output = Run(NewPrefs(), "tap menuBt", "tap getFreeStarsBt", "tap freeCoinVideoAdsBt", "show",
			"tap freeCoinNoBt", "tap backBt", "tap packButtons[0]", "tap backBt", "tap packButtons[0]", "tap menuBt", "tap getFreeStarsBt", "tap freeCoinVideoAdsBt", "show");
		// [^2] is the next-to-last shown screen: the home menu after the first video, before the
		// game screen is opened.
		string home = Shows(output)[^2];
		Assert.Contains("freeCoinMessageText \"Video completed. 1 star added!\"", home);
		Assert.Contains("starNumberText \"1\"", home);
		Assert.StartsWith("scene 1", Screen(output));
		Assert.Contains("freeCoinMessageText \"Video completed. 1 star added!\"", Screen(output));
		Assert.Contains("starNumberText \"2\"", Screen(output));
		// Split yields one more piece than there are matches, so a length of 3 means exactly two
		// videos were played.
		Assert.Equal(2, output.Split("[ads] video played").Length - 1);
	}

	[Fact]
	public void InvitingFriendsAddsAStarEachAndRemembersThem() {
		string prefs = NewPrefs();
		string[] invite = { "tap menuBt", "tap getFreeStarsBt", "tap freeCoinInviteBt", "show" };
		// Tapping invite a second time with the same friends "a,b" is expected to give only the
		// cancelled message.
		string output = RunWithFriends(prefs, "a,b", invite.Concat(new[] { "tap freeCoinInviteBt", "show" }).ToArray());
		string first = Shows(output)[^2];
		Assert.Contains("freeCoinMessageText \"2 new users invited. 2 stars added!\"", first);
		Assert.Contains("starNumberText \"2\"", first);
		Assert.Contains("freeCoinMessageText \"Facebook invite cancelled!\"", Screen(output));

		// A new run with the same prefs and friends adds no star, so the invited names are kept
		// between runs.
		output = RunWithFriends(prefs, "a,b", invite);
		Assert.Contains("freeCoinMessageText \"Facebook invite cancelled!\"", Screen(output));
		Assert.Contains("starNumberText \"2\"", Screen(output));
		// Of "a,c" only "c" is new, so one star is added and the total goes from 2 to 3.
		output = RunWithFriends(prefs, "a,c", "tap packButtons[0]", "tap backBt", "tap packButtons[0]", "tap menuBt", "tap getFreeStarsBt", "tap freeCoinInviteBt", "show");
		Assert.Contains("freeCoinMessageText \"1 new users invited. 1 star added!\"", Screen(output));
		Assert.Contains("starNumberText \"3\"", Screen(output));
		// Plain Run, with no friends list, ends in the cancelled message.
		Assert.Contains("freeCoinMessageText \"Facebook invite cancelled!\"", Screen(Run(NewPrefs(), invite)));
	}

	[Fact]
	public void ShareFromEitherMenuPostsTheStoreLink() {
		string output = Run(NewPrefs(), "tap menuBt", "tap facebookShareBt", "tap backBt", "tap packButtons[0]", "tap backBt", "tap packButtons[0]", "tap menuBt", "tap facebookShareBt");
		// One feed post is expected from the home menu and one from the game menu.
		Assert.Equal(2, output.Split("[facebook] feed https://play.google.com/store/apps/details?id=com.sudoku.kings").Length - 1);
	}
}
