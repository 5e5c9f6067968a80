/*
 * Checks the extras scene, loaded as scene 3, by driving it with typed commands and reading back
 * on-screen text, image alpha and stored preferences. Where a test needs data it seeds PlayerPrefs
 * first, then loads the scene and waits 0.1 s before its first input. The stats tests compare
 * shown values with the stored counters. The flag tests check that the choice is saved, dimmed on
 * screen, wraps at the ends and survives a Restart. The last test walks each subpage and a replay
 * back to the menu.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ExtrasTests : GameTest
{
	const string Stats = "Canvas/StatsPanel/Stats/";

	/// <summary>
	/// Full opacity marks the chosen flag or the current cursor, and the others are dimmed, as the
	/// checks for 1 against 0.35 or 0.5 below expect.
	/// </summary>
	static float Alpha(string path) { return Find<Image>(path).color.a; }

	[Fact]
	public void StatsAreShownAndYesClearsThemAndEveryHighScore()
	{
		PlayerPrefs.SetInt("bestGameScore", 4200);
		PlayerPrefs.SetInt("highscore5", 900);
		Load(3);
		Do("wait 0.1\nkey up\npress Submit");
		Assert.Equal("4200", TextAt(Stats + "BestGame/Data"));
		Do("click Canvas/StatsPanel/ClearHighScoresButton\nclick Canvas/StatsPanel/ClearHighScoreConfirm/NoButton");
		Assert.Equal(900, PlayerPrefs.GetInt("highscore5"));
		// This keyboard route answers the prompt with Yes, after which the stored score and the
		// shown best game both read 0 and the prompt is gone.
		Do("key left\npress Submit\nkey right\npress Submit");
		Assert.Equal(0, PlayerPrefs.GetInt("highscore5"));
		Assert.Equal("0", TextAt(Stats + "BestGame/Data"));
		Assert.False(GameObject.Find("Canvas/StatsPanel/ClearHighScoreConfirm"));
	}

	[Fact]
	public void DerivedStatsAreAveragesAndPercentages()
	{
		foreach (var (key, value) in new[] { ("totalPointsScored", 10000), ("numGamesPlayed", 3), ("timesMiloTossed", 15),
			("bonusPointsScored", 1000), ("targetsHit", 5), ("numBonusTosses", 2), ("bonusSpins", 4) })
			PlayerPrefs.SetInt(key, value);
		Load(3);
		Do("wait 0.1\nclick Canvas/MainPanel/ViewStatsButton");
		// Worked values: 10000 over 3 games truncates to 3333, and the 600 per toss equals (10000
		// − 1000 bonus) / 15 tosses. The percentages are 5 of 15 tosses, 2 of 3 games and 4 of 15
		// tosses, shown to one decimal.
		Assert.Equal("3333", TextAt(Stats + "AvgGame/Data"));
		Assert.Equal("600", TextAt(Stats + "AvgToss/Data"));
		Assert.Equal("5 (33.3%)", TextAt(Stats + "TargetsHit/Data"));
		Assert.Equal("2 (66.7%)", TextAt(Stats + "RevengeTosses/Data"));
		Assert.Equal("4 (26.7%)", TextAt(Stats + "Bonus Spins/Data"));
		Assert.Equal("0 (0.0%)", TextAt(Stats + "Gutterballs/Data"));
	}

	[Fact]
	public void ChosenFlagIsSavedAndShownOnTheTitle()
	{
		Load(3);
		Do("wait 0.1\nclick Canvas/MainPanel/Flags/Flag3\npress Next\nkey f\npress Prev");
		Assert.Equal(4, PlayerPrefs.GetInt("flagChoice"));
		Assert.Equal(1f, Alpha("Canvas/MainPanel/Flags/Flag4"));
		Assert.Equal(0.35f, Alpha("Canvas/MainPanel/Flags/Flag3"));
		Do("click Canvas/MainPanel/FullIntroPanel/FullIntroToggle");
		Assert.Equal(1, PlayerPrefs.GetInt("fullintro"));
		Assert.False(GameObject.Find("Canvas/MainPanel/Censored"));

		// Restart keeps the same preferences file, so the toggle and the flag come back from what
		// was saved.
		Restart();
		Load(3);
		Do("wait 0.1");
		Assert.True(Find<Toggle>("Canvas/MainPanel/FullIntroPanel/FullIntroToggle").isOn);
		Assert.Equal(1f, Alpha("Canvas/MainPanel/Flags/Flag4"));
		Do("click Canvas/MainPanel/ReturnButton\nwait 1.5");
		Assert.Equal("flag4", Find<Image>("SimpleFlagButton/MiloFlagSprite").sprite.name);
	}

	[Fact]
	public void FlagsWrapAtTheSeventhOrWithFullIntroTheEighth()
	{
		Load(3);
		Do("wait 0.1\npress Prev");
		// Without full intro there are seven flags, 0 to 6, so Prev from 0 wraps to 6 and Next
		// from 6 wraps to 0. With full intro an eighth flag, 7, appears, and turning it off again
		// drops the choice back to 0.
		Assert.Equal(6, PlayerPrefs.GetInt("flagChoice"));
		Do("press Next");
		Assert.Equal(0, PlayerPrefs.GetInt("flagChoice"));
		Do("click Canvas/MainPanel/FullIntroPanel/FullIntroToggle\npress Prev");
		Assert.Equal(7, PlayerPrefs.GetInt("flagChoice"));
		Do("click Canvas/MainPanel/FullIntroPanel/FullIntroToggle");
		Assert.Equal(0, PlayerPrefs.GetInt("flagChoice"));
		Assert.True(GameObject.Find("Canvas/MainPanel/Censored"));
	}

	[Fact]
	public void PagesOpenAndReplaysComeBackWithTheCursorKept()
	{
		Load(3);
		Do("wait 0.1\nclick Canvas/MainPanel/SocialMediaButton");
		Transform social = Find<RectTransform>("Canvas/SocialMedia/Scroll View/Viewport/Content");
		Assert.Equal(46, social.childCount);
		// Picks the entry by the start of its name text rather than by its position among the 46.
		Transform twitch = Enumerable.Range(0, social.childCount).Select(social.GetChild)
			.First(e => e.Find("Name") && e.Find("Name").GetComponent<Text>().text.StartsWith("Starwhisk"));
		twitch.Find("YouTubePanel/Button").GetComponent<Button>().onClick.Invoke();
		Assert.Contains("open URL: http://twitch.tv/Starwhisk", log.ToString());
		Do("press Submit\nclick Canvas/MainPanel/ThanksButton");
		Assert.Equal(14, Find<RectTransform>("Canvas/Thanks/Scroll View/Viewport/Content").childCount);
		Do("press Submit\nclick Canvas/MainPanel/SupportButton");
		Assert.True(GameObject.Find("Canvas/SupportPanel"));
		Do("press Submit\nkey left\npress Submit\nwait 0.5\npress Submit\nwait 1.5");
		Assert.Equal("extras", Scene);
		Assert.Equal(1f, Alpha("Canvas/MainPanel/ViewSplashButton/Cursor"));
		Assert.Equal(0.5f, Alpha("Canvas/MainPanel/ReturnButton/Cursor"));
		Do("key down\nkey down\nkey down\npress Submit\nwait 1.5");
		Assert.Equal("title", Scene);
	}
}
