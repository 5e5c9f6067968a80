/*
 * Runs one throw as a per-frame state machine: the player turns the group left and right, starts a
 * power meter that bounces between 0 and 99, locks it to make the group run, and then a short
 * launch phase releases the child named "Milo" along the aim direction. `Update` reads input and
 * switches on `trio_State`. `powerButtonHit` moves aiming to setting power and setting power to
 * running, and `miscTimer` moves running to launching and launching to content. The `GameManager`
 * flags `lockAiming`, `lockPower` and `inTutorial` gate each step and are switched by `Tutorial`.
 * `LevelManager` gets callbacks for clicks, camera, skill shot and the toss panel.
 */
using UnityEngine;
using System.Collections;


public class Trio : MonoBehaviour {

	float runSpeed = 1.9f;
	float turnSpeed = 90; // degrees per sec
	float runTime = 0.65f;
	float tossTime = 0.5f;
	float trioHeightRot = 45;
	/// <summary>
	/// Limit in degrees that `trioRot` may turn either way from `startRot`.
	/// </summary>
	float maxRotChange = 55;
	/// <summary>
	/// Power units per second. At 90, a sweep from 0 to 99 takes about 1.1 s; at the fast rate of
	/// 140 it takes about 0.71 s.
	/// </summary>
	float slowPowerChange = 90;
	float fastPowerChage = 140;
	[SerializeField] GameObject rubinPrefab;
	
	public ETCJoystick myJoystick;
	

	enum trioStates { trio_aiming, trio_setpower, trio_running, trio_launching, trio_content };
	/// <summary>
	/// Starts at `trio_aiming`, the enum's first value.
	/// </summary>
	trioStates trio_State;
	
	/// <summary>
	/// Counts down `runTime` while running, then `tossTime` while launching.
	/// </summary>
	float miscTimer;
	float trioRot;
	float startRot;
	float power;
	GameObject aimDisplay;
	/// <summary>
	/// Keeps `tossMilo` to one call per launch, since the launch state checks it every frame.
	/// </summary>
	bool miloTossed;
	
	LevelManager lm;
	GameManager gm;
	PowerMeter pMeter;
	float controlX;
	float powerChange;
	/// <summary>
	/// Fire1 is ignored while aiming until this has run below zero, and it only counts down while
	/// the controls screen is hidden, so a press that closes that screen does not also start the
	/// meter.
	/// </summary>
	float controlsShownTimeout = 0.5f;

	
	void Awake (){
		// Runs in `Awake` because `Start` needs `lm.gmScript` and `lm.pMeter` already in place.
		lm = GameObject.Find("LevelManager").GetComponent<LevelManager>();
	}

	// Use this for initialization
	void Start () {
	
		gm = lm.gmScript;
		pMeter = lm.pMeter;

		// Swaps the "Milo" child for a `rubinPrefab` instance with the same position and rotation,
		// then renames it "Milo" so that `tossMilo` still finds it by name.
		if (gm.slotToss == slotTypes.slotType_RubinOnRye) {
			GameObject miloObj = transform.Find("Milo").gameObject;
			GameObject	miloRubin = Instantiate(rubinPrefab,miloObj.transform.position, Quaternion.identity);
			miloRubin.transform.rotation = miloObj.transform.rotation;
			Destroy(miloObj);
			miloRubin.transform.SetParent(gameObject.transform);
			miloRubin.name = "Milo";
		}
		aimDisplay = transform.Find ("Aiming").gameObject;
		aimDisplay.SetActive(gm.twitterMode);
		
		if (gm.twitterMode) {
			GameObject[] moh = GameObject.FindGameObjectsWithTag("mohammad");
			foreach ( GameObject go in moh){
				Destroy (go);
			}
		}
		
		// Aiming is kept relative to this starting yaw, so `trioRot` of 0 means the original
		// facing.
		startRot = transform.rotation.eulerAngles.y;
	}
	
	 void joystickMoved(Vector2 move){
		if (!lm.gmScript.lockAiming ) {
			controlX = move.x;
		}
		
	}
	
	 void joystickStop(){
		controlX = 0;
	}
	
	void Update () {
		// Runs before the state switch each frame and overwrites `controlX` from the Horizontal
		// axis whenever aiming is not locked.
		readJoystick();
		
		switch (trio_State) {
		
		case trioStates.trio_aiming:
			// While the controls screen is shown, aiming and the Fire1 countdown both pause.
			if (!lm.showingControls) {
				if (gm.lockAiming){
					tutorial_straightenTrio();
				}
				else {
					aimTrio ();
				}
				
				controlsShownTimeout -= Time.deltaTime;
				
				if (Input.GetButtonDown ("Fire1") && controlsShownTimeout < 0 ) {
					powerButtonHit ();
				}
			}
			break;
			
		// Aim can still change while power swings. Fire1 locks the power, and Fire2 goes back to
		// aiming except in the tutorial.
		case trioStates.trio_setpower:
			if (gm.lockAiming){
				tutorial_straightenTrio();
			}
			else {
				aimTrio ();
			}
			fluctuatePower ();
			if (Input.GetButtonDown ("Fire1")) {
				powerButtonHit ();
			} else if (Input.GetButtonDown ("Fire2") && !gm.inTutorial) {
				cancelSetPower ();
			}
			break;
			
		// Outside the tutorial the group walks `runSpeed` × `runTime` ≈ 1.24 units and then
		// launches. In the tutorial it stays in this state and only straightens.
		case trioStates.trio_running:
			if (!gm.inTutorial) {
				transform.Translate (Vector3.forward * runSpeed * Time.deltaTime);
				miscTimer -= Time.deltaTime;
				if (miscTimer < 0) {
					trio_State = trioStates.trio_launching;
					newTrioAnim ("jump");
					miscTimer = tossTime;
					if (gm.twitterMode) {
						aimDisplay.GetComponent<TwitterBird>().springForward();
					}
				}
			}
			else {
				tutorial_straightenTrio();
			}
			break;
			
		case trioStates.trio_launching:
			miscTimer -= Time.deltaTime;
			// The toss happens once `miscTimer` falls below 0.35, about 0.15 s into the 0.5 s
			// launch.
			if (miscTimer < 0.35f && !miloTossed) {
				tossMilo ();
			}
			
			// Leaving for `trio_content` makes `showTossPanel` fire only once.
			if (miscTimer < 0) {
				newTrioAnim ("idle");
				trio_State = trioStates.trio_content;
				lm.showTossPanel();
			}			
			break;
			
		case trioStates.trio_content:
			
			break;
		}
		
	}

	/// <summary>
	/// Steers `trioRot` back toward 0 at an input of 0.75, which is 67.5°/s. The ±4° dead band
	/// stops it from swinging across zero; for example, `trioRot` = 30 gives `controlX` = −0.75.
	/// </summary>
	void tutorial_straightenTrio(){
		controlX = 0;
		if (trioRot < -4.0f) {
			controlX = 0.75f;
		}
		if (trioRot > 4.0f) {
			controlX = -0.75f;
		}
		aimTrio ();
	}
	
	/// <summary>
	/// The limit check below zeroes `aim`, so the idle animation plays at the limit instead of a
	/// turning one.
	/// </summary>
	void aimTrio(){		
		float aim = controlX;
		trioRot += aim * turnSpeed * Time.deltaTime;
		if (trioRot < -maxRotChange) {
			trioRot = -maxRotChange;
			aim = 0;
		}
		if (trioRot > maxRotChange) {
			trioRot = maxRotChange;
			aim = 0;
		}
		
		transform.rotation = Quaternion.Euler(0, startRot + trioRot, 0);
		// Tilts the aim display up by `trioHeightRot`. Its forward vector later becomes the toss
		// direction.
		aimDisplay.transform.localRotation = Quaternion.Euler(-trioHeightRot, 0, 0);
		if (Mathf.Abs (aim) < 0.1f) {
			newTrioAnim ("idle");
		} else if (aim >= 0.1f) {
			newTrioAnim ("right");
		} else {
			newTrioAnim ("left");
		}
	}
	
	
	 public void cancelSetPower(){
		if (trio_State == trioStates.trio_setpower) {
			power = 0;
			pMeter.updatePower (0,true);
			// Makes the swing direction positive again before returning to aiming.
			powerChange = Mathf.Abs (powerChange);
			trio_State = trioStates.trio_aiming;
			pMeter.enablePowerArrows(false);
		}
	}
	
	/// <summary>
	/// Bounces `power` between 0 and 99. At each bound it clamps, reverses at the slow or fast rate
	/// and plays a click. For example, power 98 with rate 140 and a delta of 0.02 gives 100.8,
	/// which is clamped to 99, and the rate becomes −140.
	/// </summary>
	void fluctuatePower(){
		power += Time.deltaTime * powerChange;
		if (power > 99) {
			power = 99;			
			powerChange = (gm.slowPowerMeter && !gm.inBonusStage) ? -slowPowerChange : -fastPowerChage;
			lm.powerButtonClick();
		}
		if (power < 0) {
			power = 0;
			powerChange = (gm.slowPowerMeter && !gm.inBonusStage) ? slowPowerChange : fastPowerChage;
			lm.powerButtonClick();
		}	
		pMeter.updatePower(power,false);
	}
	
	void readJoystick(){
		if (!lm.gmScript.lockAiming) {
			controlX = Input.GetAxis("Horizontal");
		}
		
	}
	
	 /// <summary>
	 /// Checks `trio_setpower` before `trio_aiming`, so one press moves forward exactly one step.
	 /// In the tutorial it also signals `Tutorial` to advance.
	 /// </summary>
	 public void powerButtonHit(){
		if (!gm.lockPower) {
			if (gm.inTutorial) {
				lm.GetComponent<Tutorial>().remoteAdvanceTutorial = true;
			}
			if (trio_State == trioStates.trio_setpower) {
				startTrioRunning();
			} else if (trio_State == trioStates.trio_aiming) {
				startSettingPower();
			}
		}
	}
	
	
	void startSettingPower(){
		trio_State = trioStates.trio_setpower;
		pMeter.enablePowerArrows(true );
		powerChange = (gm.slowPowerMeter && !gm.inBonusStage) ? slowPowerChange : fastPowerChage;
	}
	
	void startTrioRunning(){
		if (trio_State == trioStates.trio_setpower) {
			lm.tossStarting();
			trio_State = trioStates.trio_running;
			if (!gm.inTutorial) {
				newTrioAnim ("walk");
				miscTimer = runTime;
				StartCoroutine(throwSound(0f));
				// Only a toss outside the bonus stage switches the camera. A skill shot needs the
				// truncated power to be 69, meaning power in [69, 70).
				if (!gm.inBonusStage) {  // valid toss
					lm.switchToSideCamera ();

					if ((int)power == 69) {
						lm.skillShotOn();
					}
				}
				makeModeratesGawk();
				
				if (gm.slotToss == slotTypes.slotType_Deverified || gm.slotToss == slotTypes.slotType_Whammy ) {
					pMeter.updatePower(power, true);
				}
			}
		}
	}
	
	void makeModeratesGawk(){
		Moderate[] mods = FindObjectsOfType<Moderate>();
		foreach (Moderate mod in mods){
			mod.timeToGawk();
		}
	}
	
	IEnumerator throwSound(float waitTime){
		yield return new WaitForSeconds (waitTime);
		GetComponent<AudioSource>().Play ();
	}
	
	/// <summary>
	/// Detaches "Milo" so it no longer moves with the group, then hands it the aim display's
	/// forward vector and the locked power.
	/// </summary>
	void tossMilo(){
		miloTossed = true;
		Transform milo = transform.Find ("Milo");
		
		if (!milo) {
			Debug.Log("trio can't find Milo child.");
		
		} else {
			milo.SetParent(null);
			Vector3 tossDir = aimDisplay.transform.forward;
			milo.gameObject.GetComponent<TheTossed>().getTossed(tossDir, power);
		}
		pMeter.enablePowerArrows(false);
		
		if (gm.twitterMode) {
			aimDisplay.GetComponent<TwitterBird>().makeBirdSmile();
		}
	}
	
	/// <summary>
	/// Cross-fades every `Animation` in the children. In twitter mode nothing is animated.
	/// </summary>
	void newTrioAnim(string animname){
		if (gm.twitterMode){
			// nothing
		} else {
			Animation[] anis = GetComponentsInChildren<Animation>();
			foreach (Animation a in anis){
				a.CrossFade(animname );
			}
		}
	}
}
