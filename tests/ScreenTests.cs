using System.Linq;
using Xunit;
using static Example;

/// <summary>Each screen, run through the example as the game runs.</summary>
public class ScreenTests {
	static readonly string[] OpenFirstPack = { "tap packButtons[0]", "tap backBt", "tap packButtons[0]" };

	[Fact]
	public void HomeShowsThePacksAndTheMenuOpens() {
		string output = Run(NewPrefs(), "show", "tap menuBt", "show");
		string home = output.Substring(0, output.LastIndexOf("scene "));
		Assert.Contains("packTitles[0] \"Meadow\"", home);
		Assert.Contains("packTitles[14] \"Crown\"", home);
		Assert.Contains("starNumberText \"0\"", home);
		Assert.Null(Line(home, "menuLayer"));
		Assert.NotNull(Line(Screen(output), "menuLayer"));
	}

	[Fact]
	public void LevelChoiceListsTheLevelsInTheirStatesAndOpensOne() {
		string prefs = NewPrefs();
		string output = Run(prefs, OpenFirstPack.Concat(Play(0, 0)).Concat(new[] { "wait 4", "tap nextLevelBt" })
			.Concat(Play(0, 1)).Concat(new[] { "wait 4", "tap levelBt", "wait 0.1", "show", "tap levelButtonPrefab(Clone)#3", "show" }).ToArray());
		string choice = Screen(output);
		Assert.StartsWith("scene 2", choice);
		string[] buttons = choice.Split('\n').Where(l => l.StartsWith("levelButtonPrefab(Clone)")).ToArray();
		Assert.Equal(6, buttons.Length);
		string active = "RGBA(0.000, 0.506, 0.380, 1.000)", current = "RGBA(0.000, 0.765, 0.478, 1.000)", locked = "RGBA(0.404, 0.404, 0.404, 1.000)";
		Assert.Equal(new[] { active, active, current, locked, locked, locked }, buttons.Select(l => l.Substring(l.IndexOf("RGBA"))));

		output = Run(prefs, "tap packButtons[0]", "wait 0.1", "tap menuBt", "tap levelBt", "tap quitYesBt", "tap levelButtonPrefab(Clone)#0", "wait 0.1", "show");
		Assert.StartsWith("scene 1", Screen(output));
		Assert.Contains("levelText \"Stage: 1/6\"", Screen(output));
	}
}
