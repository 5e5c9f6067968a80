/*
 * Each frame, shrinks the object's x and y scale together toward a fixed minimum and snaps to it
 * once close, keeping z at 1.
 */
using UnityEngine;

public class ShrinkingX : MonoBehaviour {
	
    private bool doneScaling;
    private float minXScale = 0.65f;

    [SerializeField] private AudioClip doneSFX;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        float currentXScale = transform.localScale.x;

		if(!doneScaling)
        {
            // A factor of 9 times deltaTime moves the scale about 15% of the remaining gap per
            // frame at 60 fps; from 1.0, the first step gives 1 - 0.35 * 0.15 = 0.9475.
            currentXScale = Mathf.Lerp(currentXScale, minXScale, 9*Time.deltaTime);
            // The 0.2 snap window is wide: starting from 1, the scale snaps to 0.65 as soon as it
            // drops below 0.85.
            if(Mathf.Abs(currentXScale-minXScale) < 0.2f)
            {
                currentXScale = minXScale;
                doneScaling = true;
            }

            transform.localScale = new Vector3(currentXScale, currentXScale, 1f);
        }

	}// End UPdate


}// End Script
