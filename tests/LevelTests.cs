/*
 * Drives level1 through scripted input and event commands, then checks the power meter, scoring,
 * lives, camera and saved statistics. Most tests chain Start, Toss and Land in that order: Start
 * loads the level and dismisses the controls panel, Toss runs the meter and stops it, and Land
 * sends ring triggers and then a ground collision. Some tests set Manager fields after a first
 * Load and then load again, so the level starts with those values. Readouts are checked through
 * GameCanvas text, and counters through PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	/// <summary>Loads level1, runs the given commands, then dismisses the controls panel.</summary>
	void Start(string before = "")
	{
		Load(4);
		// The before-commands run while the controls panel is still up, which is how the slow
		// meter (key up) is chosen before play starts.
		Do("wait 1\n" + before + "press Fire1\nwait 1");
	}

	/// <summary>Starts the power meter, waits, stops it: Trio runs and tosses Milo.</summary>
	void Toss(string wait = "0.4") { Do("press Fire1\nwait " + wait + "\npress Fire1\nwait 1.2"); }

	/// <summary>Milo passes through these rings, then hits the ground and comes to rest.</summary>
	void Land(params string[] rings)
	{
		foreach (string ring in rings) Do("trigger Milo " + ring);
		// The final wait gives the landing time to be scored before any assertion reads the
		// panels.
		Do("collide Milo Ground 8\nwait 1");
	}

	/// <summary>
	/// GameObject converts to bool, and GameObject.Find skips inactive objects, so this is true
	/// only for an active object at the path.
	/// </summary>
	static bool Shown(string path) { return GameObject.Find(path); }

	/// <summary>
	/// The two digit texts together read like "42%".
	/// </summary>
	static string Power { get { return TextAt("GameCanvas/Power/tensSpot") + TextAt("GameCanvas/Power/onesSpot"); } }

	[Fact]
	public void HorizontalAimsFire1SetsThePowerFire2CancelsAndFire1Tosses()
	{
		Start();
		Transform trio = GameObject.Find("Trio").transform;
		Do("axis Horizontal 1\nwait 1");
		// One second of right input turns Trio to 145 degrees, and two seconds of left input then
		// end at 35. Zeroing the axis stops the turning.
		Assert.Equal(145f, trio.eulerAngles.y, 1);
		Do("axis Horizontal -1\nwait 2\naxis Horizontal 0");
		Assert.Equal(35f, trio.eulerAngles.y, 1);

		Do("press Fire1\nwait 0.3");
		// After 0.3 s of filling, the readout shows 42% and arrow 16 is lit.
		Assert.Equal("42%", Power);
		Assert.True(Shown("GameCanvas/Power/PowerArrow16"));
		// Fire2 cancels the meter: the readout goes back to 00% and even the first arrow is
		// hidden.
		Do("press Fire2\nwait 0.3");
		Assert.Equal("00%", Power);
		Assert.False(Shown("GameCanvas/Power/PowerArrow0"));

		// A Deverified toss keeps the readout still until Trio runs.
		Manager.slotToss = slotTypes.slotType_Deverified;
		Do("press Fire1\nwait 0.5");
		Assert.Equal("00%", Power);
		Do("press Fire1\nwait 1.2");
		// Once Trio has run, the meter shows 72%, Milo is unparented from Trio, and he flies with
		// positive x and z velocity.
		Assert.Equal("72%", Power);
		Rigidbody milo = Find<Rigidbody>("Milo");
		Assert.Null(milo.transform.parent);
		Assert.True(milo.velocity.x > 0f && milo.velocity.z > 0f);
		Assert.True(Shown("GameCanvas/TossPanel"));
		Assert.Equal(1, PlayerPrefs.GetInt("timesMiloTossed"));
	}

	[Fact]
	public void PowerStoppedAt69IsTheSkillShot()
	{
		// With the slow meter, stopping after 0.75 s lands on exactly 69, which pays 500 and turns
		// on hedgehogMode.
		Start("key up\n");
		Do("press Fire1\nwait 0.75\npress Fire1\nwait 0.1");
		Assert.Equal("69%", Power);
		Assert.Equal("500", TextAt("GameCanvas/ScorePanel/Score"));
		Assert.Equal("Skill Shot", TextAt("GameCanvas/SkillShot"));
		Assert.True(Find<LevelManager>("LevelManager").hedgehogMode);
		Assert.Equal(1, PlayerPrefs.GetInt("numSkillShots"));
	}

	[Fact]
	public void BullseyeOnTheFastMeterPays1650AndCrossesOutALife()
	{
		Start();
		Toss();
		// A bullseye on the fast meter puts 1650 in both the total and the toss score. The details
		// panel widens for the longer text, to a left offset of -294.3.
		Land("Bullseye0/Ring4");
		Assert.Equal("1650", TextAt("GameCanvas/ScorePanel/Score"));
		Assert.Equal("1650", TextAt("GameCanvas/TossPanel/TossScore"));
		Assert.Equal("BULLSEYE! + 1650", TextAt("GameCanvas/TossDetails/Text"));
		Assert.Equal(-294.3f, Find<RectTransform>("GameCanvas/TossDetails").offsetMin.x, 1);
		// The life just used gets a red X clone on the Milo4 icon.
		Assert.True(Shown("GameCanvas/Milo4/RedX(Clone)"));
		Assert.Equal(1, Manager.numTargetsHit);
		Assert.Equal(1, PlayerPrefs.GetInt("bullseyesHit"));
		Assert.Equal(1, PlayerPrefs.GetInt("targetsHit"));
		Assert.Equal(1650, PlayerPrefs.GetInt("bestTossScore"));
	}

	[Fact]
	public void LeavingARingDropsToTheNextRingOutAndTheSlowMeterPaysNoExtra()
	{
		Start("key up\n");
		Toss();
		// After Milo enters four rings and leaves Ring4, Ring3 is the innermost ring still held,
		// so the toss scores as Inner Ring 900 with no slow-meter extra.
		Do("trigger Milo Bullseye2/Ring1\ntrigger Milo Bullseye2/Ring2\ntrigger Milo Bullseye2/Ring3\ntrigger Milo Bullseye2/Ring4");
		Do("untrigger Milo Bullseye2/Ring4");
		Land();
		Assert.Equal("Inner Ring + 900", TextAt("GameCanvas/TossDetails/Text"));
		Assert.Equal("900", TextAt("GameCanvas/ScorePanel/Score"));
	}

	[Fact]
	public void RoofLandingPaysTheRooftopBonus()
	{
		Start();
		Toss();
		// The Roof trigger followed by a collision with the roof rather than the ground pays the
		// rooftop bonus.
		Do("trigger Milo Roof\ncollide Milo Roof 8\nwait 1");
		Assert.Equal("Rooftop + 550", TextAt("GameCanvas/TossDetails/Text"));
		Assert.Equal("550", TextAt("GameCanvas/ScorePanel/Score"));
		Assert.Equal(1, PlayerPrefs.GetInt("rooftopsLandedOn"));
	}

	[Fact]
	public void RubinScoresTwentyPercentMore()
	{
		Load(4);
		Do("wait 0.1");
		Manager.slotToss = slotTypes.slotType_RubinOnRye;
		// The first load sets up Manager. Setting slotToss and loading again starts the level as
		// Rubin, shown by the rubinHead life icon.
		Load(4);
		Do("wait 1");
		Assert.Equal("rubinHead", Find<UnityEngine.UI.Image>("GameCanvas/Milo4").sprite.name);
		Toss();
		Land("Bullseye0/Ring4");
		// The same bullseye that pays 1650 in the fast-meter test pays 1950 here.
		Assert.Equal("1950", TextAt("GameCanvas/ScorePanel/Score"));
		Assert.Equal("BULLSEYE! + 1950", TextAt("GameCanvas/TossDetails/Text"));
	}

	[Fact]
	public void EachTossCostsALifeAndTheFifthEndsTheGameWithTotalsAndHighScore()
	{
		Start();
		// Each of four ringless tosses is a gutterball. After 6 s the level reloads with one fewer
		// life, hiding icon Milo{lives} and keeping Milo{lives-1}.
		for (int lives = 4; lives >= 1; lives--)
		{
			Toss();
			Land();
			Do("wait 6");
			Assert.Equal(lives, Manager.remainingLives);
			Assert.Equal("level1", Scene);
			Assert.False(Shown("GameCanvas/Milo" + lives));
			Assert.True(Shown("GameCanvas/Milo" + (lives - 1)));
		}
		Toss();
		// The fifth toss hits Bullseye1/Ring1 for 330. That becomes the total, the level's high
		// score and totalPointsScored, and the four earlier tosses count as gutterballs.
		Land("Bullseye1/Ring1");
		Assert.True(Shown("GameCanvas/GameOver"));
		Assert.Equal("x 1", TextAt("GameCanvas/TotalsPanel/TargetsHitPanel/Text"));
		Assert.Equal("x 0", TextAt("GameCanvas/TotalsPanel/ModeratesKilledPanel/Text"));
		Assert.True(Shown("GameCanvas/NewHighScoreText"));
		Assert.Equal("330", TextAt("GameCanvas/HighScorePanel/HighScore"));
		Assert.Equal(330, PlayerPrefs.GetInt("highscore" + Manager.currentLevel));
		Assert.Equal(330, PlayerPrefs.GetInt("totalPointsScored"));
		Assert.Equal(4, PlayerPrefs.GetInt("gutterballs"));
		// After the game-over screen the title scene loads, and remainingLives has reached 0.
		Do("wait 9");
		Assert.Equal("title", Scene);
		Assert.Equal(0, Manager.remainingLives);
	}

	[Fact]
	public void ReachingThreeThousandOnTheLastTossEarnsTheRevengeToss()
	{
		Load(4);
		Do("wait 0.1");
		Manager.remainingLives = 1;
		// Starting on the last life at 2670 means the 330 from Bullseye1/Ring1 brings the score to
		// exactly 3000.
		Manager.score = 2670;
		Load(4);
		Do("wait 1");
		Toss();
		Land("Bullseye1/Ring1");
		// The bonus panel is shown in place of GameOver.
		Assert.True(Shown("GameCanvas/FaggotsRevenge"));
		Assert.False(Shown("GameCanvas/GameOver"));
		Do("wait 6");
		// After 6 s the bonus stage starts with a life restored, a Bomb on Milo, and Bullseye0
		// gone.
		Assert.True(Manager.inBonusStage);
		Assert.Equal(1, Manager.remainingLives);
		Assert.True(Shown("Trio/Milo/model01/Bomb"));
		Assert.False(Shown("Bullseye0"));

		Toss();
		// Landing the bonus toss ends the game and counts it in numBonusTosses.
		Do("collide Milo Ground 8\nwait 4");
		Assert.True(Shown("GameCanvas/GameOver"));
		Assert.Equal(1, PlayerPrefs.GetInt("numBonusTosses"));
		Do("wait 9");
		Assert.Equal("title", Scene);
	}

	[Fact]
	public void CameraStartsAtTheAimSpotTogglesOnFire3AndFollowsTheToss()
	{
		Start();
		Transform cam = Camera.main.transform;
		Vector3 aimSpot = GameObject.Find("AimCameraSpot").transform.position;
		// This is where Fire3 is expected to move the camera: Trio's position plus a fixed offset.
		Vector3 overTrio = GameObject.Find("Trio").transform.position + new Vector3(5.35f, 9.66f, 0.4f);
		Assert.Equal(aimSpot, cam.position);
		Do("press Fire3\nwait 3");
		Assert.True(Vector3.Distance(cam.position, overTrio) < 0.1f);

		// While camLocked is set, Fire3 leaves the camera where it is.
		Find<CamFollow>("Main Camera").camLocked = true;
		Do("press Fire3\nwait 3");
		Assert.True(Vector3.Distance(cam.position, overTrio) < 0.1f);
		Find<CamFollow>("Main Camera").camLocked = false;
		Do("press Fire3\nwait 3");
		Assert.True(Vector3.Distance(cam.position, aimSpot) < 0.1f);

		Toss();
		Transform milo = GameObject.Find("Milo").transform;
		// The toss hands the camera over to Milo as followChar.
		Assert.Same(milo.gameObject, Find<CamFollow>("Main Camera").followChar);
		Land();
		Do("wait 3");
		// After landing, the camera stays higher than Milo plus the 9.66 offset plus a further 3.
		Assert.True(cam.position.y > milo.position.y + 9.66f + 3f);
	}

	[Fact]
	public void MusicAndMeterSpeedToggleInTheLevelAndTheOptionsAct()
	{
		PlayerPrefs.SetInt("simpleFlag", 1);
		PlayerPrefs.SetInt("twitterMode", 1);
		// simpleFlag and twitterMode are preset. Pressing key y while the panel is up turns music
		// off, mutes the GameManager source, and saves musicOff.
		Start("key y\nwait 0.1\n");
		Assert.False(Manager.musicOn);
		Assert.True(Find<AudioSource>("GameManager").mute);
		Assert.Equal(1, PlayerPrefs.GetInt("musicOff"));
		// Jump turns the music back on, and key up sets the slow meter, which is saved.
		Do("press Jump\nwait 0.1\nkey up\nwait 0.1");
		Assert.True(Manager.musicOn);
		Assert.True(Manager.slowPowerMeter);
		Assert.Equal(1, PlayerPrefs.GetInt("slowPowerMeter"));
		// The simpleFlag preference swaps the wind meter's flag model for the simple one.
		Assert.False(Shown("RealWindMeter/FlagModel/Flag"));
		Assert.True(Shown("RealWindMeter/FlagModel/SimpleFlag"));
		Assert.True(Shown("Trio/Aiming"));

		// Once Trio runs, up no longer changes the meter.
		Toss();
		Do("key up\nwait 0.1");
		Assert.True(Manager.slowPowerMeter);
	}
}
