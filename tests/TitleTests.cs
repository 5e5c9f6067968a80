/*
 * Tests the title scene's level picker, menu cursor and option toggles. Texts are read through the
 * two paths in the constants.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests : GameTest
{
	const string LevelNo = "Canvas/Panel/LevelPanel/LevelNo", HighScore = "Canvas/Panel/highscorepanel/hstext";

	[Fact]
	public void ArrowsShowLevelAndHighScoreAndSubmitStartsIt()
	{
		PlayerPrefs.SetInt("highscore2", 500);
		Load(2);
		Do("wait 0.1");
		// With no highscore1 saved, the high-score text is hidden for level 1.
		Assert.False(GameObject.Find(HighScore));
		Do("key right");
		Assert.Equal("2", TextAt(LevelNo));
		Assert.Equal("High Score: 500", TextAt(HighScore));
		Assert.True(GameObject.Find("LevelCanvas/LevelBuilding/Sphere/Building2"));
		Assert.False(GameObject.Find("LevelCanvas/LevelBuilding/Sphere/Building1"));
		// Next followed by Prev returns to level 2 with the same score.
		Do("click Canvas/Panel/LevelPanel/NextLevel\nclick Canvas/Panel/LevelPanel/PrevLevel");
		Assert.Equal("High Score: 500", TextAt(HighScore));
		Do("press Submit\nwait 1.5");
		Assert.Equal("level2", Scene);
		// Starting a game counts it in numGamesPlayed.
		Assert.Equal(1, PlayerPrefs.GetInt("numGamesPlayed"));
	}

	[Fact]
	public void LevelAndCursorWrapBothWays()
	{
		Load(2);
		Do("wait 0.1\nkey left");
		// Left from level 1 wraps to 5, and Next from 5 wraps back to 1.
		Assert.Equal("5", TextAt(LevelNo));
		Do("press Next");
		Assert.Equal("1", TextAt(LevelNo));
		// The cursor moves down five times and back up once. Only the Submit on that item requests
		// quitting.
		Do("key down\nkey down\nkey down\nkey down\nkey down\nkey up");
		Assert.False(Engine.QuitRequested);
		Do("press Submit");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void OptionsAreSavedAndShownAtTheNextStart()
	{
		Load(2);
		Do("wait 0.1");
		Assert.True(GameObject.Find("MusicToggleColor"));
		Assert.Equal(0.5f, Find<Image>("TwitterModeButton/BirdSprite").color.a);
		Assert.False(GameObject.Find("SimpleFlagButton/Simple"));
		// Jump toggles music, Fire3 toggles twitter mode, and the click sets the simple flag.
		// Restart keeps PlayerPrefs, so the next title load shows all three.
		Do("press Jump\npress Fire3\nclick Canvas/SimpleFlagButton");

		Restart();
		Load(2);
		Do("wait 0.1");
		Assert.False(GameObject.Find("MusicToggleColor"));
		Assert.True(Find<AudioSource>("GameManager").mute);
		Assert.Equal(1f, Find<Image>("TwitterModeButton/BirdSprite").color.a);
		Assert.True(GameObject.Find("SimpleFlagButton/Simple"));
	}
}
