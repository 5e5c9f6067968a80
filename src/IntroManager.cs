/*
 * Leaves the intro after 30 seconds, or on Submit or Fire1, by fading out and then loading the
 * next scene. It also makes sure a persistent GameManager exists.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class IntroManager : MonoBehaviour {

	[SerializeField] private GameObject gameManagerPrefab;
	private GameObject gameManager;
	private float timeBeforeAdvancing = 30.0f;
	private bool exiting = false;

	void Start () {
		// GameManager names itself in Awake and survives scene loads, so a new one is made only
		// when none exists yet.
		gameManager = GameObject.Find("GameManager");

		if (!gameManager)
        {
			gameManager = Instantiate(gameManagerPrefab);
		}
	}
	
	void Update()
    {
		timeBeforeAdvancing -= Time.deltaTime;

		if(!exiting && (timeBeforeAdvancing <= 0 ||
			Input.GetButtonDown("Submit") ||
			Input.GetButtonDown("Fire1")))
        {
			StartCoroutine(exitIntro());
        }

		if(Input.GetKey(KeyCode.Escape))
        {
			Application.Quit();
        }

	}

	IEnumerator exitIntro()
    {
		// The scene loads only after the fade time that BeginFade returns. Scene 3 is chosen once
		// when returnToExtras is set, and the flag is cleared so later exits go to scene 2.
		exiting = true;
		float fadeTime = GetComponent<Fade>().BeginFade(1);
		yield return new WaitForSeconds(fadeTime);
		if (gameManager.GetComponent<GameManager>().returnToExtras)
        {
			gameManager.GetComponent<GameManager>().returnToExtras = false;
			SceneManager.LoadScene(3);
        }
        else
        {
			SceneManager.LoadScene(2);
        }
    }
}
