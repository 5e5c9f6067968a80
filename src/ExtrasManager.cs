/*
 * Runs the extras menu scene, where the player can view stats, browse two generated scrolling
 * lists, pick a flag, toggle the full intro and jump to other scenes. Start finds the scene
 * objects, builds both lists and the stats panel while their screens are active, then hides them.
 * Every frame, Update reads keyboard, gamepad and DPAD input, moves one shared cursor through a
 * fixed grid, and on Submit runs the action for the current spot. The cursor spot's integer value
 * is also the index of the panel lit by highlightCursor. Stats, flag choice and the intro setting
 * all live in PlayerPrefs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class ExtrasManager : MonoBehaviour {
	/// <summary>
	/// Child "UIAudio" component; plays the click on cursor moves and the button sound on every
	/// action.
	/// </summary>
	private UIAudio				buttonAudio;
	[SerializeField]
	private GameObject 			gameManagerPrefab;
	private GameObject			gameManager;
	private GameManager			gmScript;
	/// <summary>
	/// Copies of the PlayerPrefs counters, refreshed by populateStats; nothing else in this class
	/// writes them.
	/// </summary>
	private int					totalPointsScored;
	private int					numGamesPlayed;
	private int					bestGameScore;
	private int					timesMiloTossed;
	private int					bestTossScore;
	private int					moderatesKilled;
	private int					barrelsExploded;
	private int					birdsDropped;
	private int					targetsHit;
	private int					bullseyesHit;
	private int					rooftopsLandedOn;
	private int					skillShots;
	private int					numBonusTosses;
	private int					bestBonusToss;
	private int					bonusPointsScored;
	private int					gutterballs;
	private int					bonusSpins;

	/// <summary>
	/// Order matters. Each value's integer is the index of its panel in cursorPanels. Values 0 to 6
	/// are spots on the sub-screens, and 7 and up are the main panel, which Update tests with
	/// "&gt;= 7". cur_null marks "no tie-break".
	/// </summary>
	private enum cursorSpots {
		cur_ClearNo,
		cur_ClearYes,
		cur_ClearHighScores,
		cur_ReturnFromStatsToExtras,
		cur_ReturnFromSocialMedia,
		cur_ReturnFromSupport,
		cur_ReturnFromThanks,
		cur_ViewSplash,
		cur_ViewIntro,
		cur_ViewStats,
		cur_SocialMedia,
		cur_Support,
		cur_Thanks,
		cur_ReturnToTitle,
		cur_null
	}
	/// <summary>
	/// Headers are 30 tall but each advances the layout by 42 (see addHeader), leaving a 12-unit
	/// gap below them; entries advance by exactly entryHeight.
	/// </summary>
	private const float			headerHeight = 30.0f;
	private const float			entryHeight = 80.0f;
	[SerializeField]
	private GameObject 			socialNameObj;
	[SerializeField]
	private GameObject 			thanksNameObj;
	[SerializeField]
	private GameObject 			twitterHeaderObj;
	[SerializeField]
	private GameObject 			youtubeHeaderObj;
	[SerializeField]
	private GameObject[]		theFlags;
	/// <summary>
	/// Index into theFlags, saved as "flagChoice". The wrap limit in nextFlag and prevFlag is 7
	/// with the full intro on and 6 with it off.
	/// </summary>
	private int					highlightedFlag;
	private cursorSpots			currentCursorSpot = cursorSpots.cur_ReturnToTitle;
	/// <summary>
	/// Remembers which column the cursor came from when it moved down onto cur_ReturnToTitle, so
	/// "up" goes back there; cur_null sends it to cur_ViewStats.
	/// </summary>
	private cursorSpots			cursorTieBreak = cursorSpots.cur_null;
	private GameObject			confirmClearObj;
	private GameObject			statsScreenObj;
	private GameObject			showFullIntroToggleObj;
	private GameObject			socialMediaObj;
	private RectTransform		scrollContentRT;
	private GameObject			scrollRectVert;
	private RectTransform		thanksScrollContentRT;
	private GameObject			thanksScrollRectVert;
	private GameObject			censoredObj;
	private GameObject			FIPanelObj;
	private GameObject			supportScreenObj;
	private GameObject			thanksScreenObj;
	/// <summary>
	/// Running vertical offset for the next row. It is shared by the social list and the thanks
	/// list, so Start resets it to 0 before building each one.
	/// </summary>
	private float				socialY;
	/// <summary>
	/// Set once the exit fade starts; it blocks Submit and further exitExtras calls until the scene
	/// unloads.
	/// </summary>
	private bool				exiting;
	/// <summary>
	/// Text components of the names that cycle colour on the thanks page. The array is sized to
	/// thanks.Length, but only the first numRainbowNames slots are filled.
	/// </summary>
	private UnityEngine.UI.Text[] rainbowNames;
	private float[]				rainbowspeeds;
	private int					numRainbowNames;
	/// <summary>
	/// Each entry is "name:reason" and is split on ':' by addThanks. The lone " " entry adds no
	/// row; names before it get rainbow colouring and names after it do not.
	/// </summary>
	private string[] thanks = new string[] {
		"SkepticSam:Promoted Milo Tosser early on, donated.", 
		"Tulip Streamer:Check out his Twitch channel!", 
		"Starwhisk:Check out her Twitch channel!",
		"Crumbcollector:Thank you!",
		"Oleg Sampleton:Cheers!",
		" ",
		"Dana Remix:Making some of the best videos on YouTube.",
		"Eli Tunesmith:Finding a great soundtrack, early encouragement.",
		"YoloJay1234:Watch the de-cucked splash screens to know why.",
		"Rob Hartley:Encouragement, not blocking me, ressurecting HoE.",
		"MapleMULE:Early playtesting with both Mac & Android.",
		"Peter Q Sample:Early playtesting & feedback.",
		"Bart Buddy:Playtesting & feedback.",
		"Anonymous German #1:Gave me the idea to use Milo as the tossed.",
		"Anonymous German #2:Lots of testing, audio help & plenty more."
	};
	/// <summary>
	/// Each entry is "display:handle:channel:path", split on ':' by addSocialName, so no field may
	/// contain a colon. An empty channel hides both logos, and a path of "twitch" links the channel
	/// name to Twitch instead of YouTube. The single "twitterheader" entry inserts the second
	/// header instead of a row.
	/// </summary>
	private string[] socialEntries = new string[] {
		"Marco Example (The man himself!)" + ":@MarcoEx" + ":Marco Example" + ":user/marcoexample",
		"Dana Remix (Fuis Cklam)" + ":@DanaRemix" + ":Dana Remix Channel" + ":channel/UCexample0001",
		"Skeptic Sam (Get off the Fuckin' Internet!)" + ":@SkepticSam" + ":SkepticSam" + ":channel/UCexample0002",
		"Eli Tunesmith (Visit his twitter feed at own risk!)" + ":@EliTunes" + ":Eli Tunesmith" + ":channel/UCexample0003",
		"Jay / YoloJay1234 (Live life, You only have one!)" + ":@YoloJay1234" + ":YoloJay1234" + ":user/YoloJay1234",
		"Ancient King (Has \"Fuck you\" subs)" + ":@Ancient_King" + ":Ancient King" + ":user/AncientKing100",
		"lightningb0lt (Dude.. your neck!)" + ":@lightningb0lt" + ":Lightningb0lt" + ":user/Lightningb0lt",
		"Perry Sample (Quality over quantity!)" + ":@perrysample" + ":Perry Sample" + ":user/perrysample",
		"Stan Example (Work cut out for him)" + ":@StanExample" + ":Stan Example" + ":stanexampleradio",
		"Dale Sample (Losing his regression)" + ":@SampleReport" + ":The Sample Report" + ":user/SampleReport",
		"7oodbuddy (6uaraneed to make you laugh)" + ":@7ood" + ":7oodbuddy" + ":user/7oodbuddy",
		"Grey Dove Talks (Now on Twitter!)" + ":@greydove" + ":Grey Dove Talks" + ":user/GreyDoveTalks",
		"Dan Shore (The real Dill with good idez)" + ":@example_87" + ":example87" + ":user/example87",
		"Ben Walker, PhD. (Beast in a Bow Tie)" + ":@HistoryProf" + ":History Prof" + ":c/historyprof",
		"Rousseau's Shade (Totally NOT Douglas Murray)" + ":@Rousseaus_Shade" + ":Rousseau's Shade" + ":channel/UCexample0004",
		"The Sphinx (Anti-theist in Egypt.  Balls.)" + ":@TheLastSphinxX" + ":The Sphinx" + ":channel/UCexample0005",
		"Too Long (More like Cyan)" + ":@TheRealTooLong" + ":Too Long" + ":channel/UCexample0006",
		"Sgt. Corvid (Blowing up, in a good way.)" + ":@sgtcorvid" + ":SgtCorvid" + ":channel/UCexample0007",
		"Rick Hansen (Bad Dream Podcast Host #1)" + ":@RickHansen" + ":Bad Dream Podcast" + ":channel/UCexample0008/videos",
		"Harlan Cedar (Bad Dream Podcast Host #2)" + ":@H4rl4nCedar" + ":Harlan Cedar" + ":channel/UCexample0009",
		"OGReasonBush (Tree rape is not OK)" + ":@OGReasonBush" + ":Reason Bush" + ":channel/UCexample0010",
		"Lars Fieldson (Film Maker, created American Milo)" + ":@1900lars" + ":Lars Fieldson" + ":user/larsfieldson",
		"Tulip Streamer (Terraria/WoW streamer)" + ":@TulipStreamer" + ":TulipStreamer" + ":twitch",
		"Starwhisk (Twitch Streamer in the NL)" + ":@starwhisk" + ":Starwhisk" + ":twitch",
		"Kurt Laser (Way too much white privledge)" + ":@KurtLaser" + ":Kurt Laser" + ":c/kurtlaser",
		"twitterheader",
		"Mister Example (AKA Web Nobleman)" + ":@MisterExample" + ":Mister Example" + ":channel/UCexample0011",
		"Laura Northfield (Lover of Hedgehogs and Freedom)" + ":@Laura_Northfield" + ":" + ":",
		"Matt Sample (Gorilla Mindset)" + ":@MattSample" + ":" + ":",
		"Luis Example (Rock-thrower from Chile)" + ":@LuisExample" + ":Luis Example Podcast" + ":channel/UCexample0012",
		"Gary Baxter (4-tour Veteran, Author)" + ":@_SampleHandle" + ":" + ":",
		"Badge99 (May shoot you if you're black)" + ":@Badge99x" + ":Badge99" + ":channel/UCexample0013",
		"MapleMULE (Gay. Loves Kingdom Hearts. Related?)" + ":@MapleMULE" + ":MapleMULE" + ":user/sample1user1",
		"Rob Hartley (#HoEconsent)" + ":@RobMcHartley" + ":Rob Hartley" + ":channel/UCexample0014",
		"Orbit Speed (#TheTriggering Champ)" + ":@OrbitSpeed" + ":" + ":",
		"Doubto (Puff, Puff, Pass!)" + ":@LullabyLily" + ":Doubtfully Talking" + ":user/SampleLily/",
		"Godless Phantom (Yes I'm stalking you)" + ":@Godless_Phantom" + ":" + ":",
		"Adam Falcon (Drinks, argues, makes babies)" + ":@thinpiece" + ":" + ":",
		"Merry Emerald Titan (Flamboyant & Green!)" + ":@met420" + ":Merry Emerald Titan" + ":channel/UCexample0015",
		"Dean Hillman (Idiot of the new age)" + ":@ModernFool" + ":Modern Fool Productions" + ":channel/UCexample0016",
		"Andy Kent (Has a lot going for him)" + ":@samplebantam" + ":trickery" + ":user/sampletrickery",
		"Lana Sample (Whiteish?)" + ":@LanaSample" + ":Lana Sample" + ":channel/UCexample0017",
		"Gordon Castlehill (Games Journalist?  NERD!)" + ":@G_Castlehill" + ":Lord_Castlehill" + ":twitch",
		"Gus McSample (Pretty smart for a Canadian, eh!)" + ":@Gus_McSample" + ":Gus McSample" + ":channel/UCexample0018",
		"Game Maker (Made this game)" + ":@examplegames" + ":ExampleGames" + ":user/examplegames",
	};
	/// <summary>
	/// Supplies the per-frame direction flags (downDown, upDown, and so on) that
	/// checkCursorMovement reads alongside the arrow keys.
	/// </summary>
	private DPAD				DPscript;
	[SerializeField]
	private GameObject[]		cursorPanels;
	/// <summary>
	/// Setup order matters: each screen is still active when GameObject.Find locates it and its
	/// contents are built, and only then is it deactivated. Find cannot locate inactive objects.
	/// </summary>
	void Start() {
		buttonAudio = transform.Find("UIAudio").GetComponent<UIAudio>();
		// Reuses a GameManager that persists from another scene when there is one; otherwise
		// spawns one from the prefab so gmScript is never missing.
		gameManager = GameObject.Find("GameManager");
		if (!gameManager) {
			gameManager = Instantiate(gameManagerPrefab);
		}
		gmScript = gameManager.GetComponent<GameManager>();
		// GetInt returns 0 for a missing key, so a first run highlights flag 0. The check below
		// also turns any negative stored value into 0.
		highlightedFlag = PlayerPrefs.GetInt("flagChoice");
		if (highlightedFlag < 1) {
			highlightedFlag = 0;
		}
		for (int i = 0; i < theFlags.Length; i++) {
			highlightFlag(theFlags[i], (i == highlightedFlag));
		}
		confirmClearObj = GameObject.Find("Canvas/StatsPanel/ClearHighScoreConfirm");
		confirmClearObj.SetActive(false);
		scrollRectVert = GameObject.Find("Canvas/SocialMedia/Scroll View/Scrollbar Vertical");
		if (!scrollRectVert) {
			Debug.Log("can't find vertical scrollbar.");		
		}
		scrollContentRT = GameObject.Find("Canvas/SocialMedia/Scroll View/Viewport/Content").GetComponent<RectTransform>();
		// Rows stack downward from 0. The thanks list below resets this again so its first row
		// starts at the top of its own content.
		socialY = 0f;
		socialMediaObj = GameObject.Find("Canvas/SocialMedia");
		addAllSocialNames();
		socialMediaObj.SetActive(false);
		statsScreenObj = GameObject.Find("Canvas/StatsPanel");
		populateStats();
		statsScreenObj.SetActive(false);
		supportScreenObj = GameObject.Find("Canvas/SupportPanel");
		supportScreenObj.SetActive(false);

		rainbowNames = new Text[thanks.Length];
		rainbowspeeds = new float[thanks.Length];
		thanksScreenObj = GameObject.Find("Canvas/Thanks");
		thanksScrollRectVert = GameObject.Find("Canvas/Thanks/Scroll View/Scrollbar Vertical");
		if (!thanksScrollRectVert) {
			Debug.Log("can't find (thanks) vertical scrollbar.");
		}
		thanksScrollContentRT = GameObject.Find("Canvas/Thanks/Scroll View/Viewport/Content").GetComponent<RectTransform>();
		socialY = 0f;
		addAllThanks();
		thanksScreenObj.SetActive(false);
		
		showFullIntroToggleObj = GameObject.Find("Canvas/MainPanel/FullIntroPanel/FullIntroToggle");
		// A missing "fullintro" key reads as 0, so the toggle starts off and the censored overlay
		// stays visible.
		bool fullIntro = (PlayerPrefs.GetInt ("fullintro") == 1);
		showFullIntroToggleObj.GetComponent<Toggle>().isOn = fullIntro;
		censoredObj = GameObject.Find("Canvas/MainPanel/Censored");
		if (fullIntro) {
			censoredObj.SetActive(false);
		}
		// After returning from the intro or splash scene, GameManager holds the spot that launched
		// it, so the cursor comes back there. The value 0 means "nothing stored", which works
		// because cur_ClearNo (0) is never stored.
		if (gmScript.extrasOldButton > 0) {
			currentCursorSpot = (cursorSpots)gmScript.extrasOldButton;
			gmScript.extrasOldButton = 0;
		}
		highlightCursor();
		DPscript = GetComponent<DPAD>();
	}

	/// <summary>
	/// Loads every counter from PlayerPrefs and writes the raw and derived values into the Data
	/// text under each named child of the stats panel. Percentages are shown as "count (x.x%)".
	/// </summary>
	private void populateStats() {
		totalPointsScored = PlayerPrefs.GetInt("totalPointsScored");
		numGamesPlayed = PlayerPrefs.GetInt("numGamesPlayed");
		bestGameScore = PlayerPrefs.GetInt("bestGameScore");
		timesMiloTossed = PlayerPrefs.GetInt("timesMiloTossed");
		bestTossScore = PlayerPrefs.GetInt("bestTossScore");
		moderatesKilled = PlayerPrefs.GetInt("moderatesKilled");
		barrelsExploded = PlayerPrefs.GetInt("barrelsExploded");
		birdsDropped = PlayerPrefs.GetInt("birdsDropped");
		targetsHit = PlayerPrefs.GetInt("targetsHit");
		bullseyesHit = PlayerPrefs.GetInt("bullseyesHit");
		rooftopsLandedOn = PlayerPrefs.GetInt("rooftopsLandedOn");
		skillShots = PlayerPrefs.GetInt("numSkillShots");
		numBonusTosses = PlayerPrefs.GetInt("numBonusTosses");
		bestBonusToss = PlayerPrefs.GetInt("bestBonusToss");
		bonusPointsScored = PlayerPrefs.GetInt("bonusPointsScored");
		gutterballs = PlayerPrefs.GetInt("gutterballs");
		bonusSpins = PlayerPrefs.GetInt("bonusSpins");
		//derived stats
		int avgGame = (numGamesPlayed > 0 ? (totalPointsScored / numGamesPlayed) : 0);
		// Bonus points are taken out before averaging per toss. For example, (1000 - 200) / 16
		// tosses = 50.
		int avgToss = (timesMiloTossed > 0 ? ((totalPointsScored - bonusPointsScored) / timesMiloTossed) : 0);
		// For example, 3 targets in 12 tosses gives 25.0, which is shown as "3 (25.0%)". Every
		// rate except the bonus-toss rate uses tosses as the base.
		float pctTarget = (timesMiloTossed > 0 ? (((float)targetsHit/(float)timesMiloTossed)*100.0f) : 0.0f);
		float pctBullseye = (timesMiloTossed > 0 ? (((float)bullseyesHit/(float)timesMiloTossed)*100.0f) : 0.0f);
		float totalThrows = (timesMiloTossed + numBonusTosses);
		float pctSkillShots = (timesMiloTossed > 0 ? (((float)skillShots/(float)timesMiloTossed)*100.0f) : 0.0f);
		// This rate is per game, not per toss. For example, 2 bonus tosses in 4 games shows 50.0%.
		float pctBonusTosses = (numGamesPlayed > 0 ? (((float)numBonusTosses/(float)numGamesPlayed)*100.0f) : 0.0f);
		float pctGutterballs = (timesMiloTossed > 0 ? (((float)gutterballs/(float)timesMiloTossed)*100.0f) : 0.0f);
		float pctBonusSpins = (timesMiloTossed > 0 ? (((float)bonusSpins/(float)timesMiloTossed)*100.0f) : 0.0f);

		GameObject statsPanel = GameObject.Find("Canvas/StatsPanel/Stats");
		statsPanel.transform.Find("TotalPointsScored/Data").GetComponent<Text>().text = totalPointsScored.ToString();
		statsPanel.transform.Find("GamesPlayed/Data").GetComponent<Text>().text = numGamesPlayed.ToString();
		statsPanel.transform.Find("AvgGame/Data").GetComponent<Text>().text = avgGame.ToString();
		statsPanel.transform.Find("BestGame/Data").GetComponent<Text>().text = bestGameScore.ToString();
		statsPanel.transform.Find("TimesMiloTossed/Data").GetComponent<Text>().text = timesMiloTossed.ToString();
		statsPanel.transform.Find("AvgToss/Data").GetComponent<Text>().text = avgToss.ToString();
		statsPanel.transform.Find("BestToss/Data").GetComponent<Text>().text = bestTossScore.ToString();
		statsPanel.transform.Find("ModeratesKilled/Data").GetComponent<Text>().text = moderatesKilled.ToString();
		statsPanel.transform.Find("BarrelsExploded/Data").GetComponent<Text>().text = barrelsExploded.ToString();
		statsPanel.transform.Find("BirdsDropped/Data").GetComponent<Text>().text = birdsDropped.ToString();
		statsPanel.transform.Find("TargetsHit/Data").GetComponent<Text>().text = targetsHit.ToString() + " (" + pctTarget.ToString("0.0") + "%)";
		statsPanel.transform.Find("BullseyesHit/Data").GetComponent<Text>().text = bullseyesHit.ToString() + " (" + pctBullseye.ToString("0.0") + "%)";
		statsPanel.transform.Find("RooftopsLandedOn/Data").GetComponent<Text>().text = rooftopsLandedOn.ToString();
		statsPanel.transform.Find("SkillShots/Data").GetComponent<Text>().text = skillShots.ToString() + " (" + pctSkillShots.ToString("0.0") + "%)";
		statsPanel.transform.Find("RevengeTosses/Data").GetComponent<Text>().text = numBonusTosses.ToString() + " (" + pctBonusTosses.ToString("0.0") + "%)";
		statsPanel.transform.Find("BestRevengeToss/Data").GetComponent<Text>().text = bestBonusToss.ToString();
		statsPanel.transform.Find("Gutterballs/Data").GetComponent<Text>().text = gutterballs.ToString() + " (" + pctGutterballs.ToString("0.0") + "%)";
		statsPanel.transform.Find("Bonus Spins/Data").GetComponent<Text>().text = bonusSpins.ToString() + " (" + pctBonusSpins.ToString("0.0") + "%)";
	}

	/// <summary>
	/// Zeroes every stats key that populateStats reads, then calls it so the open panel shows the
	/// zeros at once.
	/// </summary>
	private void resetStats() {
		PlayerPrefs.SetInt("totalPointsScored", 0);
		PlayerPrefs.SetInt("numGamesPlayed", 0);
		PlayerPrefs.SetInt("bestGameScore", 0);
		PlayerPrefs.SetInt("timesMiloTossed", 0);
		PlayerPrefs.SetInt("bestTossScore", 0);
		PlayerPrefs.SetInt("moderatesKilled", 0);
		PlayerPrefs.SetInt("barrelsExploded", 0);
		PlayerPrefs.SetInt("birdsDropped", 0);
		PlayerPrefs.SetInt("targetsHit", 0);
		PlayerPrefs.SetInt("bullseyesHit", 0);
		PlayerPrefs.SetInt("rooftopsLandedOn", 0);
		PlayerPrefs.SetInt("numSkillShots", 0);
		PlayerPrefs.SetInt("numBonusTosses", 0);
		PlayerPrefs.SetInt("bestBonusToss", 0);
		PlayerPrefs.SetInt("bonusPointsScored", 0);
		PlayerPrefs.SetInt("gutterballs", 0);
		PlayerPrefs.SetInt("bonusSpins", 0);
		populateStats();
	}



	/// <summary>
	/// Per-frame input: cursor movement first, then the intro toggle, rainbow colours, flag
	/// cycling, Submit actions and quit.
	/// </summary>
	private void Update() {
		checkCursorMovement();
		// Jump toggles the full intro only while the cursor is on the main panel (spots 7 and up),
		// not on a sub-screen.
		if ((int)currentCursorSpot >= 7) {
			if (Input.GetButtonDown("Jump")) {
				showFullIntroToggleObj.GetComponent <Toggle>().isOn = !showFullIntroToggleObj.GetComponent <Toggle>().isOn;
				setFullIntro();
			}
		}
		if (currentCursorSpot == cursorSpots.cur_ReturnFromThanks) {
			// Each name cycles its hue 0 to 1 and back at its own random speed, at full saturation
			// and brightness.
			for (int i = 0; i < numRainbowNames; i++) {
				rainbowNames[i].color = HSBColor.ToColor(new HSBColor (Mathf.PingPong (Time.time * rainbowspeeds[i], 1f), 1f, 1f));
			}
		}
		// Flag cycling works from every screen, including the sub-screens.
		if (Input.GetButtonDown("Prev")) {
			prevFlag();
		}
		if (Input.GetButtonDown("Next") || (Input.GetKeyDown ("f"))) {
			nextFlag();
		}
		// Once the exit fade has begun, Submit is ignored so no other screen or scene can start
		// during the fade.
		if (!exiting) {
			if (Input.GetButtonDown("Submit")) {
				switch (currentCursorSpot) {
				case cursorSpots.cur_ClearNo:
					noClearHighScores();
					break;
				case cursorSpots.cur_ClearYes:
					yesClearHighScores();
					break;
				case cursorSpots.cur_ClearHighScores:
					activateClearHighScores();
					break;
				case cursorSpots.cur_ReturnFromSocialMedia:
					noSocialMedia();
					break;
				case cursorSpots.cur_ReturnFromStatsToExtras:
					activateStatsScreen(false);
					break;
				case cursorSpots.cur_ReturnToTitle:
					exitExtras();
					break;
				case cursorSpots.cur_SocialMedia:
					activateSocialMedia();
					break;
				case cursorSpots.cur_ViewIntro:
					viewIntro();
					break;
				case cursorSpots.cur_ViewSplash:
					viewSplash();
					break;
				case cursorSpots.cur_ViewStats:
					activateStatsScreen(true);
					break;
				case cursorSpots.cur_Support:
					activateSupportPage(true);
					break;
				case cursorSpots.cur_Thanks:
					activateThanksPage(true);
					break;
				case cursorSpots.cur_ReturnFromSupport:
					activateSupportPage(false);
					break;
				case cursorSpots.cur_ReturnFromThanks:
					activateThanksPage(false);
					break;
				}
			}
		}
		if (Input.GetKey("escape"))
			Application.Quit();
	}

	/// <summary>
	/// Moves the highlight forward and wraps past the limit to 0. With the full intro off, the
	/// limit is 6: for example, 6 → 7 &gt; 6 → 0. The choice is saved immediately.
	/// </summary>
	public void nextFlag() {
		highlightFlag(theFlags[highlightedFlag], false);
		highlightedFlag++;
		var numFlags = PlayerPrefs.GetInt("fullintro") == 1 ? 7 : 6;
		if (highlightedFlag > numFlags) {
			highlightedFlag = 0;
		}
		highlightFlag(theFlags[highlightedFlag], true);
		PlayerPrefs.SetInt("flagChoice", highlightedFlag);
		buttonAudio.playButtonSound();
	}
	/// <summary>
	/// Moves the highlight back; going below 0 wraps to 7 or 6, depending on the current
	/// "fullintro" setting.
	/// </summary>
	public void prevFlag() {
		highlightFlag (theFlags[highlightedFlag], false);
		highlightedFlag--;
		var numFlags = PlayerPrefs.GetInt("fullintro") == 1 ? 7 : 6;
		if (highlightedFlag < 0) {
			highlightedFlag = numFlags;
		}
		highlightFlag (theFlags[highlightedFlag], true);
		PlayerPrefs.SetInt("flagChoice", highlightedFlag);
		buttonAudio.playButtonSound();
	}
	/// <summary>
	/// Takes the flag index from the last character of the clicked object's name, so only indices 0
	/// to 9 can be chosen. If that character is not a digit, TryParse sets highlightedFlag to 0.
	/// </summary>
	public void ChooseFlag(GameObject flagObj) {
		highlightFlag (theFlags[highlightedFlag], false);
		int.TryParse(flagObj.name.Substring(flagObj.name.Length-1), out highlightedFlag);
		highlightFlag (theFlags[highlightedFlag], true);
		PlayerPrefs.SetInt("flagChoice", highlightedFlag);
		buttonAudio.playButtonSound();
	}
	/// <summary>
	/// Only the alpha changes: 1.0 when chosen and 0.35 otherwise. The Image's colour channels are
	/// kept.
	/// </summary>
	void highlightFlag(GameObject theFlag, bool highlighted) {
		Color tempColor = theFlag.transform.GetComponent<Image>().color;
		tempColor.a = (highlighted ? 1.0f : 0.35f);
		theFlag.transform.GetComponent<Image>().color = tempColor;
	}
	public void exitExtras() {
		if (!exiting) {
			buttonAudio.playButtonSound();
			StartCoroutine(exitFade());
		}
	}
	/// <summary>
	/// BeginFade(1) returns the fade duration, and the scene at build index 2 loads only after that
	/// much time has passed.
	/// </summary>
	IEnumerator exitFade() {
		exiting = true;
		var fadeTime = GetComponent<Fade>().BeginFade(1);
		yield return new WaitForSeconds(fadeTime);
		SceneManager.LoadScene(2);
	}
	public void activateSocialMedia() {
		buttonAudio.playButtonSound();
		socialMediaObj.SetActive(true);
		currentCursorSpot = cursorSpots.cur_ReturnFromSocialMedia;
		highlightCursor();
	}
	public void noSocialMedia() {
		buttonAudio.playButtonSound();
		socialMediaObj.SetActive(false);
		currentCursorSpot = cursorSpots.cur_SocialMedia;
		highlightCursor();
	}
	/// <summary>
	/// Submit from cur_ViewStats opens the panel, and Submit from cur_ReturnFromStatsToExtras
	/// closes it. The cursor moves to the opposite spot each time.
	/// </summary>
	public void activateStatsScreen(bool onOff) {
		buttonAudio.playButtonSound();
		statsScreenObj.SetActive(onOff);
		currentCursorSpot = (onOff ? cursorSpots.cur_ReturnFromStatsToExtras : cursorSpots.cur_ViewStats);
		highlightCursor();
	}
	public void activateClearHighScores() {
		buttonAudio.playButtonSound();
		confirmClearObj.SetActive(true);
		currentCursorSpot = cursorSpots.cur_ClearNo;
		highlightCursor();
	}
	public void noClearHighScores() {
		buttonAudio.playButtonSound();
		confirmClearObj.SetActive(false);
		currentCursorSpot = cursorSpots.cur_ClearHighScores;
		highlightCursor();
	}
	/// <summary>
	/// Zeroes the keys "highscore1" through "highscore5" (the loop runs from 1 to 5) and then all
	/// lifetime stats. The cursor returns to the clear button.
	/// </summary>
	public void yesClearHighScores() {
		buttonAudio.playButtonSound();
		confirmClearObj.SetActive(false);
		for (int i = 1; i < 6; i++) {
			PlayerPrefs.SetInt("highscore"+(i), 0);
		}
		resetStats();
		currentCursorSpot = cursorSpots.cur_ClearHighScores;
		highlightCursor();
	}
	/// <summary>
	/// Saves the spot in GameManager, which outlives this scene, so Start can restore the cursor
	/// when the intro (build index 1) returns here.
	/// </summary>
	public void viewIntro() {
		buttonAudio.playButtonSound();
		gmScript.returnToExtras = true;
		gmScript.extrasOldButton = (int)cursorSpots.cur_ViewIntro;
		SceneManager.LoadScene(1);
	}
	public void viewSplash() {
		buttonAudio.playButtonSound();
		// Stops and replays GameManager's AudioSource so its clip starts from the beginning with
		// the splash scene (build index 0).
		gameManager.GetComponent<AudioSource>().Stop();
		gameManager.GetComponent<AudioSource>().Play();
		gmScript.returnToExtras = true;
		gmScript.extrasOldButton = (int)cursorSpots.cur_ViewSplash;
		SceneManager.LoadScene(0);
	}
	public void activateSupportPage(bool onOff) {
		supportScreenObj.SetActive(onOff);
		buttonAudio.playButtonSound();
		if (onOff) {
			currentCursorSpot = cursorSpots.cur_ReturnFromSupport;
			cursorTieBreak = cursorSpots.cur_null;
		} else {
			currentCursorSpot = cursorSpots.cur_Support;
			cursorTieBreak = cursorSpots.cur_null;
		}
		highlightCursor();
	}
	public void activateThanksPage(bool onOff) {
		thanksScreenObj.SetActive(onOff);
		buttonAudio.playButtonSound();
		if (onOff) {
			currentCursorSpot = cursorSpots.cur_ReturnFromThanks;
			cursorTieBreak = cursorSpots.cur_null;
		} else {
			currentCursorSpot = cursorSpots.cur_Thanks;
			cursorTieBreak = cursorSpots.cur_null;
		}
		highlightCursor();
	}
	/// <summary>
	/// Reads the toggle and saves it as "fullintro". Showing the full intro hides the censored
	/// overlay and plays this object's AudioSource.
	/// </summary>
	public void setFullIntro() {
		int fullIntro = (showFullIntroToggleObj.GetComponent<Toggle>().isOn ? 1 : 0);
		PlayerPrefs.SetInt("fullintro",fullIntro);
		if (censoredObj) {
			censoredObj.SetActive(fullIntro == 0);
			if (fullIntro != 0) {
				GetComponent<AudioSource>().Play();
			} else {
				Debug.Log("highlighted flag: " + highlightedFlag);
				// The setting is already saved as 0, so nextFlag now uses a limit of 6. This moves
				// flag 7, which is only valid with the full intro on, to 7 + 1 > 6 → 0.
				if (highlightedFlag == 7) {
					nextFlag();
				}
			}
		}
	}
	/// <summary>
	/// The YouTube header always comes first; the "twitterheader" marker adds the second header in
	/// place, and every other entry becomes a row.
	/// </summary>
	private void addAllSocialNames() {
		addHeader(youtubeHeaderObj);
		for (int i = 0; i < socialEntries.Length; i++) {
			if (socialEntries[i] == "twitterheader") {
				addHeader(twitterHeaderObj);
			} else {
				addSocialName(socialEntries[i]);
			}
		}
	}
	/// <summary>
	/// Used by the row buttons. After opening the URL it resets the EventSystem selection to its
	/// first-selected object, the same as highlightCursor does.
	/// </summary>
	public void externalURL(string theURL) {
		Application.OpenURL(theURL);
		EventSystem.current.SetSelectedGameObject(EventSystem.current.firstSelectedGameObject);
	}
	/// <summary>
	/// Each row sits 80 units below the previous one. For example, after the first header (socialY
	/// = -42), the first row spans -122 to -42, with 5.25 units of inset on each side.
	/// </summary>
	private void addSocialName(string socialEntry) {
		socialY -= entryHeight;
		string[] entry = socialEntry.Split(':');
		GameObject newEntry = Instantiate(socialNameObj);
		newEntry.transform.SetParent(scrollContentRT);
		RectTransform rt = newEntry.transform.GetComponent<RectTransform>();
		rt.offsetMin = new Vector2(5.25f, socialY);
		rt.offsetMax = new Vector2(-5.25f, socialY + entryHeight);
		newEntry.transform.Find("Name").gameObject.GetComponent<UnityEngine.UI.Text>().text = entry[0];
		newEntry.transform.Find("TwitterPanel/TwitterName").gameObject.GetComponent<Text>().text = entry[1];
		// The handle's first character, the "@", is dropped to form the link. Each lambda captures
		// its own split array, so every button opens its own row's URL.
		newEntry.transform.Find("TwitterPanel/Button").gameObject.GetComponent<Button>().onClick.AddListener(() => {externalURL("http://twitter.com/" + entry[1].Substring(1));});
		newEntry.transform.Find("YouTubePanel/YouTubeName").gameObject.GetComponent<Text>().text = entry[2];
		// With no channel name, both logos are hidden and no listener is added to the YouTube
		// panel button.
		if (entry[2].Length < 1) {
			newEntry.transform.Find("YouTubePanel/YouTubeLogo").gameObject.SetActive(false);
			newEntry.transform.Find("YouTubePanel/TwitchLogo").gameObject.SetActive(false);
		} else if (entry[3] == "twitch") {
			newEntry.transform.Find("YouTubePanel/YouTubeLogo").gameObject.SetActive(false);
			newEntry.transform.Find("YouTubePanel/Button").gameObject.GetComponent<Button>().onClick.AddListener(() => {externalURL("http://twitch.tv/" + entry[2]);});
		} else {
			newEntry.transform.Find("YouTubePanel/TwitchLogo").gameObject.SetActive(false);
			newEntry.transform.Find("YouTubePanel/Button").gameObject.GetComponent<Button>().onClick.AddListener(() => {externalURL("http://youtube.com/" + entry[3]);});
		}
		// Reset to 1 because SetParent keeps the world transform by default, which can leave the
		// canvas scale on the row.
		newEntry.transform.localScale = Vector3.one;
		// The content's bottom edge is extended by the same step so the scroll range always covers
		// every row added so far.
		scrollContentRT.offsetMin = new Vector2(scrollContentRT.offsetMin.x, scrollContentRT.offsetMin.y - entryHeight);
		scrollContentRT.offsetMax = new Vector2(scrollContentRT.offsetMax.x, scrollContentRT.offsetMax.y);
	}
	/// <summary>
	/// Steps 42 units for a 30-tall header. For example, the first header spans -42 to -12, leaving
	/// a 12-unit gap above the first row.
	/// </summary>
	private void addHeader(GameObject headerObj) {
		socialY -= 42.0f;
		GameObject newEntry = Instantiate(headerObj);
		newEntry.transform.SetParent(scrollContentRT);
		RectTransform rt = newEntry.transform.GetComponent<RectTransform>();
		rt.offsetMin = new Vector2(5.25f, socialY);
		rt.offsetMax = new Vector2(-5.25f, socialY + headerHeight);
		newEntry.transform.localScale = Vector3.one;
		scrollContentRT.offsetMin = new Vector2(scrollContentRT.offsetMin.x, scrollContentRT.offsetMin.y - 42.0f);
		scrollContentRT.offsetMax = new Vector2(scrollContentRT.offsetMax.x, scrollContentRT.offsetMax.y);
	}

	/// <summary>
	/// Lights the panel whose index equals the current spot's integer and dims the rest to half
	/// alpha. For example, cur_ViewStats (9) lights cursorPanels[9].
	/// </summary>
	private void highlightCursor() {
		for (int i = 0; i < cursorPanels.Length; i++) {
			Color tempColor = new Color(1.0f, 1.0f, 1.0f, ((int)currentCursorSpot == i ? 1f : 0.5f));
			cursorPanels[i].GetComponent<Image>().color = tempColor;
		}
		EventSystem.current.SetSelectedGameObject(EventSystem.current.firstSelectedGameObject);
	}

	/// <summary>
	/// On a list sub-screen, the vertical axis scrolls the scrollbar (0.25 per second at full tilt
	/// for the social list, 0.75 for thanks), clamped to 0 to 1. The direction inputs then move the
	/// cursor through a fixed grid. On the main panel, the left column holds Splash, Intro and
	/// Stats, the right column holds Support, Thanks and SocialMedia, and ReturnToTitle sits below
	/// both. A spot with no case for a direction stays where it is.
	/// </summary>
	private void checkCursorMovement() {
		if (currentCursorSpot == cursorSpots.cur_ReturnFromSocialMedia) {
			if (scrollRectVert) {
				float newPos = scrollRectVert.GetComponent<UnityEngine.UI.Scrollbar>().value;
				newPos += Input.GetAxis("Vertical")*0.25f*Time.deltaTime;
				newPos = Mathf.Clamp(newPos, 0f, 1f);
				scrollRectVert.GetComponent<UnityEngine.UI.Scrollbar>().value = newPos;
			}
		} else if (currentCursorSpot == cursorSpots.cur_ReturnFromThanks) {
			if (thanksScrollRectVert) {
				float newPos = thanksScrollRectVert.GetComponent<UnityEngine.UI.Scrollbar>().value;
				newPos += Input.GetAxis("Vertical")*0.75f*Time.deltaTime;
				newPos = Mathf.Clamp(newPos, 0f, 1f);
				thanksScrollRectVert.GetComponent<UnityEngine.UI.Scrollbar>().value = newPos;
			}
		}
		// From either column's bottom, "down" reaches ReturnToTitle and records the column in
		// cursorTieBreak. For example, SocialMedia → ReturnToTitle (tie-break SocialMedia), and
		// then "up" goes back to SocialMedia.
		if (Input.GetKeyDown("down") || DPscript.downDown) {
			var oldCursor = currentCursorSpot;
			switch (currentCursorSpot) {
			case cursorSpots.cur_ViewSplash:
				currentCursorSpot = cursorSpots.cur_ViewIntro;
				cursorTieBreak = cursorSpots.cur_null;
				break;
			case cursorSpots.cur_ViewIntro:
				currentCursorSpot = cursorSpots.cur_ViewStats;
				cursorTieBreak = cursorSpots.cur_null;
				break;
			case cursorSpots.cur_ViewStats:
				currentCursorSpot = cursorSpots.cur_ReturnToTitle;
				cursorTieBreak = cursorSpots.cur_ViewStats;
				break;
			case cursorSpots.cur_SocialMedia:
				currentCursorSpot = cursorSpots.cur_ReturnToTitle;
				cursorTieBreak = cursorSpots.cur_SocialMedia;
				break;
			case cursorSpots.cur_Support:
				currentCursorSpot = cursorSpots.cur_Thanks;
				cursorTieBreak = cursorSpots.cur_null;
				break;
			case cursorSpots.cur_Thanks:
				currentCursorSpot = cursorSpots.cur_SocialMedia;
				cursorTieBreak = cursorSpots.cur_null;
				break;
			}
			// The click plays only when the spot changes, but the highlight is redrawn either way.
			if (oldCursor != currentCursorSpot) {
				buttonAudio.playButtonClick();
			}
			highlightCursor();
		}
		if (Input.GetKeyDown("up") || DPscript.upDown) {
			var oldCursor = currentCursorSpot;
			switch (currentCursorSpot) {
			case cursorSpots.cur_ReturnToTitle:
				// Returns to the column recorded on the way down; with no record, it goes to the
				// left column's cur_ViewStats.
				currentCursorSpot = (cursorTieBreak == cursorSpots.cur_null ? cursorSpots.cur_ViewStats : cursorTieBreak);
				cursorTieBreak = cursorSpots.cur_null;
				break;
			case cursorSpots.cur_ViewStats:
				currentCursorSpot = cursorSpots.cur_ViewIntro;
				cursorTieBreak = cursorSpots.cur_null;
				break;
			case cursorSpots.cur_ViewIntro:
				currentCursorSpot = cursorSpots.cur_ViewSplash;
				cursorTieBreak = cursorSpots.cur_null;
				break;
			case cursorSpots.cur_SocialMedia:
				currentCursorSpot = cursorSpots.cur_Thanks;
				cursorTieBreak = cursorSpots.cur_null;
				break;
			case cursorSpots.cur_Thanks:
				currentCursorSpot = cursorSpots.cur_Support;
				cursorTieBreak = cursorSpots.cur_null;
				break;
			}
			if (oldCursor != currentCursorSpot) {
				buttonAudio.playButtonClick();
			}
			highlightCursor();
		}
		// Besides crossing columns, "left" moves from Yes to No in the clear confirmation and from
		// the stats return button to the clear button.
		if (Input.GetKeyDown("left") || DPscript.leftDown) {
			var oldCursor = currentCursorSpot;
			switch (currentCursorSpot) {
			case cursorSpots.cur_SocialMedia:
				currentCursorSpot = cursorSpots.cur_ViewStats;
				cursorTieBreak = cursorSpots.cur_null;
				break;
			case cursorSpots.cur_ClearYes:
				currentCursorSpot = cursorSpots.cur_ClearNo;
				cursorTieBreak = cursorSpots.cur_null;
				break;
			case cursorSpots.cur_ReturnFromStatsToExtras:
				currentCursorSpot = cursorSpots.cur_ClearHighScores;
				cursorTieBreak = cursorSpots.cur_null;
				break;
			case cursorSpots.cur_Support:
				currentCursorSpot = cursorSpots.cur_ViewSplash;
				cursorTieBreak = cursorSpots.cur_null;
				break;
			case cursorSpots.cur_Thanks:
				currentCursorSpot = cursorSpots.cur_ViewIntro;
				cursorTieBreak = cursorSpots.cur_null;
				break;
			}
			if (oldCursor != currentCursorSpot) {
				buttonAudio.playButtonClick();
			}
			highlightCursor();
		}
		if (Input.GetKeyDown("right") || DPscript.rightDown) {
			var oldCursor = currentCursorSpot;
			switch (currentCursorSpot) {
			case cursorSpots.cur_ViewSplash:
				currentCursorSpot = cursorSpots.cur_Support;
				cursorTieBreak = cursorSpots.cur_null;
				break;
			case cursorSpots.cur_ViewIntro:
				currentCursorSpot = cursorSpots.cur_Thanks;
				cursorTieBreak = cursorSpots.cur_null;
				break;
			case cursorSpots.cur_ViewStats:
				currentCursorSpot = cursorSpots.cur_SocialMedia;
				cursorTieBreak = cursorSpots.cur_null;
				break;
			case cursorSpots.cur_ClearNo:
				currentCursorSpot = cursorSpots.cur_ClearYes;
				cursorTieBreak = cursorSpots.cur_null;
				break;
			case cursorSpots.cur_ClearHighScores:
				currentCursorSpot = cursorSpots.cur_ReturnFromStatsToExtras;
				cursorTieBreak = cursorSpots.cur_null;
				break;
			}
			if (oldCursor != currentCursorSpot) {
				buttonAudio.playButtonClick();
			}
			highlightCursor();
		}
	}
	/// <summary>
	/// Rows get rainbow colouring until the " " separator is met. The separator itself adds no row,
	/// and every name after it stays plain.
	/// </summary>
	private void addAllThanks() {
		bool useRainbow = true;
		for (int i = 0; i < thanks.Length; i++) {
			if (thanks[i] == " ") {
				useRainbow = false;
			} else {
				addThanks(thanks[i], useRainbow);
			}
		}
	}
	/// <summary>
	/// Lays out a "name:reason" row with the same 80-unit stacking as the social list, into the
	/// thanks content. A rainbow row also records its Name text and a random hue speed between 1
	/// and 2 for Update to animate.
	/// </summary>
	private void addThanks(string thankName, bool rainbow) {
		socialY -= entryHeight;
		var thanksPair = thankName.Split(':');
		GameObject newEntry = Instantiate(thanksNameObj);
		if (rainbow) {
			rainbowNames[numRainbowNames] = newEntry.transform.Find("Name").GetComponent<Text>();
			rainbowspeeds[numRainbowNames] = UnityEngine.Random.Range(1f, 2f);
			numRainbowNames += 1;
		}
		newEntry.transform.SetParent(thanksScrollContentRT);
		RectTransform rt = newEntry.transform.GetComponent<RectTransform>();
		rt.offsetMin = new Vector2(5.25f, socialY);
		rt.offsetMax = new Vector2(-5.25f, socialY + entryHeight);
		newEntry.transform.Find("Name").gameObject.GetComponent<UnityEngine.UI.Text>().text = thanksPair[0];
		newEntry.transform.Find("Reason").gameObject.GetComponent<UnityEngine.UI.Text>().text = thanksPair[1];
		newEntry.transform.localScale = Vector3.one;
		// Grows the thanks content's bottom edge by one row height so the scrollbar covers every
		// row.
		thanksScrollContentRT.offsetMin = new Vector2(scrollContentRT.offsetMin.x, thanksScrollContentRT.offsetMin.y - entryHeight);
		thanksScrollContentRT.offsetMax = new Vector2(scrollContentRT.offsetMax.x, thanksScrollContentRT.offsetMax.y);
	}
}
