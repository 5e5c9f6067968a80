/*
 * Runs the splash scene. It finds the intro objects, spawns a GameManager if none exists, reveals
 * the figure after a delay, and 4.3 seconds in starts the van and figure moving and schedules a
 * music fade. When the fade reaches silence, it either plays the full intro, releasing two objects
 * to fall under gravity, or moves straight on. nextScene fades the screen and loads scene 1, or
 * scene 3 when the game manager's returnToExtras flag is set. A Submit or Fire1 press jumps to
 * nextScene, whose loadingNext guard lets only the first request load a scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashManager : MonoBehaviour {
	
    [SerializeField] private GameObject gameManagerPrefab;
    private GameObject gameManager;

    private float fadeSpeed = 0.12f;
    private float volume;
    private bool musicFadingOut;
    private GameObject FIP;

    private bool loadingNext;

    private GameObject USAFlagObj;
    private GameObject VanObj;
    private GameObject WhiteMaleObj;

    private bool rolling;
    private float timeBeforeRoll;

    private bool fullIntro;

    
	// Use this for initialization
	void Start () {
        // The full intro plays only when the stored preference is above zero; a missing key reads
        // as 0.
        fullIntro = PlayerPrefs.GetInt("fullintro") > 0;
		// The starting volume is cached so the fade can step it down each frame.
		volume = GetComponent<AudioSource>().volume;
        FIP = GameObject.Find("VALDEROProduction");
        USAFlagObj = GameObject.Find("AmericanFlag");
        VanObj = GameObject.Find("ElbeVelVan");
        WhiteMaleObj = GameObject.Find("whitemale");
        WhiteMaleObj.SetActive(false);

        // Reuses an object named GameManager if one is present and spawns the prefab only when
        // none is found.
        gameManager = GameObject.Find("GameManager");
        if(!gameManager)
        {
            gameManager = Instantiate(gameManagerPrefab);
        }
		
        // Stored as an absolute time, so rolling starts 4.3 seconds after Start whatever the frame
        // rate.
        timeBeforeRoll = Time.time + 4.3f;

        StartCoroutine(beginWhiteMale(2.75f));   //One beat before drums come in



	}
	
	// Update is called once per frame
	void Update () {
		        //Start Game
        if(Input.GetButtonDown("Submit") || Input.GetButtonDown("Fire1"))
        {
            // Checked before the rolling guard, so a press skips the splash even before rolling
            // starts.
            StartCoroutine(nextScene(0.1f));
        }



        if(!rolling && Time.time > timeBeforeRoll)
        {
            startSplash();
        }
        

        if(!rolling)
        {
            return;
        }

        if(musicFadingOut)
        {
            if(volume <= 0f)
            {
                // Clearing the flag at zero volume makes this branch, and the scene change it
                // schedules, run only once.
                musicFadingOut = false;
				
                //This could be loaded at a better time, but we've got time to kill here
                if(fullIntro)
                {
					// Making the body non-kinematic with gravity lets it fall under physics.
					Rigidbody FIPRigid = FIP.GetComponent<Rigidbody>();
					FIPRigid.isKinematic = false;
					FIPRigid.useGravity = true;
					FIP.GetComponent<AudioSource>().Play();
				
                    // Waits 4.6 seconds before the fade, leaving time for the fall and its sound.
                    StartCoroutine(nextScene(4.6f));
                }
                else
                {
                    StartCoroutine(nextScene(0.1f));
                }
            }
            else
            {
                // At 0.12 per second, a starting volume of 1 takes about 8.3 seconds to reach
                // zero.
                volume-= fadeSpeed*Time.deltaTime;
                GetComponent<AudioSource>().volume = volume;
            }
        }


        // Escape is only checked once rolling has started, because the earlier return skips it.
        if(Input.GetKeyDown("escape"))
        {
            Application.Quit();
        }
	
	}// End Update



    void startSplash()
    {

        VanObj.GetComponent<ElbeVelVan>().startVanRolling();
        WhiteMaleObj.GetComponent<WhiteMale>().startMoving();
        // The fade begins 2.7 seconds after the roll, about 7 seconds into the scene.
        StartCoroutine(fadeMusic(2.7f));
        rolling = true;
    }



    IEnumerator beginWhiteMale(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        WhiteMaleObj.SetActive(true);
    }

    IEnumerator fadeMusic(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        musicFadingOut = true;

        if(fullIntro)
        {
            // In the full intro, the flag drops 1.7 seconds after the fade begins.
            StartCoroutine(dropUSAFlag(1.7f));
        }
    }
    
    IEnumerator dropUSAFlag(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
      Rigidbody USAFlagRB = USAFlagObj.GetComponent<Rigidbody>();          
      USAFlagRB.isKinematic = false;
      USAFlagRB.useGravity = true;
	  
    }

     IEnumerator nextScene(float waitTime)
	{
        if(!loadingNext)
        {
            // Set before the first wait, so further calls during the wait do nothing.
            loadingNext = true;
            yield return new WaitForSeconds(waitTime); //Allow credits to show up
            // The value returned by BeginFade is waited out before the scene loads.
            float fadeTime = GetComponent<Fade>().BeginFade(1);
            yield return new WaitForSeconds(fadeTime);

            if(gameManager.GetComponent<GameManager>().returnToExtras)
            {
                // The flag is cleared before loading scene 3, so a later pass through this scene
                // loads scene 1.
                gameManager.GetComponent<GameManager>().returnToExtras = false;
                SceneManager.LoadScene(3);
            } else
            {
                SceneManager.LoadScene(1);
            }
        }
	}


}// End Script
