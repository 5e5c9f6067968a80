/*
 * Drives an intro vehicle that sits idle until started, then eases toward a fixed point while its
 * four wheels spin and a banner cycles its materials on a timer, and finally speeds away along its
 * own negative up axis. Start caches the wheel and banner children by name. startVanRolling clears
 * the waiting flag, after which Update runs the wheel spin, the sign flash and a two-state
 * movement switch every frame.
 */
using UnityEngine;

public class ElbeVelVan : MonoBehaviour {

    private enum vanStates {vanState_rollingIn, 
                            vanState_rollingOff}

    private GameObject jalvanexBanner;
    [SerializeField] private Material[] jalvanexMats;
    private GameObject redLight;
    /// <summary>
    /// Counts down to the next material switch; it starts at initialMatSwitchTime, so the first
    /// flash comes sooner than the regular interval.
    /// </summary>
    private float timeBeforeNextFlash;
    private int currentMat;
    private bool audioPlayed;


    private vanStates vanState;

    /// <summary>
    /// Filled in Start from children whose names end in 01 to 04.
    /// </summary>
    private Transform[] wheels = new Transform[4];

    private float vanSpeed = 0.8f;
    private float vanWheelSpeed = 440;
    public float posSmooth = 1f;

    private float timeBetweenMatSwitch = 0.465f;     //One beat
    private float initialMatSwitchTime = 0.3f;


    private bool waiting = true;

	// Use this for initialization
	void Start () {
        for(int i=0; i<4; ++i)
        {
            string wheelName = "car02_wheel0" + (i+1);
            wheels[i] = transform.Find(wheelName);
        }

        jalvanexBanner = transform.Find("JALVANEX").gameObject;
        timeBeforeNextFlash = initialMatSwitchTime;
        redLight = jalvanexBanner.transform.Find("RedLight").gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		// Nothing moves, spins or flashes until startVanRolling clears this flag.
		if(waiting)
            return;

        spinTires();
        flashSign();

        switch(vanState)
        {

            case vanStates.vanState_rollingIn:

                Vector3 targetVanVec = new Vector3(-0.1f, 0.59f, -7.127402f);

                // A lerp factor of posSmooth times deltaTime closes a fixed share of the remaining
                // gap each frame, so the van slows as it nears the target; at posSmooth 1 and 60
                // fps, about 1.7% of the gap is covered per frame.
                transform.position = Vector3.Lerp(transform.position, targetVanVec, posSmooth*Time.deltaTime);

                // The lerp only approaches the target x of -0.1 and never quite reaches it, so the
                // state changes at a threshold just short of it rather than on equality.
                if(transform.position.x >= -0.11f)
                {
                    vanState = vanStates.vanState_rollingOff;
                }

                break;



            case vanStates.vanState_rollingOff:
                
                // Both speeds grow linearly with time in this state, so the van keeps accelerating
                // away; this state has no exit.
                vanSpeed+= 4*Time.deltaTime;
                vanWheelSpeed+= 4*Time.deltaTime;
                
                transform.Translate(-Vector3.up*vanSpeed*Time.deltaTime);
                break;
                



        }


	}// End Update

    public void startVanRolling()
    {
        waiting = false;
    }


    void spinTires()
    {

        for(int i=0; i<4; ++i)
        {
            wheels[i].Rotate(new Vector3(vanWheelSpeed*Time.deltaTime, 0, 0));
        }


    }

    void flashSign()
    {
        timeBeforeNextFlash -= Time.deltaTime;

        // On expiry the timer is reset rather than carried over, so any overshoot within the frame
        // is dropped.
        if(timeBeforeNextFlash < 0f)
        {
            timeBeforeNextFlash = timeBetweenMatSwitch;

            currentMat++;

            if(currentMat >= jalvanexMats.Length)
            {
                currentMat = 0;
            }
            

            jalvanexBanner.GetComponent<Renderer>().material = jalvanexMats[currentMat];
            // The red light is shown only while material index 1 is on the banner.
            redLight.SetActive(currentMat == 1);
        }

    }


}// End Script
