/*
 * Waits a short pause, then moves this object up at a constant speed until its world y passes
 * endY; after that, Update does nothing more.
 */
using UnityEngine;

public class ScrollIntro : MonoBehaviour {
	
    bool scrolling;
    float introPause = 0.05f;

    float scrollSpeed = 0.1f;
    bool done;
    float endY = 0.97f;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(done)
        {
            return;
        }

        if(!scrolling)
        {
            // A 0.05 second pause usually lasts only a few frames.
            introPause-=Time.deltaTime;
            if(introPause <= 0f)
            {
                scrolling = true;
            }
        } else
        {
            transform.Translate(Vector3.up*scrollSpeed*Time.deltaTime);
            // The check uses world position, while Translate moves along the object's local up
            // axis.
            if(transform.position.y > endY)
            {
                done = true;
            }
        }
	}
}// End script
