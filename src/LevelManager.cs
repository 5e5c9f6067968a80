/*
 * Runs one toss of the level scene. Awake finds or creates the persistent GameManager, and Start
 * wires up the HUD canvas objects, applies the active slot-machine modifier (extra life, target
 * scale, wind range, bird arming) and swaps some moderates for evil or bomber variants. During
 * play, other scripts report kills, hits and explosions through the public methods; these add
 * score scaled by power mode and push lastExplosionTime forward. After miloDoneWithLife, postToss
 * waits for explosions to settle, records best-toss and lifetime stats in PlayerPrefs, then ends
 * the game, starts the revenge stage, or opens the slots and reloads the scene. Update drives the
 * HUD slides and text effects each frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour {
	
	/// <summary>
	/// Instantiated only when no object named "GameManager" is found, so state carried across scene
	/// reloads lives on that one GameManager component.
	/// </summary>
	[SerializeField] GameObject gameManagerPrefab;
	GameObject gameManager;
	
	[HideInInspector] public PowerMeter pMeter;
	/// <summary>
	/// Set by tossStarting and cleared nowhere in this class, so power mode can only be switched
	/// before the first throw of each scene load.
	/// </summary>
	bool powerModeLocked = false;

	[SerializeField] Sprite bombHudGfx;
	[SerializeField] Sprite rubinHeadSprite;

	[SerializeField] GameObject redXPrefab;
	[SerializeField] Sprite controlsImage;
	[SerializeField] GameObject evilMiloPrefab;
	[SerializeField] GameObject bomberModPrefab;

	[SerializeField] AudioClip tWinSFX;
	[SerializeField] AudioClip gameOverSFX;
	[SerializeField] AudioClip highScoreSFX;
	[SerializeField] AudioClip skillshotSFX;
	[SerializeField] AudioClip bonusTriggeredSFX;
	[SerializeField] AudioClip clickSFX;

	[HideInInspector] public GameManager gmScript;
	bool reloadingLevel = false;
	GameObject gameOverObject;

	/// <summary>
	/// Points earned in this toss only, after power scaling; it starts at zero on every scene load.
	/// </summary>
	int curTossScore = 0;
	GameObject scoreCanvasObj;
	GameObject tossPanelObj;
	GameObject tossCanvasObj;
	GameObject highScorePanelObj;
	GameObject highScoreObj;
	GameObject newHighScoreTextObj;
	GameObject controlsObj;
	GameObject totalsPanel;
	GameObject faggotsRevengeObj;
	GameObject slotsBonusPanelObj;


	GameObject revengeTossTextObj;
	DPAD DPscript;
	float nhsPulse;
	Color nhsDefaultColor;

	bool isGameOver = false;
	/// <summary>
	/// Slide distance in canvas units: Start parks the toss-details panel with its left offset at
	/// 0, and dealWithBonusPanel moves it to -294.3.
	/// </summary>
	const float bonusPanelWidth = 294.3f;
	const float highScorePanelWidth = 357;
	int highScore = 0;
	/// <summary>
	/// -1 slides the high score panel left off screen, 1 slides it back to x = 0, and 0 holds it
	/// still.
	/// </summary>
	int highScoreMovement = 0;

	/// <summary>
	/// When the last life ends with at least this total, postGame starts the revenge stage instead
	/// of game over.
	/// </summary>
	const int bonusGameScore = 3000;
	/// <summary>
	/// A normal toss scoring 1000 or more earns a slot spin.
	/// </summary>
	const int slotsQualifyingToss = 1000;

	GameObject bonusPanelObj;
	bool bonusSlidingIn = false;
	/// <summary>
	/// Indexed by the bonus code given to miloTargetBonus: 1–3 are rings, 4 is bullseye and 5 is
	/// rooftop. Index 0 is never read, because a code of 0 is ignored.
	/// </summary>
	int[] bonusScores = { 0, 300, 600, 900, 1500, 500 };
	string[] bonusText = { "", "Outer Ring", "Middle Ring", "Inner Ring", "BULLSEYE!", "Rooftop" };

	[HideInInspector] public bool showingControls = false;
	bool skillShotShowing = false;
	/// <summary>
	/// Seconds the skill shot text stays up. It only counts down while the text is showing.
	/// </summary>
	float skillShotTextTimeout = 0.85f;
	GameObject skillShotObj;

	bool bestTossShowing = false;
	float bestTossTextTimeout = 1f;
	GameObject bestTossObj;

	/// <summary>
	/// Seconds postToss keeps waiting after the latest explosion or kill; deadBirdBuffer is the
	/// longer wait used after a bird hit.
	/// </summary>
	const float explosionBuffer = 1.4f;
	const float deadBirdBuffer = 4.55f;
	/// <summary>
	/// Absolute Time.time that postToss waits for; each report of an explosion, kill or bird hit
	/// overwrites it.
	/// </summary>
	float lastExplosionTime = 0f;
	
	[HideInInspector] public bool faggotsRevengeTriggered = false;
	int moderatesKilledThisToss = 0;
	[HideInInspector] public bool hedgehogMode = false;
	/// <summary>
	/// Set by makeModeratesCelebrate; turnOnDeathCam needs at least one rock thrower to show the
	/// death cam.
	/// </summary>
	[HideInInspector] public int numRockThrowers = 0;

	/// <summary>
	/// Set by checkBestToss; nextToss reads it to decide whether to open the slots before
	/// reloading.
	/// </summary>
	bool slotsEarnedThisToss;
	[HideInInspector] public bool pausedForSlots = false;

	bool blinkingRT = false;
	const float rTBlinkSpeed = 0.5f;
	/// <summary>
	/// Counts down in blinkRevengeToss. The revenge text flips visibility every 0.5 s, so it is on
	/// for 0.5 s and off for 0.5 s.
	/// </summary>
	float blinkRTTimer = rTBlinkSpeed;

	bool colorCycleAnnoucement = true;

	[HideInInspector] public bool picklesPowerComplete = false;

	/// <summary>
	/// Base number of moderates replaced. swapOutMods adds numBomberMods to it, giving 17 swaps by
	/// default and 19 under Sandstorm or JihadPlus.
	/// </summary>
	int numModsToSwapOut = 15;
	int numBomberMods = 2;
	
	void Awake(){
		gameManager = GameObject.Find("GameManager");
		if(!gameManager){
			gameManager = Instantiate(gameManagerPrefab);
		}
		// Set in Awake because Start and every other method dereference gmScript.
		gmScript = gameManager.GetComponent<GameManager>();
		
		pMeter = GetComponent<PowerMeter>();
	}
	
	void Start(){
		gameOverObject = GameObject.Find("GameCanvas/GameOver");
		gameOverObject.SetActive(false);
		scoreCanvasObj = GameObject.Find("GameCanvas/ScorePanel/Score");
		tossPanelObj = GameObject.Find("GameCanvas/TossPanel");
		tossCanvasObj = GameObject.Find("GameCanvas/TossPanel/TossScore");
		highScorePanelObj = GameObject.Find("GameCanvas/HighScorePanel");
		highScoreObj = GameObject.Find("GameCanvas/HighScorePanel/HighScore");
		newHighScoreTextObj = GameObject.Find("GameCanvas/NewHighScoreText");
		nhsDefaultColor = newHighScoreTextObj.transform.GetComponent<Text>().color;
		newHighScoreTextObj.SetActive(false);
		revengeTossTextObj = GameObject.Find("GameCanvas/RevengeTossText");

		// In the revenge stage the revenge-toss text stays visible and blinks until tossStarting
		// hides it.
		if(gmScript.inBonusStage){
			blinkingRT = true;
		}
		else{
			revengeTossTextObj.SetActive(false);
		}

		skillShotObj = GameObject.Find("GameCanvas/SkillShot");
		skillShotObj.SetActive(false);
		bestTossObj = GameObject.Find("GameCanvas/NewBestToss");
		bestTossObj.SetActive(false);
		totalsPanel = GameObject.Find("GameCanvas/TotalsPanel");
		totalsPanel.SetActive(false);
		faggotsRevengeObj = GameObject.Find("GameCanvas/FaggotsRevenge");
		faggotsRevengeObj.SetActive(false);

		controlsObj = GameObject.Find("GameCanvas/Instructions");
		controlsObj.transform.Find("controls").GetComponent<Image>().sprite = controlsImage;
		controlsObj.SetActive(false);

		bonusPanelObj = GameObject.Find("GameCanvas/TossDetails");
		// Parks the toss-details panel at full width with offsetMin.x 0 and offsetMax.x 294.3,
		// ready for dealWithBonusPanel to slide it.
		RectTransform rt = bonusPanelObj.transform.GetComponent<RectTransform>();
		rt.offsetMin = new Vector2(0, rt.offsetMin.y);
		rt.offsetMax = new Vector2(bonusPanelWidth, rt.offsetMax.y);
		
		GameObject.Find("EasyTouchControlsCanvas").SetActive(false);

		//slot machine bonus extra life -- must come before shoing num lives
		if(gmScript.slotToss == slotTypes.slotType_ExtraToss){
			gmScript.remainingLives++;
		}

		showNumLives();
		showScore();
		tossPanelObj.SetActive(false);
		
		// The key is per level, for example "highscore3". A missing key reads as 0, and values
		// below 1 are clamped to 0.
		highScore = PlayerPrefs.GetInt("highscore" + gmScript.currentLevel);
		if(highScore < 1){
			highScore = 0;
		}
		updateHighScore();
		// Five lives left is treated as the first toss of a game: the high score shows for 2 s,
		// then slides away. On later tosses the panel starts off screen at -357.
		if(gmScript.remainingLives == 5 && !gmScript.inTutorial){
			StartCoroutine(sendHighScoreOff(2f));
			//show controls on first level
			if(!gmScript.controlsBeenShown && !gmScript.inTutorial){
				showControls();
			}
		}
		else{
			RectTransform rt2 = highScorePanelObj.transform.GetComponent<RectTransform>();
			rt2.offsetMin = new Vector2(-highScorePanelWidth, rt2.offsetMin.y);
			rt2.offsetMax = new Vector2(0f, rt2.offsetMax.y);
			showingControls = false;
		}

		//only one person in bonus game
		if(gmScript.inBonusStage){
			// The revenge stage plays without birds or bullseye targets.
			GameObject[] birds = GameObject.FindGameObjectsWithTag("bird");
			foreach(GameObject target in birds){
				Destroy(target);
			}
			GameObject[] bullseyes = GameObject.FindGameObjectsWithTag("bullseye");
			foreach(GameObject target in bullseyes){
				Destroy(target);
			}
		}

		swapOutMods();

		hedgehogMode = false;

		slotsBonusPanelObj = GameObject.Find("GameCanvas/SlotsBonusPanel");
		string theName = GetComponent<Slots>().getSlotTypeName(gmScript.slotToss);
		slotsBonusPanelObj.transform.Find("Text").GetComponent<Text>().text = theName;
		if(gmScript.slotToss == slotTypes.slotType_None){
			slotsBonusPanelObj.SetActive(false);
		}
		
		if(gmScript.slotToss == slotTypes.slotType_BigTargets){
			scaleTargets(1.4f);
		}
		if(gmScript.slotToss == slotTypes.slotType_TinyTargets){
			scaleTargets(0.5f);
		}

		// Birds stay armed only under the BirdBombs slot.
		if(gmScript.slotToss != slotTypes.slotType_BirdBombs){
			disarmBirds();
		}

		// Wind range by slot: default 0–0.7, CalmWind 0–0.17, and GustyWind, Sandstorm or Whammy
		// 0.75–1.
		float minWind = 0f;
		float maxWind = 0.7f;
		if(gmScript.slotToss == slotTypes.slotType_CalmWind){
			maxWind = 0.17f;
		}
		if(gmScript.slotToss == slotTypes.slotType_GustyWind || gmScript.slotToss == slotTypes.slotType_Sandstorm
			|| gmScript.slotToss == slotTypes.slotType_Whammy ){
			minWind = 0.75f;
			maxWind = 1f;
		}
		GameObject.Find("RealWindMeter").GetComponent<WindMeter>().randomWind(minWind, maxWind);

		// The light turns 8 degrees per lost life, for example 0 degrees with 5 lives and 32
		// degrees with 1. This happens once per scene load.
		float lightSpin = (5 - gmScript.remainingLives) * 8f;
		GameObject.Find("Directional light").transform.Rotate(Vector3.up*lightSpin);

		DPscript = GetComponent<DPAD>();
	}

	/// <summary>
	/// Picks random moderates without repeats and replaces each with a new object at the same
	/// position and parent. The loop ends when the quota is met or the breaker runs out.
	/// </summary>
	void swapOutMods() {
		GameObject[] modObjs = GameObject.FindGameObjectsWithTag("moderate");
		bool[] modSwappedAlready = new bool[modObjs.Length];
		
		if(gmScript.slotToss == slotTypes.slotType_Sandstorm || gmScript.slotToss == slotTypes.slotType_JihadPlus){
			numBomberMods = numBomberMods + 2;
		}
		
		numModsToSwapOut += numBomberMods;
		// Time.deltaTime does not change within one Start call, so this allows about 3 / deltaTime
		// picks, for example 150 at 0.02 s. This also stops the loop when there are fewer
		// moderates than swaps.
		float breaker = 3f;
		while(numModsToSwapOut > 0 && breaker > 0f){
			breaker -= Time.deltaTime;
			int randNum = Random.Range(0, modObjs.Length);
			if(!modSwappedAlready[randNum]){
				modSwappedAlready[randNum] = true;
				Vector3 pos = modObjs[randNum].transform.position;
				Transform tParent = modObjs[randNum].transform.parent;
				Destroy(modObjs[randNum]);
				
				GameObject newMiloObj;
				// The counter runs down from the total, so the last numBomberMods swaps become
				// bombers. With 17 swaps, the picks made at counts 2 and 1 are bombers. In the
				// revenge stage all swaps are evil Milos.
				if(numModsToSwapOut <= numBomberMods && !gmScript.inBonusStage){
					newMiloObj = Instantiate(bomberModPrefab,pos,Quaternion.identity);
					newMiloObj.name = "BomberMod";
				}
				else{
					newMiloObj = Instantiate(evilMiloPrefab,pos,Quaternion.identity);
					newMiloObj.name = "EvilMilo";
				}
				// SetParent keeps the world position by default, so the new object stays where the
				// old one stood within the same grouping.
				newMiloObj.transform.SetParent(tParent);
				numModsToSwapOut--;
			}
		}
	}
	
	
	/// <summary>
	/// Multiplies each bullseye's current scale, for example 1.4 for BigTargets and 0.5 for
	/// TinyTargets.
	/// </summary>
	void scaleTargets(float sizeDiff){
		GameObject[] targets = GameObject.FindGameObjectsWithTag("bullseye");
		if(targets != null){
			foreach(GameObject target in targets){
				target.transform.localScale *= sizeDiff;
			}
		}
	}
	
	/// <summary>
	/// Every object tagged "bird" must carry a Bird component.
	/// </summary>
	void disarmBirds(){
		GameObject[] birds = GameObject.FindGameObjectsWithTag("bird");
		if(birds != null){
			foreach(GameObject bird in birds){
				bird.GetComponent<Bird>().defuseBird();
			}
		}
	}
	
	/// <summary>
	/// Called when the throw begins: it hides the pre-toss slot and revenge labels and freezes the
	/// power mode choice.
	/// </summary>
	public void tossStarting(){
		slotsBonusPanelObj.SetActive(false);
		revengeTossTextObj.SetActive(false);
		blinkingRT = false;
		powerModeLocked = true;
	}
	
	void showControls(){
		gmScript.controlsBeenShown = true;
		showingControls = true;
		controlsObj.SetActive(true);
	}
	
	public void powerButtonClick(){
		GetComponent<AudioSource>().clip = clickSFX;
		GetComponent<AudioSource>().Play();
	}
	
	/// <summary>
	/// While the controls image is shown, only Submit or Fire1 dismisses it, and the panel
	/// animations pause. The music, power and quit keys below still work.
	/// </summary>
	void Update(){
		//disable level controls while showing other stuff
		if(showingControls){
			if(Input.GetButtonDown("Submit") || Input.GetButtonDown("Fire1")){
				showingControls = false;
				controlsObj.SetActive(false);
			}
		}
		else{
			if(blinkingRT){
				blinkRevengeToss();
			}

			dealWithHighScorePanel();
			dealWithBonusPanel();
			dealWithSkillShotBestToss();
		}


		//level controls always available
		if(Input.GetKeyDown("y") || Input.GetButtonDown("Jump")){
			gmScript.toggleMusic();
		}
		// && binds tighter than ||, so the D-pad up flag reaches the call even when the lock is
		// set; reallyTogglePower checks powerModeLocked again itself.
		if(!powerModeLocked && Input.GetKeyDown("up") || DPscript.upDown){
			if(!gmScript.inTutorial){
				reallyTogglePower();
			}
		}
		if (Input.GetKey("escape")) { Application.Quit(); }
	}

	/// <summary>
	/// Only restores UI selection to the event system's first selected object. The actual switch
	/// happens in reallyTogglePower.
	/// </summary>
	public void togglePowerMode(){
		EventSystem.current.SetSelectedGameObject(EventSystem.current.firstSelectedGameObject);
	}

	void reallyTogglePower(){
		//can't switch in bonus stage or tutorial
		if(!gmScript.inBonusStage && !powerModeLocked){
			gmScript.slowPowerMeter = !gmScript.slowPowerMeter;
			// Stored as 1 or 0, and the meter is recoloured with the same index.
			PlayerPrefs.SetInt("slowPowerMeter", gmScript.slowPowerMeter ? 1:0);
			pMeter.setPowerMeterColor(gmScript.slowPowerMeter ? 1:0);
		}
	}
	
	void blinkRevengeToss(){
		if(gmScript.inBonusStage && !faggotsRevengeTriggered){
			blinkRTTimer -= Time.deltaTime;
			if(blinkRTTimer < 0f){
				blinkRTTimer = rTBlinkSpeed;
				revengeTossTextObj.SetActive(!revengeTossTextObj.active);
			}
		}
	}
	
	/// <summary>
	/// The slots open only if this toss earned them, outside the revenge stage, and while more than
	/// one life remains, since reloadLevel is about to take one.
	/// </summary>
	public void nextToss(){
		if(slotsEarnedThisToss && !gmScript.inBonusStage && gmScript.remainingLives > 1){
			slotsMode();
		}
		StartCoroutine(reloadLevel());
	}
	
	/// <summary>
	/// The reloadingLevel flag makes repeat calls do nothing. The coroutine waits until
	/// pausedForSlots is cleared, takes a life unless the revenge stage was triggered, and fades
	/// out. It then reloads this scene, or loads scene 2 when no lives remain or in the tutorial.
	/// For example, 1 life becomes 0 and goes to scene 2.
	/// </summary>
	IEnumerator reloadLevel(){
		if(!reloadingLevel){
			while(pausedForSlots){
				yield return null;
			}
			GameObject.Find("RealWindMeter").GetComponent<WindMeter>().fadeWindSound = true;
			
			if(!faggotsRevengeTriggered){
				gmScript.remainingLives--;
			}
			
			reloadingLevel = true;
			
			float fadeTime = GetComponent<Fade>().BeginFade(1);
			yield return new WaitForSeconds(fadeTime);
			
			if(gmScript.remainingLives > 0 && !gmScript.inTutorial){
				SceneManager.LoadScene(SceneManager.GetActiveScene().name);
			}
			else {
				gmScript.endTutorial();
				SceneManager.LoadScene(2);//goal scene
			}
		}
	}


	/// <summary>
	/// The HUD heads are named Milo0 to Milo4. With k lives the current head is Milo(k-1), so with
	/// 3 lives the red X goes on Milo2.
	/// </summary>
	public void miloDeadHead(){
		int k = gmScript.remainingLives;
		string theName = "GameCanvas/Milo" + (k - 1);
		GameObject hlObj = GameObject.Find(theName);
		GameObject theX = Instantiate(redXPrefab,hlObj.transform.position,Quaternion.identity);
		theX.transform.SetParent(hlObj.transform);
		theX.transform.localScale = new Vector3(7f,7f,7f);
	}
	
	/// <summary>
	/// The label applies a multiplier of 1.0 (slow meter) or 1.1 (fast meter), plus 0.2 for
	/// RubinOnRye, to mirror the bonus addScore adds. For example, a fast-meter bullseye shows
	/// "BULLSEYE! + 1650".
	/// </summary>
	public void miloTargetBonus(int bonus){
		if(bonus > 0){
			addScore(bonusScores[bonus]);
		
			float powerFactor = gmScript.slowPowerMeter ? 1f:1.1f;
			if(gmScript.slotToss == slotTypes.slotType_RubinOnRye){
				powerFactor += 0.2f;
			}
			bonusPanelObj.transform.Find("Text").GetComponent<Text>().text = bonusText[bonus] + " + "
				+ ((int)(bonusScores[bonus] * powerFactor));
			bonusSlidingIn = true;
	
			// Rings and bullseye count as target hits and raise lifetime PlayerPrefs counters. A
			// rooftop landing only raises the rooftop counter.
			switch(bonus){
				case 1:
				case 2:
				case 3:
					targetHit();
					int th = PlayerPrefs.GetInt("targetsHit");
					th++;
					PlayerPrefs.SetInt("targetsHit", th);
					break;
				case 4://center most circle
					targetHit();
					int th2 = PlayerPrefs.GetInt("targetsHit");
					th2++;
					PlayerPrefs.SetInt("targetsHit", th2);
					int be = PlayerPrefs.GetInt("bullseyesHit");
					be++;
					PlayerPrefs.SetInt("bullseyesHit", be);
					break;
				case 5://rooftop
					int ro = PlayerPrefs.GetInt("rooftopsLandedOn");
					ro++;
					PlayerPrefs.SetInt("rooftopsLandedOn", ro);
					break;
				default:
					break;
			}
		}
	}
	

	public void bumpLastExplosionTime(float extraTime){
		// Overwrites the deadline rather than extending it. For example, extraTime 2 at time 10
		// gives 10 + 1 + 1.4 + 2 = 14.4.
		lastExplosionTime = Time.time + 1f + explosionBuffer + extraTime;
	}
	
	public void miloDoneWithLife(){
		StartCoroutine(postToss());
	}
	
	IEnumerator postToss(){
		// Waits until no explosion is pending and, under PicklesPower, until picklesPowerComplete
		// is set.
		while(Time.time < lastExplosionTime || (gmScript.slotToss == slotTypes.slotType_PicklesPower && !picklesPowerComplete)){
			yield return null;
		}
		turnOnDeathCam(false);

		checkBestToss();
		
		//set slot back to none after one killer toss
		gmScript.slotToss = slotTypes.slotType_None;
		
		// Adds 3 s after a skill shot so the hedgehog sequence can finish.
		if(hedgehogMode){
			yield return new WaitForSeconds(3f);
		}
		
		// A count of 1 means this was the last life, since reloadLevel has not yet taken it. In
		// the revenge stage no life is taken, so the next toss comes back here and ends the game.
		if(gmScript.remainingLives <= 1){
			postGame();
		}

		// The last toss waits 7.5 s before nextToss, for the end screens; other tosses wait 4 s.
		float timeBeforeNextToss = (gmScript.remainingLives == 1 && !faggotsRevengeTriggered) ? 7.5f:4f;
		yield return new WaitForSeconds(timeBeforeNextToss);
		nextToss();
	}
	
	void postGame(){
		// For example, a score of 2999 gives game over and 3000 gives the revenge stage. A game
		// already in the revenge stage always ends.
		if(gmScript.inBonusStage || gmScript.score < bonusGameScore){
			gameOver();
		}
		else{
			faggotsRevengeTriggered = true;
			faggotsRevenge();
		}
	}
	
	void checkBestToss(){
		// Revenge tosses keep their own best-toss record. Normal tosses also award slot spins and
		// count zero-score tosses. A best is only replaced by a strictly higher score.
		if(gmScript.inBonusStage){
			int best = PlayerPrefs.GetInt("bestBonusToss");
			if(curTossScore > best){
				best = curTossScore;
				PlayerPrefs.SetInt("bestBonusToss", best);
	
				bestTossShowing = true;
				bestTossObj.SetActive(true);
				bestTossObj.GetComponent<Text>().text = "New Best Revenge Toss";
			}
		}
		else{
			if(curTossScore >= slotsQualifyingToss){
				slotsEarnedThisToss = true;
				int bs = PlayerPrefs.GetInt("bonusSpins");
				bs++;
				PlayerPrefs.SetInt("bonusSpins", bs);
			}

			if(curTossScore == 0){
				int gb = PlayerPrefs.GetInt("gutterballs");
				gb++;
				PlayerPrefs.SetInt("gutterballs", gb);
			}

			int best = PlayerPrefs.GetInt("bestTossScore");
			if(curTossScore > best){
				best = curTossScore;
				PlayerPrefs.SetInt("bestTossScore", best);
				
				bestTossShowing = true;
				bestTossObj.SetActive(true);
			}
		}
	}
	
	void slotsMode(){
		GetComponent<Slots>().activateSlots();
		Camera.main.GetComponent<CamFollow>().disableDeathCam();
		// reloadLevel waits on this flag, so the scene does not reload while the slots are open.
		pausedForSlots = true;
	}
	
	void faggotsRevenge(){
		// Stored on the GameManager so it survives the reload, where Start clears birds and
		// targets and the revenge text blinks.
		gmScript.inBonusStage = true;
		GetComponent<AudioSource>().clip = bonusTriggeredSFX;
		GetComponent<AudioSource>().Play();
		faggotsRevengeObj.SetActive(true);
	}
	
	/// <summary>
	/// Shows the per-game totals, adds them to the lifetime PlayerPrefs counters, and saves any new
	/// per-level high score. It then slides the high score panel in and plays an end sound after
	/// 0.3 s.
	/// </summary>
	void gameOver(){

		//camera angle
		if(gmScript.inBonusStage){
			switchToSideCamera();
		}
		
		//game over text
		isGameOver = true;
		gameOverObject.SetActive(true);
		
		string modKilledText = "x " + gmScript.numModeratesKilled;
		totalsPanel.transform.Find("ModeratesKilledPanel/Text").GetComponent<Text>().text = modKilledText;
		
		string barrelHitText = "x " + gmScript.numBarrelsHit;
		totalsPanel.transform.Find("BarrelsHitPanel/Text").GetComponent<Text>().text = barrelHitText;
		
		string birdHitText = "x " + gmScript.numBirdsHit;
		totalsPanel.transform.Find("BirdsHitPanel/Text").GetComponent<Text>().text = birdHitText;
		
		string targetHitText = "x " + gmScript.numTargetsHit;
		totalsPanel.transform.Find("TargetsHitPanel/Text").GetComponent<Text>().text = targetHitText;

		totalsPanel.SetActive(true);
		
		//totals
		int mk = PlayerPrefs.GetInt("moderatesKilled");
		mk += gmScript.numModeratesKilled;
		PlayerPrefs.SetInt("moderatesKilled", mk);
		
		int be = PlayerPrefs.GetInt("barrelsExploded");
		be += gmScript.numBarrelsHit;
		PlayerPrefs.SetInt("barrelsExploded", be);
		
		int bd = PlayerPrefs.GetInt("birdsDropped");
		bd += gmScript.numBirdsHit;
		PlayerPrefs.SetInt("birdsDropped", bd);
		
		int tps = PlayerPrefs.GetInt("totalPointsScored");
		tps += gmScript.score;
		PlayerPrefs.SetInt("totalPointsScored", tps);
		
		//game counts separately as toss, so only if in bonus game
		if(gmScript.inBonusStage){
			int bps = PlayerPrefs.GetInt("bonusPointsScored");
			bps += gmScript.revengeScore;
			PlayerPrefs.SetInt("bonusPointsScored", bps);
		}
		
		int bgs = PlayerPrefs.GetInt("bestGameScore");
		if(gmScript.score > bgs){
			bgs = gmScript.score;
			PlayerPrefs.SetInt("bestGameScore", bgs);
		}
		
		//high score processing
		bool newHighScore = false;
		if(gmScript.score > highScore){
			newHighScore = true;
			highScore = gmScript.score;
			PlayerPrefs.SetInt("highscore" + gmScript.currentLevel, highScore);
			newHighScoreTextObj.SetActive(true);
			updateHighScore();
		}
		
		//high score slide in
		highScoreMovement = 1;
		
		//sounds

		if(gmScript.inBonusStage){
			StartCoroutine(endGameSound(0.3f, newHighScore?highScoreSFX:gameOverSFX));
		}
		else{
			StartCoroutine(endGameSound(0.3f, tWinSFX));
		}
	}
	
	void updateHighScore(){
		highScoreObj.transform.GetComponent<Text>().text = "" + highScore;
	}
	
	/// <summary>
	/// Started from Start on a first toss; after the delay it lets dealWithHighScorePanel slide the
	/// panel away.
	/// </summary>
	IEnumerator sendHighScoreOff(float waitTime){
		yield return new WaitForSeconds(waitTime);
		highScoreMovement = -1;
	}
	
	public void switchToSideCamera(){
		Camera.main.GetComponent<CamFollow>().setFollowCam(false);
	}
	
	public void turnOnPicklesCam(GameObject picklesObj){
		Camera.main.GetComponent<CamFollow>().picklesCam(picklesObj);
	}
	
	public void turnOnBomberCam(){
		if(!hedgehogMode && gmScript.slotToss != slotTypes.slotType_PicklesPower){
			Camera.main.GetComponent<CamFollow>().bomberCam();
		}
	}
	
	/// <summary>
	/// With forceUp in hedgehog mode, nothing happens. Otherwise the death cam shows only outside
	/// the revenge stage, with at least one rock thrower, and in hedgehog mode or after fewer than
	/// 4 kills this toss. Under PicklesPower the camera is told to stay off, and only once the
	/// power is complete.
	/// </summary>
	public void turnOnDeathCam(bool forceUp){
		if(forceUp && hedgehogMode){
			return;
		}
		
		bool turnCameraOn = (!gmScript.inBonusStage && numRockThrowers > 0 && (hedgehogMode || moderatesKilledThisToss < 4));
		if(forceUp || gmScript.slotToss == slotTypes.slotType_PicklesPower){
			turnCameraOn = false;
		}
		
		if(gmScript.slotToss != slotTypes.slotType_PicklesPower || picklesPowerComplete){
			Camera.main.GetComponent<CamFollow>().turnOnDeathCam(turnCameraOn);
		}
	}
	
	/// <summary>
	/// Moves the panel 600 units per second, so the 294.3-unit slide takes about 0.49 s, then
	/// clamps it at -294.3.
	/// </summary>
	void dealWithBonusPanel(){
		if(bonusSlidingIn){
			RectTransform rt = bonusPanelObj.transform.GetComponent<RectTransform>();
			float moveX = rt.offsetMin.x;
			moveX -= 600f*Time.deltaTime;
			if(moveX < -bonusPanelWidth){
				bonusSlidingIn = false;
				moveX = -bonusPanelWidth;
			}
			rt.offsetMin = new Vector2(moveX, rt.offsetMin.y);
			rt.offsetMax = new Vector2(moveX + bonusPanelWidth, rt.offsetMax.y);
		}
	}
	
	void dealWithHighScorePanel(){
		if(isGameOver){
			// After game over the new high score text cycles hue, going 0→1→0 every 1.33 s.
			HSBColor theHSB = new HSBColor(Mathf.PingPong(Time.time*1.5f, 1.0f), 1f, 1f);
			newHighScoreTextObj.transform.GetComponent<Text>().color = HSBColor.ToColor(theHSB);
		}

		
		// Same 600 units per second as the bonus panel, so the 357-unit slide takes about 0.6 s
		// either way.
		RectTransform rt = highScorePanelObj.transform.GetComponent<RectTransform>();
		float moveX = rt.offsetMin.x;
		
		switch(highScoreMovement){
			case -1:
				moveX -= 600f*Time.deltaTime;
				if(moveX < -highScorePanelWidth){
					highScoreMovement = 0;
					moveX = -highScorePanelWidth;
				}
				rt.offsetMin = new Vector2(moveX, rt.offsetMin.y);
				rt.offsetMax = new Vector2(moveX + highScorePanelWidth, rt.offsetMax.y);
				break;
			case 1:
				moveX += 600f*Time.deltaTime;
				if(moveX > 0f){
					highScoreMovement = 0;
					moveX = 0f;
				}
				rt.offsetMin = new Vector2(moveX, rt.offsetMin.y);
				rt.offsetMax = new Vector2(moveX + highScorePanelWidth, rt.offsetMax.y);
				break;
			default:
				break;
		}
	}
	
	void dealWithSkillShotBestToss(){
		if(skillShotShowing || bestTossShowing){
			// One hue is shared by both texts, cycling twice as fast as the high score text.
			Color theColor = HSBColor.ToColor(new HSBColor(Mathf.PingPong(Time.time*2f, 1f), 1f, 1f));
			
			if(skillShotShowing){
				colorAndSize(skillShotObj, theColor, 2.8f, 0.7f);
				skillShotTextTimeout -= Time.deltaTime;
				if(skillShotTextTimeout < 0f){
					skillShotObj.SetActive(false);
					skillShotShowing = false;
				}
			}
			
			if(bestTossShowing){
				colorAndSize(bestTossObj, theColor, 2.25f, 1f);
				bestTossTextTimeout -= Time.deltaTime;
				if(bestTossTextTimeout < 0f){
					bestTossObj.SetActive(false);
					bestTossShowing = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Counts the moderates whose timeToCelebrate returns true. Hedgehog mode ends when none
	/// celebrate, unless PicklesPower is active.
	/// </summary>
	public void makeModeratesCelebrate(){
		Moderate[] modScripts = FindObjectsOfType<Moderate>();
		numRockThrowers = 0;
		foreach(Moderate modScript in modScripts){
			if(modScript.timeToCelebrate()){
				numRockThrowers++;
			}
		}
		
		if(numRockThrowers < 1 & gmScript.slotToss != slotTypes.slotType_PicklesPower){
			hedgehogMode = false;
		}
	}
	
	/// <summary>
	/// Lerp by lerpSpeed × deltaTime eases the scale toward maxSize. For example, from 1 toward 2.8
	/// at 0.7 with deltaTime 0.02, the scale becomes 1 + 1.8 × 0.014 = 1.0252.
	/// </summary>
	void colorAndSize(GameObject textObj, Color theColor, float maxSize, float lerpSpeed){
		if(colorCycleAnnoucement){
			textObj.GetComponent<Text>().color = theColor;	
		}
		
		float theSize = textObj.transform.localScale.x;
		theSize = Mathf.Lerp(theSize, maxSize, lerpSpeed*Time.deltaTime);
		textObj.transform.localScale = new Vector3(theSize,theSize,1f);
	}
	
	/// <summary>
	/// Worth 500 base points before power scaling; it also starts hedgehog mode, which changes the
	/// camera and post-toss timing.
	/// </summary>
	public void skillShotOn(){
		skillShotShowing = true;
		skillShotObj.SetActive(true);
		addScore(500);
		
		GetComponent<AudioSource>().clip = skillshotSFX;
		GetComponent<AudioSource>().Play();
		
		int ss = PlayerPrefs.GetInt("numSkillShots");
		ss++;
		PlayerPrefs.SetInt("numSkillShots", ss);
		
		hedgehogMode = true;
	}
	
	IEnumerator endGameSound(float waitTime, AudioClip clip){
		yield return new WaitForSeconds(waitTime);
		GetComponent<AudioSource>().clip = clip;
		GetComponent<AudioSource>().Play();
	}
	
	public void showTossPanel(){
		tossPanelObj.SetActive(true);
	}
	
	public void addScore(int amount){
		// The fast meter adds 10% and RubinOnRye another 20%, with the extra truncated to an int.
		// For example, 100 becomes 110 on fast, 130 on fast with Rubin and 120 on slow with Rubin.
		float powerFactor = gmScript.slowPowerMeter ? 0f:0.1f;
		if(gmScript.slotToss == slotTypes.slotType_RubinOnRye){
			powerFactor += 0.2f;
		}
		
		amount += (int)(amount * powerFactor);
		
		gmScript.score += amount;
		curTossScore += amount;
		if(gmScript.inBonusStage){
			gmScript.revengeScore += amount;
		}
		showScore();
	}
	
	/// <summary>
	/// Adds unscaled points to the game total only, with no effect on the toss score or revenge
	/// score.
	/// </summary>
	public void addBasicScore(int amount){
		gmScript.score += amount;
		showScore();
	}
	
	public void moderateKilled(bool evilMilo){
		//number killed column on end game panel stuff
		moderatesKilledThisToss++;
		gmScript.numModeratesKilled++;
		addScore(evilMilo ? 200:100);
		// Resets the wait to 1.4 s from now, which can shorten a longer deadline set earlier.
		lastExplosionTime = Time.time + explosionBuffer;
	}
	
	public void barrelHit(){
		gmScript.numBarrelsHit++;
		addScore(250);
	}
	
	public void explosionMade(){
		lastExplosionTime = Time.time + explosionBuffer;
	}
	
	public void birdHit(int birdScore){
		gmScript.numBirdsHit++;
		addScore(birdScore);
		// A bird hit gives the longest wait, 4.55 s.
		lastExplosionTime = Time.time + deadBirdBuffer;
	}
	
	public void targetHit(){
		gmScript.numTargetsHit++;
	}
	
	void showScore(){
		scoreCanvasObj.transform.GetComponent<Text>().text = "" + gmScript.score;
		tossCanvasObj.transform.GetComponent<Text>().text = "" + curTossScore;
	}
	
	void showNumLives(){
		int numLivesLeft = gmScript.remainingLives;
		// Walks i from 5 down to the lives left. Heads above the count are hidden, for example
		// Milo4 and Milo3 with 3 lives. Under RubinOnRye, the current head Milo(lives-1) gets the
		// Rubin sprite.
		for(int i = 5; i >= numLivesLeft; i--){
			string theName = "GameCanvas/Milo" + (i - 1);
			GameObject hlObj = GameObject.Find(theName);
			
			if(gmScript.slotToss == slotTypes.slotType_RubinOnRye && i == numLivesLeft){
				hlObj.GetComponent<Image>().sprite = rubinHeadSprite;
			}
			else if(i > numLivesLeft){
				hlObj.SetActive(false);
			}
		}
		
		// In the revenge stage the first head shows the bomb graphic.
		if(gmScript.inBonusStage){
			GameObject hlObj = GameObject.Find("GameCanvas/Milo0");
			hlObj.GetComponent<Image>().sprite = bombHudGfx;
		}
	}
}
