/*
 * Runs the title menu. It reuses a GameManager left over from an earlier scene or creates one from
 * the prefab, then shows that manager's level and settings in the UI. Each frame it reads
 * keyboard, gamepad and DPAD input to move a wrapping cursor, change the level and flip settings.
 * A menu choice fades the screen out before loading its scene. The exiting flag, set when the fade
 * starts, makes later menu choices and level changes do nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TitleManager : MonoBehaviour
{
	private GameObject gameManager;
	[SerializeField]
	private GameObject gameManagerPrefab;
	private bool exiting;
	private const int minLevel = 1;
	private const int maxLevel = 5;
	private int levelNo;
	private int highScore;
	[SerializeField]
	private AudioClip[] titleSayings;
	private AudioSource aSource;
	private UIAudio buttonAudio;
	private LevelBuildingSpin lvlBdng;
	private GameObject musicToggleObj;
	private GameObject twitterModeToggleObj;
	private GameObject simpleFlagToggleObj;
	[SerializeField]
	private GameObject[] cursorPanels;
	private int currentCursorSpot;
	[SerializeField]
	private Sprite[] flagTextures;

	private DPAD DPscript;

	// Use this for initialization
	void Start ()
	{
		
		gameManager = GameObject.Find("GameManager");
		if(!gameManager)
		{
			gameManager = Instantiate<GameObject>(gameManagerPrefab);
		}
		levelNo = gameManager.GetComponent<GameManager>().currentLevel;
		// A manager with no level yet reports 0, which is raised to level 1.
		if(levelNo < minLevel)
		{
			levelNo = minLevel;
		}
		
		aSource = GetComponent<AudioSource>();
		aSource.clip = titleSayings[Random.Range(0,titleSayings.Length)];
		aSource.Play();

		lvlBdng = GameObject.Find("LevelCanvas/LevelBuilding").GetComponent<LevelBuildingSpin>();
		updateLevelNo();
		buttonAudio = transform.Find("UIAudio").GetComponent<UIAudio>();
		musicToggleObj = GameObject.Find("MusicToggleColor");
		musicToggleObj.SetActive(gameManager.GetComponent<GameManager>().musicOn);
		twitterModeToggleObj = GameObject.Find("TwitterModeButton/BirdSprite");
		fadeUISprite(twitterModeToggleObj, gameManager.GetComponent<GameManager>().twitterMode);

		simpleFlagToggleObj = GameObject.Find("SimpleFlagButton/Simple");
		simpleFlagToggleObj.SetActive(gameManager.GetComponent<GameManager>().simpleFlag);
		// The key defaults to 0 when unset, so the first flag sprite is shown.
		int flagChoice = PlayerPrefs.GetInt("flagChoice");
		GameObject.Find("SimpleFlagButton/MiloFlagSprite").GetComponent<Image>().sprite = flagTextures[flagChoice];

		highlightCursor();
		// Fetched last in Start, but Update first reads it on the following frame.
		DPscript = GetComponent<DPAD>();
		
	}
	void fadeUISprite(GameObject go, bool onOff)
	{
		Color c = go.GetComponent<Image>().color;
		c.a = (onOff == true) ? 1f : 0.5f;
		go.GetComponent<Image>().color = c;
	}
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetButtonDown("Jump"))
		{
			toggleMusic();
		}
		if(Input.GetButtonDown("Fire2"))
		{
			toggleSimpleFlag();
		}
		if(Input.GetButtonDown("Fire3"))
		{
			toggleTwitterMode();
		}
		checkCursorMovement();
		if(!exiting && Input.GetButtonDown("Submit"))
		{
			// The cursor index maps to cursorPanels order: the first two panels both start the
			// game and the last one quits.
			switch(currentCursorSpot)
			{
				case 0:	startGame(); break;
				case 1: startGame(); break;
				case 2: howToPlay(); break;
				case 3: extras(); break;
				case 4: Application.Quit(); break;
						
			}
		}
		if(Input.GetButtonDown("Prev") || Input.GetKeyDown("left") || DPscript.leftDown)
		{
			prevLevel();
		}
		if(Input.GetButtonDown("Next") || Input.GetKeyDown("right") || DPscript.rightDown)
		{
			nextLevel();
		}
		
		if(Input.GetKeyDown("escape"))
		{
			Application.Quit();
		}
				
	}
	/// <summary>
	/// BeginFade returns the fade's duration, and the scene loads only after that wait.
	/// </summary>
	IEnumerator exitIntro(string sceneName)
	{
		exiting = true;
		Fade fade = GetComponent<Fade>();
		float fadeTime = fade.BeginFade(1);
		yield return new WaitForSeconds(fadeTime);
		SceneManager.LoadScene(sceneName);
	}
	void highlightCursor()
	{
		for(int i = 0; i < cursorPanels.Length; i++)
		{
			// The selected panel gets alpha 0.4 and all others 0.
			cursorPanels[i].GetComponent<Image>().color = new Color(1f,1f,1f,i == currentCursorSpot ? 0.4f: 0.0f);
		}
	}
	void checkCursorMovement()
	{
		if(Input.GetKeyDown("down") || DPscript.downDown)
		{
			currentCursorSpot++;
			// Wraps at both ends: with five panels, down from 4 goes to 0 and up from 0 goes to 4.
			if(currentCursorSpot >= cursorPanels.Length)
			{
				currentCursorSpot = 0;
			}
			highlightCursor();
			buttonAudio.playButtonClick();
		}
		if(Input.GetKeyDown("up") || DPscript.upDown)
		{
			currentCursorSpot--;
			if(currentCursorSpot < 0)
			{
				currentCursorSpot = cursorPanels.Length - 1;
			}
			highlightCursor();
			buttonAudio.playButtonClick();
		}
	}
	public void startGame()
	{
		if(!exiting)
		{
			buttonAudio.playButtonSound();
			int numGamesPlayed = PlayerPrefs.GetInt("numGamesPlayed");
			numGamesPlayed += 1;
			PlayerPrefs.SetInt ("numGamesPlayed",numGamesPlayed);
			// The GameManager is set up for the chosen level before its scene name, such as
			// "level3", is loaded.
			gameManager.GetComponent<GameManager>().setupNewGame(levelNo);
	
			string sceneName = "level" + levelNo;
			StartCoroutine(exitIntro(sceneName));
		}
	}
	public void extras()
	{
		if(!exiting)
		{
			buttonAudio.playButtonSound();
			StartCoroutine(exitIntro("extras"));
		}
	}
	public void howToPlay()
	{
		if(!exiting)
		{
			buttonAudio.playButtonSound();
			gameManager.GetComponent<GameManager>().inTutorial = true;
			gameManager.GetComponent<GameManager>().setupNewGame(1);
			StartCoroutine(exitIntro("level1"));
		}
	}
	public void exitGame()
	{
		buttonAudio.playButtonSound();
		Application.Quit();
	}
	public void prevLevel()
	{
		if(!exiting)
		{
			buttonAudio.playButtonSound();
			levelNo--;
			if(levelNo < minLevel)
			{
				// Level numbers wrap within 1 to 5, so going back from 1 gives 5.
				levelNo = maxLevel;
			}
			updateLevelNo();
		}
		// Puts the EventSystem selection back on its first selected object after each level
		// change, even while exiting.
		EventSystem.current.SetSelectedGameObject(EventSystem.current.firstSelectedGameObject);

	}
	public void nextLevel()
	{
		if(!exiting)
		{
			buttonAudio.playButtonSound();
			levelNo++;
			if(levelNo > maxLevel)
			{
				levelNo = minLevel;
			}
			updateLevelNo();
		}
		EventSystem.current.SetSelectedGameObject(EventSystem.current.firstSelectedGameObject);
	}
	public void toggleMusic()
	{
		gameManager.GetComponent<GameManager>().toggleMusic();
		musicToggleObj.SetActive(gameManager.GetComponent<GameManager>().musicOn);
		EventSystem.current.SetSelectedGameObject(EventSystem.current.firstSelectedGameObject);
	}
	public void toggleTwitterMode()
	{

		gameManager.GetComponent<GameManager>().toggleTwitterMode();
		fadeUISprite(twitterModeToggleObj, gameManager.GetComponent<GameManager>().twitterMode);
		EventSystem.current.SetSelectedGameObject(EventSystem.current.firstSelectedGameObject);
	}
	public void toggleSimpleFlag()
	{
		gameManager.GetComponent<GameManager>().toggleSimpleFlag();
		simpleFlagToggleObj.SetActive(gameManager.GetComponent<GameManager>().simpleFlag);
		EventSystem.current.SetSelectedGameObject(EventSystem.current.firstSelectedGameObject);
	}
	void updateLevelNo()
	{
		GameObject levelNoObj = GameObject.Find("Canvas/Panel/LevelPanel/LevelNo");
		if(!levelNoObj)
		{
			Debug.Log("Can't find levelno UI element.");
		}
		else
		{
			levelNoObj.transform.GetComponent<Text>().text = levelNo.ToString();
		}
		// Buildings are indexed from zero, so level 1 shows building 0.
		lvlBdng.setActiveBuilding(levelNo - 1);
		// A level with no saved score reads 0, which hides the high score panel below.
		highScore = PlayerPrefs.GetInt("highscore" + levelNo.ToString());
		// Transform.Find: once hidden, the panel is inactive and GameObject.Find no longer sees it.
		Transform hsPanel = GameObject.Find("Canvas/Panel").transform.Find("highscorepanel");
		GameObject highScorePanel = hsPanel ? hsPanel.gameObject : null;
		if(!highScorePanel)
		{
			Debug.Log("Can't find highscore panel UI element");
		}
		else
		{
			if(highScore < 1)
			{
				highScorePanel.SetActive(false);
			}
			else
			{
				highScorePanel.SetActive(true);
				highScorePanel.transform.Find("hstext").GetComponent<Text>().text = "High Score: " + highScore.ToString() ;
			}
		}
	}
}
