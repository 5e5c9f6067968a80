/*
 * Runs a four-entry slot reel on the UI that picks a round modifier by weighted random choice.
 * Awake parses slotData into cumulative odds, names and descriptions. Start caches the entry
 * panels, fills them and hides the panel; activateSlots then lets Update drive dealWithSlots every
 * frame. dealWithSlots steps a state machine through spin-up, top speed, slow-down, stop and a
 * timed display. Meanwhile moveWheels scrolls every entry down at the current speed, wrapping
 * entries back to the top and refilling them with a fresh random type. The winning type is either
 * paid out as score or written to the game manager as the round's toss modifier, and clearing
 * pausedForSlots on LevelManager ends the sequence.
 */
using UnityEngine;
using UnityEngine.UI;

public class Slots : MonoBehaviour {

    private enum slotsStates {slots_Init, slots_SpinningUp, slots_MaxSpeed, slots_SlowingDown, slots_Stopped, slots_Done}

    private slotsStates slotsState = slotsStates.slots_SpinningUp;

    private LevelManager lm;

    private GameObject[] slotEntries = new GameObject[4];
    private GameObject slotsPanelObj;

    private float spinAccel = 200f;
    private const float spinMaxSpeed = 240f;
    private const float spinMinSpeed = 40f;
    private float timeBeforeSpinUp = 0.1f;

    [SerializeField] private AudioClip slotsClickSFX;
    [SerializeField] private AudioClip winSFX;
    [SerializeField] private AudioClip loseSFX;
    [SerializeField] private AudioClip sandstormSFX;

    private slotTypes[] entryTypes = new slotTypes[4];
    /// <summary>
    /// Types whose enum value is at or above this one count as positive: they get the default text
    /// colour, the win sound and a one-second shorter display.
    /// </summary>
    private const slotTypes firstPositiveSlot = slotTypes.slotType_MadMods;

    /// <summary>
    /// Index of the entry that most recently wrapped back to the top in moveWheels; determineWinner
    /// maps it to the winning entry.
    /// </summary>
    private int slotSlotOnTop;
    private float slotOffset;

    private float spinSpeed;

    private bool lockWheel;

    /// <summary>
    /// Bottom offset of entry 0 at start; the top entry must cross this line for the wheel to lock
    /// and then stop.
    /// </summary>
    private float slotTopEntryStartY;

    private bool slotsActivated;
    private float timeBeforeDeactivate;

    private const float timeBetweenBlinks = 0.1f;
    private float blinkTimer = timeBetweenBlinks;
    private bool blinkOnOff;

    private Color blinkColor = new Color(1f, 1f, 1f, 1f);
    private Color defaultEntryColor;
    private Color badEntryColor;

    private const int numSlotTypes = 17;
    /// <summary>
    /// Cumulative weights: slotOdds[i] holds the sum of the weights of types 0 through i, and
    /// maxOdds ends up as the total.
    /// </summary>
    private int[] slotOdds = new int[numSlotTypes];
    private int maxOdds;

    /// <summary>
    /// Each entry is weight, name and description separated by colons; an entry's index is cast to
    /// slotTypes, so the order must follow that enum.
    /// </summary>
    private string[] slotData = new string[]{"0:None:na",
                        "2:Tiny Targets:Targets 50% of normal size",
                        "2:Gusty Wind:Very windy - Adjust aim accordingly",
                        "3:Sandstorm:Wind amount hidden, +2 bomber moderates",
                        "2:Deverified:Power Meter only updates at 0% and 99%",
                        "1:Whammy:Multiple negative effects - Good luck!",
                        "6:Mad Mods:Moderates may trigger barrel explosions",
                        "6:Big Targets:Targets 135% normal size",
                        "6:Calm Wind:Nice day for a picnic",
                        "4:Big Bang:Stronger barrel explosions",
                        "5:Bird Bombs:Birds are carrying explosives",
                        "2:Extra Toss:An extra toss of Milo - Very lucky!",
                        "5:Death Roll:Milo may try to roll to a bullseye",
                        "5:Jihad+:+2 bomber moderates",
                        "2:Big Bucks:+1000 points",
                        "7:Pickles Power:Pickles the hedgehog may avenge Milo",
                        "5:Rubin on rye:Guest toss by Dave Rubin!",
                        "5:Ok to be gay"};

    private string[] slotNames = new string[numSlotTypes];
    private string[] slotDesc = new string[numSlotTypes];

    private bool stopWheelQueued;

    private int winningSlotEntry;

    private GameObject slotDescObj;

    void Awake()
    {
        // Runs in Awake so the tables exist before Start calls populateEntries.
        makeOddsTable();
        lm = GameObject.Find("LevelManager").GetComponent<LevelManager>();
    }


	// Use this for initialization
	void Start () {
        ColorUtility.TryParseHtmlString("#CB0EDBFF", out badEntryColor);

        slotsPanelObj = GameObject.Find("GameCanvas/SlotsPanel");

        for(int i=0; i<slotEntries.Length; ++i)
        {
            slotEntries[i] = slotsPanelObj.transform.Find("SlotEntryPanel"+i).gameObject;
        }

        RectTransform firstSlotRect = slotEntries[0].transform.GetComponent<RectTransform>();
        slotTopEntryStartY = firstSlotRect.offsetMin.y;
        defaultEntryColor = slotEntries[0].transform.Find("Text").GetComponent<Text>().color;

        slotDescObj = slotsPanelObj.transform.Find("SlotDescription").gameObject;

        // The panel stays hidden until activateSlots, but its entries are already filled, so they
        // show text when revealed.
        slotsPanelObj.SetActive(false);
        populateEntries();

        startSlotsSpinning();


	}
	
	// Update is called once per frame
	void Update () {
		if(slotsActivated)
        {
            dealWithSlots();
        }
	}

    void makeOddsTable()
    {
        for(int i=0; i<numSlotTypes; ++i)
        {
            string[] slotInfo = slotData[i].Split(':');
            int theInt;

            
            // A weight that fails to parse comes out as 0 and adds nothing, giving that type no
            // chance.
            int.TryParse(slotInfo[0], out theInt);
            maxOdds += theInt;
            // With first weights 0, 2 and 2, the bounds begin 0, 2, 4, so type 0 can never be
            // rolled.
            slotOdds[i] = maxOdds;
            slotNames[i] = slotInfo[1];
            slotDesc[i] = slotInfo[2];
        }



    }

    public void activateSlots()
    {
        slotsActivated = true;
        slotsPanelObj.SetActive(true);
    }

    void dealWithSlots()
    {
        // Fetched before the switch so the slowing and stopped states test the entry that last
        // wrapped to the top.
        RectTransform slotRect = slotEntries[slotSlotOnTop].transform.GetComponent<RectTransform>();

        switch(slotsState)
        {
            case slotsStates.slots_Init:
                // The init state counts down timeBeforeSpinUp and then restarts spin-up.
                timeBeforeSpinUp-=Time.deltaTime;
                if(timeBeforeSpinUp < 0f)
                {
                    startSlotsSpinning();
                }
                break;



            case slotsStates.slots_SpinningUp:
                // A press during spin-up is remembered and acted on at top speed, so the wheel
                // never starts slowing before it reaches full speed.
                if(Input.GetButtonDown("Submit") || Input.GetButtonDown("Fire1"))
                {
                    stopWheelQueued = true;
                }

                // Starting from 0 at 200 per second squared, the wheel hits the 240 cap in 1.2
                // seconds.
                spinSpeed+=spinAccel*Time.deltaTime;

                if(spinSpeed>spinMaxSpeed)
                {
                    spinSpeed = spinMaxSpeed;
                    slotsState = slotsStates.slots_MaxSpeed;
                }
                break;

            case slotsStates.slots_MaxSpeed:
                if(Input.GetButtonDown("Submit") || Input.GetButtonDown("Fire1") || stopWheelQueued)
                {
                    slotsState = slotsStates.slots_SlowingDown;
                }
                break;

            case slotsStates.slots_SlowingDown:
                // Slowing from 240 to the 40 floor takes one second; the wheel then keeps creeping
                // at 40 until it locks.
                spinSpeed-=spinAccel*Time.deltaTime;

                if(spinSpeed < spinMinSpeed)
                {
                    spinSpeed = spinMinSpeed;

                    // If the top entry is still above its start line, the wheel locks now;
                    // otherwise moveWheels sets lockWheel on the next wrap during the stopped
                    // state.
                    if(slotRect.offsetMin.y > slotTopEntryStartY)
                    {
                        lockWheel = true;
                    }

                    slotsState = slotsStates.slots_Stopped;
                }
                break;




            case slotsStates.slots_Stopped:
                if(lockWheel)
                {
                    // Stops once the locked top entry falls below its starting offset; zeroing the
                    // speed halts moveWheels from then on.
                    if(slotRect.offsetMin.y < slotTopEntryStartY)
                    {
                        slotsState = slotsStates.slots_Done;
                        spinSpeed = 0f;


                        winningSlotEntry = determineWinner();

                        // The description is indexed by the winning type's enum value, in the same
                        // order as slotData.
                        slotDescObj.GetComponent<Text>().text = slotDesc[(int)entryTypes[winningSlotEntry]];
                        slotDescObj.gameObject.SetActive(true);


                        
                        // Score is paid through the LevelManager found by name in Awake, while the
                        // modifier is written through the LevelManager component on this same
                        // object.
                        if(entryTypes[winningSlotEntry] == slotTypes.slotType_BigBucks)
                        {
                            lm.addBasicScore(1000);
                        } else
                        {
                            GetComponent<LevelManager>().gmScript.slotToss = entryTypes[winningSlotEntry];
                        }

                        AudioClip endSlotSFX = entryTypes[winningSlotEntry] >= firstPositiveSlot ? winSFX : loseSFX;

                        //Extra special for Sandstorm
                        if(entryTypes[winningSlotEntry] == slotTypes.slotType_Sandstorm)
                        {
                            endSlotSFX = sandstormSFX;
                        }

                        GetComponent<AudioSource>().clip = endSlotSFX;
                        // A positive result cuts the display countdown from 2.75 to 1.75 seconds.
                        if(entryTypes[winningSlotEntry] >= firstPositiveSlot)
                        {
                            timeBeforeDeactivate--;
                        }
                        GetComponent<AudioSource>().Play();
                    }
                }
                break;

            case slotsStates.slots_Done:

                // PingPong over Time.time times 1.8 sweeps the hue from 0 to 1 and back about
                // every 1.1 seconds.
                slotDescObj.GetComponent<Text>().color = HSBColor.ToColor(new HSBColor(Mathf.PingPong(Time.time*1.8f, 1), 1, 1));

                timeBeforeDeactivate-=Time.deltaTime;
                if(timeBeforeDeactivate < 0f)
                {
                    // With this cleared, Update stops calling dealWithSlots, so the panel stays as
                    // it was.
                    slotsActivated = false;

                    GetComponent<LevelManager>().pausedForSlots = false;
                } else
                {
                    blinkTimer -= Time.deltaTime;

                    if(blinkTimer < 0f)
                    {
                        blinkTimer = timeBetweenBlinks;

                        // Toggles every 0.1 seconds, flashing the winning entry's text between
                        // white and defaultEntryColor.
                        blinkOnOff = !blinkOnOff;

                        slotEntries[winningSlotEntry].transform.Find("Text").GetComponent<Text>().color = blinkOnOff ? blinkColor : defaultEntryColor;
                    }
                }


            break;


        }//End switch
        // Called in every state; once the result is set, spinSpeed is zero and nothing moves.
        moveWheels();
    }

    void startSlotsSpinning()
    {
        slotsState = slotsStates.slots_SpinningUp;
        // Sets how long the result is shown; positive outcomes shorten it by a second.
        timeBeforeDeactivate = 2.75f;  //Game was going on too long
        slotDescObj.SetActive(false);
    }

    /// <summary>
    /// The winner is always two places after the top entry, modulo four; for example, top entry 1
    /// gives winner 3.
    /// </summary>
    int determineWinner()
    {
        switch(slotSlotOnTop)
        {
            case 0:
                return 2;
            case 1:
                return 3;
            case 2:
                return 0;
            case 3:
            default:
                return 1;
        }
    }

    void moveWheels()
    {
        float moveAmt = spinSpeed*Time.deltaTime;

        for(int i=0; i<slotEntries.Length; ++i)
        {
            RectTransform entryRect = slotEntries[i].transform.GetComponent<RectTransform>();

            // Both offsets shift by the same amount, so each entry slides down without resizing.
            entryRect.offsetMin = new Vector2(entryRect.offsetMin.x, entryRect.offsetMin.y-moveAmt);
            entryRect.offsetMax = new Vector2(entryRect.offsetMax.x, entryRect.offsetMax.y-moveAmt);

            // An entry whose bottom offset falls below 10 jumps up by 132, gets a fresh random
            // type, plays the click and becomes the top entry.
            if(entryRect.offsetMin.y < 10)
            {
                entryRect.offsetMin = new Vector2(entryRect.offsetMin.x, entryRect.offsetMin.y+132f);
                entryRect.offsetMax = new Vector2(entryRect.offsetMax.x, entryRect.offsetMax.y+132f);

                slotSlotOnTop = i;
                populateEntry(i);

                GetComponent<AudioSource>().clip = slotsClickSFX;
                GetComponent<AudioSource>().Play();

                // A wrap during the stopped state locks the wheel, so it halts on the next
                // crossing of the start line.
                if(slotsState == slotsStates.slots_Stopped)
                {
                    lockWheel = true;
                }
            }

        }


    }//End moveWheels


    public string getSlotTypeName(slotTypes st)
    {
        return slotNames[(int)st];
    }


    void populateEntry(int slot)
    {
        entryTypes[slot] = (slotTypes)chooseType();
        Transform slotTextTransform = slotEntries[slot].transform.Find("Text");
                slotTextTransform.GetComponent<Text>().text = getSlotTypeName(entryTypes[slot]);


                // Negative types are shown in badEntryColor, positive ones in the default colour.
                slotTextTransform.GetComponent<Text>().color = entryTypes[slot] >= firstPositiveSlot ? defaultEntryColor : badEntryColor;
    }


    void populateEntries()
    {
         for(int i=0; i<4; ++i)
         {
             populateEntry(i);
         }

    }

    int chooseType()
    {
        // The integer overload excludes maxOdds, and the first cumulative bound above the roll
        // picks the type; with bounds 0, 2, 4, a roll of 3 gives type 2.
        int roll = Random.Range(0, maxOdds);

        for(int i=0; i<numSlotTypes; ++i)
        {
            if(roll < slotOdds[i])
            {
                return i;
            }
        }

        // Reached only when maxOdds is 0, because otherwise the last bound equals maxOdds and
        // always exceeds the roll.
        Debug.Log("couldn't choose a type.");
        return numSlotTypes-1;
    }



}// End script
