/*
 * Both public methods load a clip into one AudioSource found on this object at Start, then play
 * it.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIAudio : MonoBehaviour
{
    AudioSource aSource;

    [SerializeField]
    AudioClip buttonNoise;
    [SerializeField]
    AudioClip buttonClick;

    // Start is called before the first frame update
    void Start()
    {
        // Before Start runs, aSource is null and the methods only log.
        aSource=GetComponent<AudioSource>();         
    }

    public void playButtonSound()
    {
        if(aSource)
        {
            aSource.clip = buttonNoise;
            aSource.Play();
        }
        else
            Debug.Log("Audio source mising from UIAudio.");
    }

    public void playButtonClick()
    {
        if (aSource)
        {
            // Swapping the shared clip restarts playback, cutting off any highlight sound still
            // playing.
            aSource.clip = buttonClick;
            aSource.Play();
        }
        else
            Debug.Log("Audio source mising from UIAudio.");
    }
}
