/*
 * Steps a scripted tutorial through its states. The written steps advance on a Submit press, and
 * the power steps advance when `Trio.powerButtonHit` sets `remoteAdvanceTutorial`. Each step swaps
 * which text and arrows are shown and sets `gmScript.lockAiming` and `lockPower`, which is how it
 * gates what `Trio` lets the player do. The last step calls `lm.nextToss`. Outside the tutorial it
 * destroys the tutorial canvases and does nothing else.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {
	
	[SerializeField] GameObject arrowPointerPrefab;
	/// <summary>
	/// Set by `Trio` when the power button is pressed in the tutorial; cleared here as each use is
	/// consumed.
	/// </summary>
	[HideInInspector] public bool remoteAdvanceTutorial;
	bool androidAdvance;
	
	enum tutorial_states { 	tutorial_explainAiming, tutorial_explainWind, tutorial_explainStartPowerMeter, tutorial_explainLockPowerMeter,
		tutorial_explainSkillShotLine, tutorial_explainScoring, tutorial_explainBonusSpin, tutorial_explainRevengeToss };
	
	LevelManager lm;
	bool tutorialActive;
	
	GameObject moveJoystickText;
	GameObject startPowerText;
	GameObject lockPowerText;
	GameObject toggleSpeedText;
	GameObject explainWindText;
	GameObject explainSkillShotText;
	GameObject arrow69percent;
	GameObject scoreTutorialCanvas;
	GameObject generalScoreExplanationPanel;
	GameObject bonusSpinExplanationPanel;
	GameObject revengeTossExplanationPanel;
	GameObject continueText;
	tutorial_states tut_state;
	/// <summary>
	/// World positions for the three arrows shown during the skill-shot step, matched by index to
	/// `arrowPointerObj`.
	/// </summary>
	Vector3[] arrowGroundSpots = new Vector3[] { 
		new Vector3 (51.15f, -9.5f, 6.01f), 
		new Vector3 (55.23f, -9.5f, 4.26f), 
		new Vector3 (58.84f, -9.5f, 2.01f) };
	
	/// <summary>
	/// Slot 0 also holds the single arrow used in the wind step.
	/// </summary>
	GameObject [] arrowPointerObj = new GameObject[3];
	
	// Use this for initialization
	void Awake () {
		lm = GameObject.Find("LevelManager").GetComponent<LevelManager>();
	}
	void Start () {
		tutorialActive = lm.gmScript.inTutorial;

		// Returns before any lookups, and `tutorialActive` stays false, so `Update` never runs the
		// state machine.
		if (!tutorialActive) {
			Destroy(GameObject.Find ("AndroidTutorialCanvas"));
			Destroy(GameObject.Find ("PCTutorialCanvas"));
			Destroy(GameObject.Find ("CommonTutorialCanvas"));
			Destroy(GameObject.Find ("ScoreTutorialCanvas"));

			return;
		}
		continueText = GameObject.Find("Continue");
		Destroy (continueText.transform.Find("AndroidContinueButton").gameObject);
		Destroy(GameObject.Find ("AndroidTutorialCanvas"));

		// Every object is found before it is hidden, because `GameObject.Find` does not return
		// inactive objects.
		moveJoystickText = GameObject.Find ("PCMoveJoystickText");
		startPowerText = GameObject.Find ("PCStartPowerText");
		lockPowerText = GameObject.Find ("PCLockPowerText");
		toggleSpeedText = GameObject.Find ("PCToggleSpeedText");
		startPowerText.SetActive (false); lockPowerText.SetActive (false);
		toggleSpeedText.SetActive (false);
		explainWindText = GameObject.Find ("ExplainWindText");
		explainWindText.SetActive (false);
		explainSkillShotText = GameObject.Find("ExplainSkillShotText");
		explainSkillShotText.SetActive (false);
		arrow69percent = GameObject.Find ("Arrow69Percent");
		arrow69percent.SetActive (false);
		scoreTutorialCanvas = GameObject.Find ("ScoreTutorialCanvas");
		generalScoreExplanationPanel = GameObject.Find ("BasicScoreExplanation");
		bonusSpinExplanationPanel = GameObject.Find ("BonusSpinExplanation");
		bonusSpinExplanationPanel.SetActive(false);
		revengeTossExplanationPanel = GameObject.Find ("RevengeTossExplanation");
		revengeTossExplanationPanel.SetActive(false);
		scoreTutorialCanvas.SetActive (false);
		Destroy (GameObject.Find ("CameraButton"));

		// Power is locked from the start, so Fire1 cannot start the meter during the first two
		// explanations.
		lm.gmScript.lockPower = true;

	}
	
	// Update is called once per frame
	void Update () {
		
		if (!tutorialActive) {
			return;
		}
		
		switch (tut_state) {
			
		// Locking aiming makes `Trio` straighten itself while the wind is explained. The arrow is
		// placed 1.25 units above the wind number.
		case tutorial_states.tutorial_explainAiming:
			if (advance_tutorial()) {
				tut_state = tutorial_states.tutorial_explainWind;
				moveJoystickText.SetActive(false);
				lm.gmScript.lockAiming = true;
				explainWindText.SetActive (true);

				GameObject flagNo = GameObject.Find ("WindMeterNumber");
				Vector3 flagPointerOffset = new Vector3 (0, 1.25f, 0);
				arrowPointerObj [0] = Instantiate (arrowPointerPrefab, flagNo.transform.position + flagPointerOffset, Quaternion.identity);
			}
			break;
			
			
		// Hands control back and hides the continue text, since the next two steps move forward on
		// the power button rather than on Submit.
		case tutorial_states.tutorial_explainWind:
			if (advance_tutorial()) {
				tut_state = tutorial_states.tutorial_explainStartPowerMeter;
				explainWindText.SetActive (false);
				startPowerText.SetActive (true);
				continueText.SetActive (false);
				lm.gmScript.lockPower = false;
				lm.gmScript.lockAiming = false;
				Destroy (arrowPointerObj[0]);
			}
			break;
		
		case tutorial_states.tutorial_explainStartPowerMeter:
			if (remoteAdvanceTutorial) {
				remoteAdvanceTutorial = false;
				tut_state = tutorial_states.tutorial_explainLockPowerMeter;
				startPowerText.SetActive(false);
				lockPowerText.SetActive(true);
			}
			break;
		
		// The second press has sent `Trio` running, which stands still in the tutorial. Both locks
		// go back on while three arrows at 0.6 scale point out the skill-shot line.
		case tutorial_states.tutorial_explainLockPowerMeter:
			if (remoteAdvanceTutorial) {
				remoteAdvanceTutorial = false;
				tut_state = tutorial_states.tutorial_explainSkillShotLine;
				lockPowerText.SetActive (false);
				continueText.SetActive (true);
				explainSkillShotText.SetActive(true);
				lm.gmScript.lockPower = true;
				lm.gmScript.lockAiming = true;
				arrow69percent.SetActive(true);
				for (int i = 0; i < 3; i++) {

					arrowPointerObj [i] = Instantiate (arrowPointerPrefab, arrowGroundSpots [i], Quaternion.identity);
					arrowPointerObj [i].transform.localScale = new Vector3 (0.6f, 0.6f, 0.6f);
				}
			}
			break;
			
		case tutorial_states.tutorial_explainSkillShotLine:
			if (advance_tutorial()) {
				for (int i = 0; i < 3; i++) {
					Destroy (arrowPointerObj [i]);
				}
				arrow69percent.SetActive (false);
				explainSkillShotText.SetActive(false);
				scoreTutorialCanvas.SetActive(true);
				tut_state = tutorial_states.tutorial_explainScoring;
			}
			break;
		
		case tutorial_states.tutorial_explainScoring:
			if (advance_tutorial()) {
				generalScoreExplanationPanel.SetActive(false);
				bonusSpinExplanationPanel.SetActive(true);
				tut_state = tutorial_states.tutorial_explainBonusSpin;
			}
			break;
			
		case tutorial_states.tutorial_explainBonusSpin:
			if (advance_tutorial()) {
				bonusSpinExplanationPanel.SetActive(false);
				revengeTossExplanationPanel.SetActive (true);
				tut_state = tutorial_states.tutorial_explainRevengeToss;
			}
			break;
			
		// The last Submit hands play on to the next toss.
		case tutorial_states.tutorial_explainRevengeToss:
			if (advance_tutorial()) {
				endTutorial();
			}
			break; 
		}
	}

	public void advance_Android() {
		androidAdvance = true;
	}
	
	/// <summary>
	/// `GetButtonDown` is true only in the frame of the press, so one press moves forward one
	/// state.
	/// </summary>
	bool advance_tutorial(){
		bool advancing = false;
		advancing = Input.GetButtonDown ("Submit");

		return advancing;
	}
	
	void endTutorial(){
		lm.nextToss();
	}
}
