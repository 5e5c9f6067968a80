/*
 * Tests level 1, scene 4, through typed commands, forcing collisions and triggers by object name
 * and reading or writing private state by reflection. Most tests call Begin, which seeds Random,
 * sets the toss modifier and waits for the level to start with it. They then toss Milo and assert
 * on the score text, GameManager counters, LevelManager flags and which clones exist. Fixed seeds
 * keep spawn positions and slot draws repeatable, and Engine.Errors must stay empty in the tests
 * that check it.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Jobs 10, 12 and 13: the level's hazards, the bonus spin and the tutorial.</summary>
public class HazardTests : GameTest
{
	const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
	const string Sphere = "Explosion(Clone)/damageSphere";

	/// <summary>
	/// GetField returns null for an unknown or public name, so a renamed field fails here with a
	/// NullReferenceException rather than an assertion.
	/// </summary>
	static object Field(object o, string name) { return o.GetType().GetField(name, Private).GetValue(o); }
	static LevelManager Lm { get { return Find<LevelManager>("LevelManager"); } }
	static Slots Slots { get { return Find<Slots>("LevelManager"); } }
	static int Score { get { return int.Parse(TextAt("GameCanvas/ScorePanel/Score")); } }
	/// <summary>
	/// The name filter skips Moderate components named otherwise, and which plain one comes first
	/// depends on the order FindObjectsOfType returns.
	/// </summary>
	static string PlainModerate { get { return Object.FindObjectsOfType<Moderate>().First(m => m.name.StartsWith("Moderate")).name; } }

	/// <summary>Level 1 on the slow meter (scores without the fast meter's 10%), with this toss modifier,
	/// the controls panel already seen.</summary>
	void Begin(slotTypes slot = slotTypes.slotType_None, int seed = 1)
	{
		// Both the preference and the seed are set before Load, so they are in place when the
		// scene starts.
		PlayerPrefs.SetInt("slowPowerMeter", 1);
		Random.InitState(seed);
		Load(4);
		// The modifier is set after setupNewGame, and the 0.6 s wait lets the level start with it,
		// as ModifiersApplyAtLevelStart checks.
		Manager.setupNewGame(1);
		Manager.controlsBeenShown = true;
		Manager.slotToss = slot;
		Do("wait 0.6");
	}

	/// <summary>Tosses Milo (power 69 with the skill shot), lands him on the ground at this spot.</summary>
	void TossAndLand(Vector3 spot, bool skillShot = false)
	{
		Do("press Fire1\nwait " + (skillShot ? "0.75" : "0.4") + "\npress Fire1\nwait 1");
		// Moving Milo after the flight puts the landing exactly at the spot before the ground
		// collision is forced.
		GameObject.Find("Milo").transform.position = spot;
		Do("collide Milo Ground 8\nwait 0.3");
	}

	/// <summary>A bullseye toss, then the wait until the slots spin.</summary>
	void TossToSlots()
	{
		Do("press Fire1\nwait 0.4\npress Fire1\nwait 1\ntrigger Milo Bullseye0/Ring4\ncollide Milo Ground 8\nwait 5.5");
		Assert.True(GameObject.Find("GameCanvas/SlotsPanel"));
	}

	/// <summary>Stops the reel with Submit; every entry is this type whenever the reel picks its winner.</summary>
	void StopOn(slotTypes type)
	{
		// The array is a reference, so writes to entries change the reel's own entryTypes. The
		// writes are repeated each frame, up to 600 frames, until the description shows a winner.
		var entries = (slotTypes[])Field(Slots, "entryTypes");
		Do("press Submit");
		for (int i = 0; i < 600 && !GameObject.Find("GameCanvas/SlotsPanel/SlotDescription"); i++)
		{
			for (int e = 0; e < entries.Length; e++) entries[e] = type;
			Engine.Frame();
		}
	}

	[Fact]
	public void BarrelsModeratesAndBirdsPayWhenHit()
	{
		PlayerPrefs.SetInt("slowPowerMeter", 1);
		Random.InitState(2);
		Load(4);
		Do("wait 1\npress Fire1\nwait 1\npress Fire1\nwait 0.4\npress Fire1\nwait 1.2");
		// Flowers trail Milo for the flight's first 2.5 s, and again for 3 s after a bird hit.
		Do("wait 3.5");
		Assert.False(GameObject.Find("MiloFlower(Clone)"));
		Do("trigger Milo Bird0\nwait 0.2");
		// Worked score: the bird gives 500, each barrel adds 250 (750, then 1000), and a plain
		// moderate plus EvilMilo together add 300 (1300).
		Assert.Equal(500, Score);
		Assert.True(GameObject.Find("MiloFlower(Clone)"));
		Do("trigger Milo RedBarrel0\nwait 0.1");
		Assert.Equal(750, Score);
		Do("trigger " + Sphere + " RedBarrel1\nwait 0.1");
		Assert.Equal(1000, Score);
		Do("trigger " + Sphere + " " + PlainModerate + "\ntrigger " + Sphere + " EvilMilo\nwait 0.1");
		Assert.Equal(1300, Score);
		// EvilMilo counts among the moderates killed, which makes two.
		Assert.Equal((2, 2, 1), (Manager.numBarrelsHit, Manager.numModeratesKilled, Manager.numBirdsHit));
		Do("wait 0.3");
		Assert.False(GameObject.Find("RedBarrel0"));

		// An unarmed bird settles where it lands.
		Do("collide Bird0 Ground 3\nwait 0.1");
		// Without the bird bombs modifier the bird stays and turns kinematic, unlike the armed
		// bird in the next test.
		Assert.True(Find<Rigidbody>("Bird0").isKinematic);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ArmedBirdsAndBomberBombsExplodeOnContact()
	{
		Begin(slotTypes.slotType_BirdBombs, 2);
		Do("press Fire1\nwait 0.4\npress Fire1\nwait 1.2\ntrigger Milo Bird0\nwait 0.2\ncollide Bird0 Ground 3\nwait 0.1");
		Assert.False(GameObject.Find("Bird0"));
		Do("trigger " + Sphere + " BomberMod\nwait 0.2");
		// The score moves from the bird's 500 to 600 once the bomber is hit.
		Assert.Equal(600, Score);
		Bomb bomb = Object.FindObjectsOfType<Bomb>().Single(b => b.transform.parent == null);
		Engine.Collide(bomb.gameObject, GameObject.Find("Ground"), 3f);
		Do("wait 0.1");
		Assert.False(bomb);
		Assert.Equal(2, Object.FindObjectsOfType<Explosion>().Length);
	}

	[Fact]
	public void BarrelBlastsMiloWithinFourOrFiveWithBigBang()
	{
		foreach (var (slot, dist, blasted) in new[] { (slotTypes.slotType_None, 3.9f, true), (slotTypes.slotType_None, 4.1f, false),
			(slotTypes.slotType_BigBang, 4.9f, true), (slotTypes.slotType_BigBang, 5.1f, false) })
		{
			Begin(slot);
			// Hitting RedBarrel1 with a bird first gives an Explosion(Clone) whose damage sphere
			// is then triggered on RedBarrel0. The log is cleared so only this blast's message
			// counts.
			Do("press Fire1\nwait 0.4\npress Fire1\nwait 1.2\ntrigger Bird1 RedBarrel1\nwait 0.1");
			log.GetStringBuilder().Clear();
			// Milo sits dist units along z from RedBarrel0. Without a modifier 3.9 is inside the
			// radius of 4 and 4.1 is outside; with Big Bang 4.9 is inside 5 and 5.1 is outside.
			GameObject.Find("Milo").transform.position = GameObject.Find("RedBarrel0").transform.position + new Vector3(0f, 0f, dist);
			Do("trigger " + Sphere + " RedBarrel0");
			Assert.Equal(blasted, log.ToString().Contains("milo blasted"));
		}
	}

	[Fact]
	public void CelebratingModeratesThrowRocksThatBecomeHedgehogsAfterASkillShot()
	{
		foreach (bool skillShot in new[] { false, true })
		{
			Begin();
			// Milo lands 2 units along x from a plain moderate, which the test expects to set at
			// least one rock thrower going.
			TossAndLand(GameObject.Find(PlainModerate).transform.position + new Vector3(2f, 0f, 0f), skillShot);
			Assert.Equal(skillShot, Lm.hedgehogMode);
			Assert.True(Lm.numRockThrowers > 0);
			Do("wait 1.2");
			Assert.True(GameObject.Find("Rock(Clone)"));
			Assert.Equal(skillShot, (bool)GameObject.Find("Rock(Clone)/HedgeModel"));
			Do("wait 1.5");
			Assert.Equal(skillShot, (bool)GameObject.Find("HedgehogBall(Clone)"));
			// Only the hedgehog ball needs a ground landing to become a real hedgehog; without the
			// skill shot none of the three appear.
			if (skillShot) Do("collide HedgehogBall(Clone) Ground 2\nwait 0.2");
			Assert.Equal(skillShot, (bool)GameObject.Find("RealHedgehog(Clone)"));
		}
	}

	[Fact]
	public void PicklesBitesThreeModeratesThenBecomesAHedgehog()
	{
		Begin(slotTypes.slotType_PicklesPower, 3);
		TossAndLand(new Vector3(55f, -9.5f, 8f));
		Do("collide Pickles(Clone) Ground 1");
		for (int bites = 0; bites < 3; bites++)
		{
			Do("wait 1");
			Pickles pickles = Find<Pickles>("Pickles(Clone)");
			// closestMod is the private target of Pickles. Colliding with it stands for a bite,
			// and landing again lets the next bite start.
			Engine.Collide(pickles.gameObject, (GameObject)Field(pickles, "closestMod"), 3f);
			Do("wait 1\ncollide Pickles(Clone) Ground 1");
			Assert.Equal(bites + 1, Manager.numModeratesKilled);
		}
		Do("wait 1.2");
		Assert.False(GameObject.Find("Pickles(Clone)"));
		Assert.True(GameObject.Find("RealHedgehog(Clone)"));
		Assert.True(Lm.picklesPowerComplete);
	}

	[Fact]
	public void BigTossSpinsTheSlotsAndTheWinnerIsTheNextTossModifier()
	{
		Random.InitState(5);
		Load(4);
		Do("wait 1\npress Fire1\nwait 1");
		TossToSlots();
		Do("wait 1\npress Submit");
		for (int i = 0; i < 600 && !GameObject.Find("GameCanvas/SlotsPanel/SlotDescription"); i++) Do("wait 0");
		// The winner is the entry second from the bottom of the reel.
		Transform winner = Enumerable.Range(0, 4).Select(i => GameObject.Find("GameCanvas/SlotsPanel/SlotEntryPanel" + i).transform)
			.OrderBy(t => ((RectTransform)t).offsetMin.y).ElementAt(1);
		string name = winner.Find("Text").GetComponent<UnityEngine.UI.Text>().text;
		bool bucks = name == "Big Bucks";
		Assert.Equal(name, Slots.getSlotTypeName(bucks ? slotTypes.slotType_BigBucks : Manager.slotToss));
		Assert.NotEqual("", TextAt("GameCanvas/SlotsPanel/SlotDescription"));
		Do("wait 5");
		// Without Begin the fast meter adds 10%, so the toss scores 1500 × 1.1 = 1650, and Big
		// Bucks adds 1000 to make 2650.
		Assert.Equal(bucks ? 2650 : 1650, Score);
		if (!bucks) Assert.Equal(name, TextAt("GameCanvas/SlotsBonusPanel/Text"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BigBucksPaysAThousandOtherWinnersBecomeTheModifierAndPositiveOnesShowShorter()
	{
		Begin();
		TossToSlots();
		StopOn(slotTypes.slotType_BigBucks);
		Assert.Equal("+1000 points", TextAt("GameCanvas/SlotsPanel/SlotDescription"));
		// On the slow meter the toss scores 1500, and Big Bucks adds 1000.
		Assert.Equal(2500, Score);
		Do("wait 1.8");
		Assert.False(Lm.pausedForSlots);
		Do("wait 3");
		Assert.Equal(slotTypes.slotType_None, Manager.slotToss);
		Assert.False(GameObject.Find("GameCanvas/SlotsBonusPanel"));

		Begin();
		TossToSlots();
		StopOn(slotTypes.slotType_TinyTargets);
		Assert.Equal("Targets 50% of normal size", TextAt("GameCanvas/SlotsPanel/SlotDescription"));
		Assert.Equal(1500, Score);
		Assert.Equal(slotTypes.slotType_TinyTargets, Manager.slotToss);
		Do("wait 1.8");
		// Tiny Targets keeps the level paused past 1.8 s and releases it by 2.8 s, while Big Bucks
		// had already released it by 1.8 s.
		Assert.True(Lm.pausedForSlots);
		Do("wait 1");
		Assert.False(Lm.pausedForSlots);
		Do("wait 3");
		Assert.Equal("Tiny Targets", TextAt("GameCanvas/SlotsBonusPanel/Text"));
	}

	[Fact]
	public void SlotChoiceFollowsTheWeightsAndNeverDrawsNone()
	{
		Begin();
		int[] weights = { 0, 2, 2, 3, 2, 1, 6, 6, 6, 4, 5, 2, 5, 5, 2, 7, 5 };
		MethodInfo choose = typeof(Slots).GetMethod("chooseType", Private);
		int[] counts = new int[weights.Length];
		Random.InitState(7);
		// The weights sum to 63, so 63000 draws expect 1000 per unit of weight, and each count
		// must land within 10% of that. A weight of 0 for None means not one draw may return it.
		for (int i = 0; i < 63000; i++) counts[(int)choose.Invoke(Slots, null)]++;
		for (int t = 0; t < weights.Length; t++) Assert.InRange(counts[t], weights[t] * 900, weights[t] * 1100);
	}

	[Fact]
	public void ModifiersApplyAtLevelStart()
	{
		Begin();
		Assert.Equal(5, Manager.remainingLives);
		Assert.Equal(1f, GameObject.Find("Bullseye0").transform.localScale.x);
		Assert.InRange(Find<WindMeter>("RealWindMeter").windPower, 0f, 0.7f);
		Assert.True(GameObject.Find("RealWindMeter/WindMeterNumber"));
		Assert.Equal(2, Object.FindObjectsOfType<Bomb>().Length);
		Assert.False(GameObject.Find("Bird0/OldtimerBomb"));
		Assert.True(GameObject.Find("Trio/Milo/MiloSphere"));

		Begin(slotTypes.slotType_ExtraToss);
		Assert.Equal(6, Manager.remainingLives);
		Begin(slotTypes.slotType_TinyTargets);
		Assert.Equal(0.5f, GameObject.Find("Bullseye0").transform.localScale.x);
		Begin(slotTypes.slotType_BigTargets);
		Assert.Equal(1.4f, GameObject.Find("Bullseye2").transform.localScale.x, 4);
		Begin(slotTypes.slotType_CalmWind);
		Assert.InRange(Find<WindMeter>("RealWindMeter").windPower, 0f, 0.17f);
		foreach (slotTypes windy in new[] { slotTypes.slotType_GustyWind, slotTypes.slotType_Sandstorm, slotTypes.slotType_Whammy })
		{
			Begin(windy);
			Assert.InRange(Find<WindMeter>("RealWindMeter").windPower, 0.75f, 1f);
			// Among the windy modifiers, only Gusty Wind keeps the wind number shown and only
			// Sandstorm doubles the bombs to 4.
			Assert.Equal(windy == slotTypes.slotType_GustyWind, (bool)GameObject.Find("RealWindMeter/WindMeterNumber"));
			Assert.Equal(windy == slotTypes.slotType_Sandstorm ? 4 : 2, Object.FindObjectsOfType<Bomb>().Length);
		}
		Begin(slotTypes.slotType_JihadPlus);
		Assert.Equal(4, Object.FindObjectsOfType<Bomb>().Length);
		Begin(slotTypes.slotType_BirdBombs);
		Assert.True(GameObject.Find("Bird0/OldtimerBomb"));
		Begin(slotTypes.slotType_RubinOnRye);
		Assert.False(GameObject.Find("Trio/Milo/MiloSphere"));
		Assert.Equal("rubinHead", Find<UnityEngine.UI.Image>("GameCanvas/Milo4").sprite.name);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void HowToPlayWalksThroughTheTutorialAndReturnsToTheTitle()
	{
		Load(2);
		Do("wait 0.5\nclick Canvas/Panel/HowToPlayButton\nwait 3");
		Assert.Equal("level1", Scene);
		string[] panels = { "PCMoveJoystickText", "ExplainWindText", "PCStartPowerText", "PCLockPowerText", "ExplainSkillShotText",
			"BasicScoreExplanation", "BonusSpinExplanation", "RevengeTossExplanation" };
		string[] buttons = { "Submit", "Submit", "Fire1", "Fire1", "Submit", "Submit", "Submit", "Submit" };
		for (int i = 0; i < panels.Length; i++)
		{
			Assert.True(GameObject.Find(panels[i]), panels[i]);
			// Each panel must be showing and the one before it gone, and the assertion message
			// names the panel that failed.
			Assert.True(i == 0 || !GameObject.Find(panels[i - 1]), panels[System.Math.Max(i - 1, 0)]);
			Do("press " + buttons[i] + "\nwait 0.5");
		}
		// After the last panel the tutorial returns to the title and clears its aiming and power
		// locks.
		Do("wait 2");
		Assert.Equal("title", Scene);
		Assert.False(Manager.inTutorial || Manager.lockAiming || Manager.lockPower);
	}
}
