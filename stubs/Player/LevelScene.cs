// Part of the stand-in for the Unity player: the level scenes (level1 to level5 share one layout), with
// every object, tag and serialized value the level's scripts look up and the prefabs they instantiate.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Kit;

static class LevelScene
{
	/// <summary>Where Trio stands; the field, its moderates and targets lie ahead of him along +x.</summary>
	public static readonly Vector3 TrioSpot = new Vector3(44f, -9.5f, 8f);

	public static void Build()
	{
		GameObject explosion = ExplosionPrefab("Explosion");
		GameObject giantExplosion = ExplosionPrefab("GiantExplosion");
		GameObject wwExplosion = Prefab(At("WWExplosion"));
		GameObject bloodPool = Prefab(At("BloodPool"));
		GameObject bloodFountain = Prefab(At("BloodFountain"));
		GameObject hedgehog = HedgehogPrefab("RealHedgehog");
		GameObject hedgehogBall = Prefab(At("HedgehogBall", typeof(Hedgehog), typeof(Rigidbody), typeof(SphereCollider)));
		Set(hedgehogBall.GetComponent<Hedgehog>(), "realHedgehogPrefab", hedgehog);
		GameObject rock = At("Rock", typeof(Rock), typeof(Rigidbody), typeof(SphereCollider), typeof(AudioSource));
		At("Rock/RockModel");
		At("Rock/HedgeModel");
		Set(rock.GetComponent<Rock>(), "realHedgehogPrefab", hedgehogBall);
		Set(rock.GetComponent<Rock>(), "rockHitSounds", Clips("rockHit", 3));
		Prefab(rock);
		GameObject pickles = HedgehogPrefab("Pickles", typeof(Pickles), typeof(AudioSource));
		Pickles picklesScript = pickles.GetComponent<Pickles>();
		Set(picklesScript, "realHedgehogPrefab", hedgehog);
		Set(picklesScript, "bloodyMouthMaterial", Material("bloodyMouth"));
		Set(picklesScript, "jumpSound", Clip("picklesJump"));
		Set(picklesScript, "eatSound", Clip("picklesEat"));
		GameObject sparks = Prefab(At("Sparks"));
		GameObject redX = Prefab(UI("RedX", typeof(ShrinkingX), typeof(Image)));
		Set(redX.GetComponent<ShrinkingX>(), "doneSFX", Clip("xDone"));
		GameObject arrowPointer = Prefab(At("ArrowPointer", typeof(ArrowPointer)));

		Func<GameObject, GameObject> moderateParts = mod =>
		{
			Moderate m = mod.GetComponent<Moderate>();
			Set(m, "bloodPoolPrefab", bloodPool);
			Set(m, "collideSound", Clip("modCollide"));
			Set(m, "rockPrefab", rock);
			Set(m, "bloodFountainPrefab", bloodFountain);
			mod.tag = "moderate";
			mod.GetComponent<Rigidbody>().isKinematic = true;
			mod.GetComponent<Rigidbody>().mass = 40f; // a person's weight: the jump, blast and kick forces move them metres, not hundreds
			foreach (string spot in new[] { "ThrowSpot", "NeckSpot", "ModCenter" })
				new GameObject(spot).transform.SetParent(mod.transform, false);
			return mod;
		};
		GameObject evilMilo = moderateParts(At("EvilMilo", typeof(Moderate), typeof(Animator), typeof(Rigidbody), typeof(CapsuleCollider)));
		Set(evilMilo.GetComponent<Moderate>(), "evilMiloMod", true);
		Prefab(evilMilo);
		GameObject bomberMod = moderateParts(At("BomberMod", typeof(Moderate), typeof(Animation), typeof(Rigidbody), typeof(CapsuleCollider)));
		GameObject bomb = At("BomberMod/bomberBomb", typeof(Bomb), typeof(Rigidbody), typeof(SphereCollider));
		bomb.GetComponent<Rigidbody>().isKinematic = true;
		Set(bomb.GetComponent<Bomb>(), "explosionPrefab", explosion);
		Set(bomb.GetComponent<Bomb>(), "sparksPrefab", sparks);
		Prefab(bomberMod);

		GameObject rubin = Prefab(Tossed("Rubin", bloodPool, bloodFountain, giantExplosion, pickles));

		GameObject manager = At("LevelManager", typeof(LevelManager), typeof(PowerMeter), typeof(Slots), typeof(DPAD),
			typeof(Tutorial), typeof(Fade), typeof(AudioSource));
		LevelManager lm = manager.GetComponent<LevelManager>();
		Set(lm, "gameManagerPrefab", GameManagerPrefab());
		Set(lm, "bombHudGfx", Sprite("bombHud"));
		Set(lm, "rubinHeadSprite", Sprite("rubinHead"));
		Set(lm, "redXPrefab", redX);
		Set(lm, "controlsImage", Sprite("controls"));
		Set(lm, "evilMiloPrefab", evilMilo);
		Set(lm, "bomberModPrefab", bomberMod);
		foreach (string clip in new[] { "tWinSFX", "gameOverSFX", "highScoreSFX", "skillshotSFX", "bonusTriggeredSFX", "clickSFX" })
			Set(lm, clip, Clip(clip));
		Set(manager.GetComponent<PowerMeter>(), "powerDisplay", Sprites("powerDisplay", 2));
		Set(manager.GetComponent<PowerMeter>(), "powerArrowDisplay", Sprites("powerArrow", 2));
		foreach (string clip in new[] { "slotsClickSFX", "winSFX", "loseSFX", "sandstormSFX" })
			Set(manager.GetComponent<Slots>(), clip, Clip(clip));
		Set(manager.GetComponent<Tutorial>(), "arrowPointerPrefab", arrowPointer);

		GameCanvas();
		At("EventSystem", typeof(EventSystem));
		At("EasyTouchControlsCanvas/Joystick", typeof(ETCJoystick));
		At("Directional light");
		At("AimCircle");

		GameObject cam = At("Main Camera", typeof(Camera), typeof(CamFollow));
		cam.tag = "MainCamera";
		GameObject aimSpot = At("AimCameraSpot");
		aimSpot.transform.position = TrioSpot + V(-6f, 4f, 0f);
		aimSpot.transform.rotation = Quaternion.Euler(20f, 90f, 0f);
		cam.transform.position = aimSpot.transform.position;
		cam.transform.rotation = aimSpot.transform.rotation;
		Set(cam.GetComponent<CamFollow>(), "aimCameraSpot", aimSpot.transform);
		Button("GameCanvas/CameraButton", () => cam.GetComponent<CamFollow>().toggleCamera());
		Button("GameCanvas/PowerButton", () => GameObject.Find("Trio").GetComponent<Trio>().powerButtonHit());
		Button("GameCanvas/SpeedButton", () => lm.togglePowerMode());

		GameObject trio = At("Trio", typeof(Trio), typeof(AudioSource));
		trio.transform.position = TrioSpot;
		trio.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		Set(trio.GetComponent<Trio>(), "rubinPrefab", rubin);
		At("Trio/model", typeof(Animation));
		GameObject aiming = At("Trio/Aiming", typeof(TwitterBird));
		aiming.transform.localPosition = V(0f, 1.5f, 0f);
		aiming.GetComponent<TwitterBird>().happyBird = Sprite("happyBird");
		At("Trio/Aiming/BirdSprite", typeof(SpriteRenderer));
		GameObject milo = Tossed("Milo", bloodPool, bloodFountain, giantExplosion, pickles);
		milo.transform.SetParent(trio.transform, false);
		milo.transform.localPosition = V(0f, 0.5f, 0.5f);
		At("Trio/Milo/MiloSphere", typeof(MiloSphere), typeof(SphereCollider));

		WindMeters();
		Field(explosion, wwExplosion);
		At("Ground", typeof(BoxCollider)).tag = "ground";
		At("Roof", typeof(BoxCollider)).tag = "roof";
		At("Roof").transform.position = TrioSpot + V(14f, 3f, 0f);
		At("Tumbleweed", typeof(Tumbleweed), typeof(Rigidbody)).GetComponent<Rigidbody>().useGravity = false;
		TutorialCanvases();

		for (int i = 0; i < 22; i++)
		{
			GameObject mod = moderateParts(At("Moderate" + i, typeof(Moderate), typeof(Animation), typeof(Rigidbody), typeof(CapsuleCollider)));
			float angle = i * 360f / 22f;
			mod.transform.position = TrioSpot + V(8f + (i % 4) * 3f, 0f, 0f) + Quaternion.Euler(0f, angle, 0f) * V(0f, 0f, 2.5f);
		}
	}

	static GameObject ExplosionPrefab(string name)
	{
		GameObject root = At(name, typeof(Explosion));
		GameObject sphere = At(name + "/damageSphere", typeof(DamageSphere), typeof(SphereCollider));
		sphere.tag = "damageSphere";
		sphere.GetComponent<SphereCollider>().isTrigger = true;
		return Prefab(root);
	}

	static GameObject HedgehogPrefab(string name, params Type[] extra)
	{
		GameObject root = At(name, typeof(Rigidbody), typeof(SphereCollider));
		foreach (Type t in extra) root.AddComponent(t);
		At(name + "/Hedgehog/Hedgehog", typeof(MeshRenderer));
		return Prefab(root);
	}

	/// <summary>Milo, or Rubin who takes his place: the tossed body with its sounds and effects.</summary>
	static GameObject Tossed(string name, GameObject bloodPool, GameObject bloodFountain, GameObject giantExplosion, GameObject pickles)
	{
		GameObject body = At(name, typeof(TheTossed), typeof(Rigidbody), typeof(Animator), typeof(CapsuleCollider), typeof(AudioSource));
		body.tag = "Player";
		body.GetComponent<Rigidbody>().useGravity = false;
		body.GetComponent<CapsuleCollider>().isTrigger = true;
		TheTossed t = body.GetComponent<TheTossed>();
		Set(t, "smokePuffPrefab", Prefab(At(name + "Smoke")));
		Set(t, "bloodPoolPrefab", bloodPool);
		Set(t, "bloodFountainPrefab", bloodFountain);
		Set(t, "flowerPrefab", Prefab(At(name + "Flower")));
		Set(t, "giantExplosion", giantExplosion);
		Set(t, "picklesPrefab", pickles);
		foreach (string clip in new[] { "bodyFallSound", "notBullseyeSound", "bullsEyeSound" })
			Set(t, clip, Clip(clip));
		foreach (string clips in new[] { "MiloImpatients", "MiloRevengeRegrets", "miloTaunts", "miloRegrets", "fagRevengeClips" })
			Set(t, clips, Clips(clips, 12));
		At(name + "/model01/Bomb");
		At(name + "/MiloCenter").transform.localPosition = V(0f, 0.5f, 0f);
		return body;
	}

	static void GameCanvas()
	{
		// The announcements that the scripts only show or hide get their captions here.
		foreach (string t in new[] { "ScorePanel/Score:", "TossPanel/TossScore:", "HighScorePanel/HighScore:", "NewHighScoreText:New High Score",
			"RevengeTossText:Revenge Toss", "SkillShot:Skill Shot", "NewBestToss:New Best Toss", "TossDetails/Text:", "SlotsBonusPanel/Text:",
			"GameOver:Game Over", "FaggotsRevenge:Revenge Toss Earned", "Power/tensSpot:", "Power/onesSpot:", "SlotsPanel/SlotDescription:" })
			Text("GameCanvas/" + t.Split(':')[0], t.Split(':')[1]);
		foreach (string panel in new[] { "ModeratesKilledPanel", "BarrelsHitPanel", "BirdsHitPanel", "TargetsHitPanel" })
			Text("GameCanvas/TotalsPanel/" + panel + "/Text");
		Image("GameCanvas/Instructions/controls");
		Image("GameCanvas/Power");
		for (int i = 0; i < 17; i++) Image("GameCanvas/Power/PowerArrow" + i);
		for (int i = 0; i < 5; i++) Image("GameCanvas/Milo" + i).transform.position = V(40f + 40f * i, 20f, 0f);
		for (int i = 0; i < 4; i++)
		{
			RectTransform entry = (RectTransform)Text("GameCanvas/SlotsPanel/SlotEntryPanel" + i + "/Text").transform.parent;
			entry.offsetMin = new Vector2(0f, 11f + 33f * (3 - i));
			entry.offsetMax = new Vector2(0f, 44f + 33f * (3 - i));
		}
		RectTransform highScore = (RectTransform)At("GameCanvas/HighScorePanel").transform;
		highScore.offsetMax = new Vector2(357f, 0f);
	}

	static void WindMeters()
	{
		GameObject[] fakes = new GameObject[2];
		for (int i = 0; i <= fakes.Length; i++)
		{
			string name = i == fakes.Length ? "RealWindMeter" : "FakeWindMeter" + i;
			GameObject meter = At(name);
			At(name + "/FlagModel/Flag", typeof(PC2Parser), typeof(MeshRenderer));
			At(name + "/FlagModel/SimpleFlag/FrontSide", typeof(MeshRenderer));
			At(name + "/FlagModel/SimpleFlag/BackSide", typeof(MeshRenderer));
			if (i < fakes.Length) fakes[i] = meter;
		}
		GameObject real = At("RealWindMeter", typeof(WindMeter), typeof(AudioSource));
		real.transform.position = TrioSpot + V(4f, 3f, -4f);
		At("RealWindMeter/WindMeterNumber", typeof(SpriteRenderer));
		WindMeter wind = real.GetComponent<WindMeter>();
		Set(wind, "fakeWindMeters", fakes);
		Set(wind, "windNumMats", Sprites("windNumber", 22));
		Set(wind, "flagTextures", Textures("flag", 8));
	}

	/// <summary>The targets, barrels and birds ahead of Trio.</summary>
	static void Field(GameObject explosion, GameObject wwExplosion)
	{
		for (int i = 0; i < 3; i++)
		{
			GameObject target = At("Bullseye" + i, typeof(Bullseye));
			target.tag = "bullseye";
			target.transform.position = TrioSpot + V(10f + 4f * i, 0f, -3f + 3f * i);
			Set(target.GetComponent<Bullseye>(), "range", 1f);
			for (int ring = 1; ring <= 4; ring++)
			{
				GameObject r = At("Bullseye" + i + "/Ring" + ring, typeof(SphereCollider));
				r.tag = "targetring";
				r.GetComponent<SphereCollider>().isTrigger = true;
			}
		}
		for (int i = 0; i < 2; i++)
		{
			GameObject barrel = At("RedBarrel" + i, typeof(RedBarrel), typeof(BoxCollider));
			barrel.tag = "redbarrel";
			barrel.transform.position = TrioSpot + V(9f + 3f * i, 0f, 2f);
			GameObject lid = At("BarrelLid" + i, typeof(Rigidbody));
			lid.transform.position = barrel.transform.position + V(0f, 1f, 0f);
			lid.GetComponent<Rigidbody>().isKinematic = true;
			RedBarrel script = barrel.GetComponent<RedBarrel>();
			Set(script, "explosionPrefab", explosion);
			Set(script, "wwExplosionPrefab", wwExplosion);
			Set(script, "applyForceTo", lid);
			GameObject fuse = At("RedBarrel" + i + "/selfdestruct", typeof(SelfDestruct), typeof(SphereCollider));
			fuse.tag = "selfdestruct";
			fuse.GetComponent<SphereCollider>().isTrigger = true;
		}
		GameObject hit = Prefab(At("BirdHit"));
		for (int i = 0; i < 2; i++)
		{
			GameObject bird = At("Bird" + i, typeof(Bird), typeof(Animation), typeof(Rigidbody), typeof(SphereCollider), typeof(AudioSource));
			bird.tag = "bird";
			bird.transform.position = TrioSpot + V(8f + 4f * i, 5f, 0f);
			bird.GetComponent<Rigidbody>().isKinematic = true;
			bird.GetComponent<Rigidbody>().useGravity = false;
			bird.GetComponent<SphereCollider>().isTrigger = true;
			Set(bird.GetComponent<Bird>(), "hitEffect", hit);
			Set(bird.GetComponent<Bird>(), "explosionPrefab", explosion);
			At("Bird" + i + "/OldtimerBomb");
		}
	}

	static void TutorialCanvases()
	{
		Text("AndroidTutorialCanvas/AndroidMoveText", "Move the joystick to aim");
		foreach (string t in new[] { "PCMoveJoystickText:Left and right aim Trio", "PCStartPowerText:Fire1 starts the power meter",
			"PCLockPowerText:Fire1 again locks the power", "PCToggleSpeedText:Up toggles the meter speed" })
			Text("PCTutorialCanvas/" + t.Split(':')[0], t.Split(':')[1]);
		foreach (string t in new[] { "ExplainWindText:The flag shows the wind", "ExplainSkillShotText:Stop the meter at 69 for the skill shot",
			"Arrow69Percent:69%", "Continue:Press Submit to continue", "Continue/AndroidContinueButton:Tap to continue" })
			Text("CommonTutorialCanvas/" + t.Split(':')[0], t.Split(':')[1]);
		foreach (string t in new[] { "BasicScoreExplanation:Rings pay 300, 600, 900, bullseye 1500",
			"BonusSpinExplanation:A toss of 1000 or more spins the slots", "RevengeTossExplanation:3000 points earn the revenge toss" })
			Text("ScoreTutorialCanvas/" + t.Split(':')[0], t.Split(':')[1]);
	}
}
