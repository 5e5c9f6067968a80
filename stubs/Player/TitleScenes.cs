// Part of the stand-in for the Unity player: the title and extras scenes, with the objects, serialized
// values, prefabs and button wiring their scripts look up.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Kit;

static class TitleScenes
{
	public static void Title()
	{
		GameObject gmPrefab = GameManagerPrefab();
		GameObject manager = At("TitleManager", typeof(TitleManager), typeof(AudioSource), typeof(Fade), typeof(DPAD));
		TitleManager tm = manager.GetComponent<TitleManager>();
		Set(tm, "gameManagerPrefab", gmPrefab);
		Set(tm, "titleSayings", Clips("titleSaying", 4));
		Set(tm, "flagTextures", Sprites("flag", 8));
		ButtonAudio("TitleManager");

		Text("Canvas/Panel/LevelPanel/LevelNo", "1");
		Button("Canvas/Panel/LevelPanel/PrevLevel", () => tm.prevLevel());
		Button("Canvas/Panel/LevelPanel/NextLevel", () => tm.nextLevel());
		Text("Canvas/Panel/highscorepanel/hstext");
		Button start = Button("Canvas/Panel/StartButton", () => tm.startGame());
		Button("Canvas/Panel/HowToPlayButton", () => tm.howToPlay());
		Button("Canvas/Panel/ExtrasButton", () => tm.extras());
		Button("Canvas/Panel/ExitButton", () => tm.exitGame());
		Set(tm, "cursorPanels", Cursors("Canvas/Panel/LevelPanel", "Canvas/Panel/StartButton", "Canvas/Panel/HowToPlayButton",
			"Canvas/Panel/ExtrasButton", "Canvas/Panel/ExitButton"));

		Button("Canvas/MusicButton", () => tm.toggleMusic());
		Image("Canvas/MusicButton/MusicToggleColor");
		Button("Canvas/TwitterModeButton", () => tm.toggleTwitterMode());
		Image("Canvas/TwitterModeButton/BirdSprite");
		Button("Canvas/SimpleFlagButton", () => tm.toggleSimpleFlag());
		Image("Canvas/SimpleFlagButton/Simple");
		Image("Canvas/SimpleFlagButton/MiloFlagSprite");

		GameObject[] buildings = Enumerable.Range(1, 5).Select(i => At("LevelCanvas/LevelBuilding/Sphere/Building" + i)).ToArray();
		Set(At("LevelCanvas/LevelBuilding", typeof(LevelBuildingSpin)).GetComponent<LevelBuildingSpin>(), "levelBuildingObjs", buildings);
		At("TitleSign", typeof(TitleMiloSign));
		At("TitleSign/light");

		At("EventSystem", typeof(EventSystem)).GetComponent<EventSystem>().firstSelectedGameObject = start.gameObject;
	}

	public static void Extras()
	{
		GameObject social = UI("SocialName");
		Text("SocialName/Name");
		Text("SocialName/TwitterPanel/TwitterName");
		UI("SocialName/TwitterPanel/Button", typeof(Button), typeof(Image));
		Text("SocialName/YouTubePanel/YouTubeName");
		Image("SocialName/YouTubePanel/YouTubeLogo");
		Image("SocialName/YouTubePanel/TwitchLogo");
		UI("SocialName/YouTubePanel/Button", typeof(Button), typeof(Image));
		Prefab(social);
		GameObject thanks = UI("ThanksName");
		Text("ThanksName/Name");
		Text("ThanksName/Reason");
		Prefab(thanks);

		GameObject manager = At("ExtrasManager", typeof(ExtrasManager), typeof(Fade), typeof(DPAD), typeof(AudioSource));
		ExtrasManager em = manager.GetComponent<ExtrasManager>();
		manager.GetComponent<AudioSource>().clip = Clip("fullIntroUnlocked");
		Set(em, "gameManagerPrefab", GameManagerPrefab());
		Set(em, "socialNameObj", social);
		Set(em, "thanksNameObj", thanks);
		Set(em, "twitterHeaderObj", Prefab(Text("TwitterHeader", "Twitter").gameObject));
		Set(em, "youtubeHeaderObj", Prefab(Text("YouTubeHeader", "YouTube").gameObject));
		ButtonAudio("ExtrasManager");

		GameObject[] flags = new GameObject[8];
		for (int i = 0; i < flags.Length; i++)
		{
			GameObject flag = null;
			flag = flags[i] = Button("Canvas/MainPanel/Flags/Flag" + i, () => em.ChooseFlag(flag)).gameObject;
			flag.GetComponent<Image>().sprite = Sprite("flag" + i);
		}
		Set(em, "theFlags", flags);
		Button("Canvas/MainPanel/Flags/PrevFlag", () => em.prevFlag());
		Button("Canvas/MainPanel/Flags/NextFlag", () => em.nextFlag());
		Image("Canvas/MainPanel/Censored");
		UI("Canvas/MainPanel/FullIntroPanel/FullIntroToggle", typeof(Toggle)).GetComponent<Toggle>().onValueChanged.AddListener(on => em.setFullIntro());
		Button("Canvas/MainPanel/ViewSplashButton", () => em.viewSplash());
		Button("Canvas/MainPanel/ViewIntroButton", () => em.viewIntro());
		Button("Canvas/MainPanel/ViewStatsButton", () => em.activateStatsScreen(true));
		Button("Canvas/MainPanel/SocialMediaButton", () => em.activateSocialMedia());
		Button("Canvas/MainPanel/SupportButton", () => em.activateSupportPage(true));
		Button("Canvas/MainPanel/ThanksButton", () => em.activateThanksPage(true));
		Button toTitle = Button("Canvas/MainPanel/ReturnButton", () => em.exitExtras());

		foreach (string row in new[] { "TotalPointsScored", "GamesPlayed", "AvgGame", "BestGame", "TimesMiloTossed", "AvgToss", "BestToss",
			"ModeratesKilled", "BarrelsExploded", "BirdsDropped", "TargetsHit", "BullseyesHit", "RooftopsLandedOn", "SkillShots",
			"RevengeTosses", "BestRevengeToss", "Gutterballs", "Bonus Spins" })
			Text("Canvas/StatsPanel/Stats/" + row + "/Data");
		Button("Canvas/StatsPanel/ClearHighScoresButton", () => em.activateClearHighScores());
		Text("Canvas/StatsPanel/ClearHighScoreConfirm/Question", "Clear all high scores?");
		Button("Canvas/StatsPanel/ClearHighScoreConfirm/NoButton", () => em.noClearHighScores());
		Button("Canvas/StatsPanel/ClearHighScoreConfirm/YesButton", () => em.yesClearHighScores());
		Button("Canvas/StatsPanel/ReturnButton", () => em.activateStatsScreen(false));

		foreach (string page in new[] { "Canvas/SocialMedia", "Canvas/Thanks" })
		{
			UI(page + "/Scroll View/Scrollbar Vertical", typeof(Scrollbar)).GetComponent<Scrollbar>().value = 1f;
			UI(page + "/Scroll View/Viewport/Content");
		}
		Button("Canvas/SocialMedia/ReturnButton", () => em.noSocialMedia());
		Button("Canvas/Thanks/ReturnButton", () => em.activateThanksPage(false));
		Text("Canvas/SupportPanel/Text", "Support the game");
		Button("Canvas/SupportPanel/ReturnButton", () => em.activateSupportPage(false));

		// In the order of the manager's cursor spots.
		Set(em, "cursorPanels", Cursors("Canvas/StatsPanel/ClearHighScoreConfirm/NoButton", "Canvas/StatsPanel/ClearHighScoreConfirm/YesButton",
			"Canvas/StatsPanel/ClearHighScoresButton", "Canvas/StatsPanel/ReturnButton", "Canvas/SocialMedia/ReturnButton",
			"Canvas/SupportPanel/ReturnButton", "Canvas/Thanks/ReturnButton", "Canvas/MainPanel/ViewSplashButton",
			"Canvas/MainPanel/ViewIntroButton", "Canvas/MainPanel/ViewStatsButton", "Canvas/MainPanel/SocialMediaButton",
			"Canvas/MainPanel/SupportButton", "Canvas/MainPanel/ThanksButton", "Canvas/MainPanel/ReturnButton"));

		At("EventSystem", typeof(EventSystem)).GetComponent<EventSystem>().firstSelectedGameObject = toTitle.gameObject;
	}

	/// <summary>The manager's "UIAudio" child that plays the button sounds.</summary>
	static void ButtonAudio(string manager)
	{
		UIAudio audio = At(manager + "/UIAudio", typeof(UIAudio), typeof(AudioSource)).GetComponent<UIAudio>();
		Set(audio, "buttonNoise", Clip("buttonNoise"));
		Set(audio, "buttonClick", Clip("buttonClick"));
	}

	/// <summary>A highlight panel (an Image named Cursor) on each of these objects.</summary>
	static GameObject[] Cursors(params string[] owners)
	{
		return owners.Select(o => Image(o + "/Cursor").gameObject).ToArray();
	}
}
