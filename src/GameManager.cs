/*
 * Holds the run state that survives scene loads: lives, scores, hit counters, tutorial locks and
 * the current level, plus options loaded from and saved to PlayerPrefs. Awake resets the run,
 * names the object so other scripts can find it by name, and keeps it alive across scenes. Taunt
 * and regret lines are de-duplicated per run: a validate call checks earlier tosses and records
 * the pick, and tossValidated then moves to the next toss slot.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public enum tossedStates { tossed_held, tossed_tossed, tossed_dead };

public enum slotTypes { slotType_None, slotType_TinyTargets, slotType_GustyWind, slotType_Sandstorm, slotType_Deverified, slotType_Whammy, slotType_MadMods, slotType_BigTargets, slotType_CalmWind, slotType_BigBang, slotType_BirdBombs,
	slotType_ExtraToss,slotType_DeathRoll, slotType_JihadPlus, slotType_BigBucks, slotType_PicklesPower, slotType_RubinOnRye, slotType_OkToBeGay };

public class GameManager : MonoBehaviour {

	[HideInInspector] private AudioSource aS;

	[HideInInspector] public int remainingLives; //lives are one-based
	[HideInInspector] public int score;
	[HideInInspector] public int revengeScore;
	[HideInInspector] private int currentToss;

	[HideInInspector] public int[] usedTaunts = new int[20];
	[HideInInspector] public int[] usedRegrets = new int[20];

	[HideInInspector] public int currentLevel = 1;

	[HideInInspector] public bool controlsBeenShown;

	[HideInInspector] public int numModeratesKilled;
	[HideInInspector] public int numBarrelsHit;
	[HideInInspector] public int numBirdsHit;
	[HideInInspector] public int numTargetsHit;

	[HideInInspector] public bool returnToExtras;
	[HideInInspector] public int extrasOldButton;

	[HideInInspector] public bool musicOn;
	[HideInInspector] public bool inBonusStage;
	[HideInInspector] public slotTypes slotToss;
	[HideInInspector] public bool slowPowerMeter;
	[HideInInspector] public bool inTutorial;
	[HideInInspector] public bool twitterMode;
	[HideInInspector] public bool simpleFlag;
	[HideInInspector] public int currentSeed;
	[HideInInspector] public bool lockAiming;
	[HideInInspector] public bool lockPower;

	void Awake () {
		//make sure we always have default values
		//this also resets us in the event we restart the game after finishing it
		setupNewGame(0);

		//attach to scene
		gameObject.name = "GameManager";
		DontDestroyOnLoad(gameObject);
		aS = GetComponent<AudioSource>();
		// A missing key reads as 0, so music defaults to on; toggleMusic saves the inverted flag
		// under this key.
		musicOn = (PlayerPrefs.GetInt("musicOff") < 1);
		twitterMode = (PlayerPrefs.GetInt("twitterMode") > 0);
		simpleFlag = (PlayerPrefs.GetInt("simpleFlag") > 0);
		initMusic();

		slowPowerMeter = (PlayerPrefs.GetInt("slowPowerMeter") > 0);
	}
	
	// Use this for initialization
	void Start() { }
	
	// Update is called once per frame
	void Update() { }

	void initMusic()
    {
		if (musicOn)
		{
			aS.mute = false;
			if (!aS.isPlaying)
            {
				aS.Play();
            }
		} else
        {
			aS.mute = true;
        }
		
    }

	/// <summary>
	/// Only slots before currentToss are checked, so a repeat call within the same toss just
	/// overwrites its own slot. For example, with currentToss 2 and slots {4, 1}, candidate 3 is
	/// stored as 4, matches slot 0, and is rejected.
	/// </summary>
	public bool validateTaunt(int candidate)
    {
		candidate++;

		for(int i = 0; i < currentToss; i++)
        {
			if (usedTaunts[i] == candidate)
			{
				return false;
			}
        }

		usedTaunts[currentToss] = candidate;

		return true;
    }

	public bool validateRegret(int candidate)
    {
		candidate++;

		for (int i = 0; i < currentToss; i++)
		{
			if (usedRegrets[i] == candidate)
			{
				return false;
			}
		}

		usedRegrets[currentToss] = candidate;

		return true;
	}

	/// <summary>
	/// Must follow a successful validate call, or the next toss overwrites this toss's recorded
	/// lines.
	/// </summary>
	public void tossValidated()
    {
		currentToss++;
    }

	/// <summary>
	/// The used-line arrays are not cleared; resetting currentToss to 0 makes the old entries
	/// invisible to the checks until they are overwritten. Options and tutorial locks are kept.
	/// </summary>
	public void setupNewGame(int desiredLevel)
	{
		remainingLives = 5;
		score = 0;
		revengeScore = 0;
		currentToss = 0;
		currentLevel = desiredLevel;
		numModeratesKilled = 0;
		numBarrelsHit = 0;
		numBirdsHit = 0;
		numTargetsHit = 0;
		inBonusStage = false;
	}

	public void toggleMusic()
    {
		musicOn = !musicOn;
		AudioSource aS = GetComponent<AudioSource>();
		aS.mute = !musicOn;

		//we don't keep playing the title screen's track if the player mutes the music
		if(musicOn && !aS.isPlaying)
        {
			aS.Play();
        }

		PlayerPrefs.SetInt("musicOff", (musicOn)? 0 : 1);
	}

	public void toggleTwitterMode()
    {
		twitterMode = !twitterMode;
		PlayerPrefs.SetInt("twitterMode", (twitterMode) ? 1 : 0);
	}

	public void toggleSimpleFlag()
    {
		simpleFlag = !simpleFlag;
		PlayerPrefs.SetInt("simpleFlag", (simpleFlag) ? 1 : 0);
	}

	/// <summary>
	/// Lifts both input locks along with the tutorial flag.
	/// </summary>
	public void endTutorial()
    {
		inTutorial = false;
		lockAiming = false;
		lockPower = false;
    }
}
