/*
 * Drives one thrown character through held, tossed and dead states, advanced each frame by Update
 * and switched by getTossed, the collision and trigger handlers, makeMiloDead and
 * makeMiloPermaDead. While held it plays impatience clips; once tossed it feels wind and, for a
 * while, spawns flowers; after dying it may be pushed toward the nearest bullseye and then settles
 * into permanent death. Permanent death reports the best target ring reached to the LevelManager
 * and spawns effects. Awake must find the LevelManager before Start reads its GameManager, and
 * Start must pick the voice indices before either voice coroutine plays them.
 */
using UnityEngine;
using System.Collections;

public class TheTossed : MonoBehaviour
{		
	private LevelManager lm;
	private GameManager gm;
 	private Rigidbody rb;
	[SerializeField]
	private GameObject smokePuffPrefab, bloodPoolPrefab, bloodFountainPrefab,
		flowerPrefab,giantExplosion,picklesPrefab;
	[SerializeField]
	private AudioClip bodyFallSound,notBullseyeSound,bullsEyeSound;
	[SerializeField]
	private AudioClip[] MiloImpatients,MiloRevengeRegrets;
    [SerializeField]
    private AudioClip[] miloTaunts,miloRegrets,fagRevengeClips;
	[HideInInspector]
	public tossedStates tossed_State;
	private float thrownForce;
	private const int amountOfBloodPools = 3;
	private float bloodTimer = 0.3f;
	private bool smokeSpawned;
	[HideInInspector]
	public bool permaDead;
	private int numberPoolsLeftToSpawn = amountOfBloodPools;
	private float normalTorque = 25f;
	private float minimalBumpForce = 220f;
	private int tauntNo,regretNo,numRoofs;
	private float timeNotMoving = 0.15f;
	private bool markedForDeath;
	private AudioSource aSource;
	private Animator anim;
	private CapsuleCollider theCollider;
	private Transform windMeterTrans;
	private WindMeter windScript;

	/// <summary>
	/// Counts down while held; each time it hits zero it resets to the 15 second patience and an
	/// impatience clip is chosen.
	/// </summary>
	private float timeBeforeComplaining = miloPatience;
	private const float miloPatience = 15f;
	/// <summary>
	/// Index of the innermost target ring touched, read from the ring name's last digit; 4 means
	/// bullseye and 5 is forced when stuck to a roof.
	/// </summary>
	private int bestRing;
	private float timeBetweenFlowers = flowerFreq;
	private float timeToShowFlowers = 2.5f;
	private const float flowerFreq = 0.1f;
	private float deathTimeout = 12f;

	private GameObject bombObject;

    /// <summary>
    /// Filled by findBullseyes and searched by applyDeathRoll, which only looks at the first
    /// numBullseyes entries.
    /// </summary>
    Vector3[] bullseyeSpots = new Vector3[3];
    private int numBullseyes = 0;
	
	/// <summary>
	/// Seconds of death-roll pushing left; applyDeathRoll subtracts deltaTime only on frames where
	/// it pushes.
	/// </summary>
	float deathRollPower = 3.5f;

	void Awake()
	{
		lm = GameObject.Find("LevelManager").GetComponent<LevelManager>();
	}
	void Start ()
	{
		gm = lm.gmScript;
		rb = GetComponent<Rigidbody>();
		anim = GetComponent<Animator>();
		theCollider = GetComponent<CapsuleCollider>();
		aSource = GetComponent<AudioSource>();
		windMeterTrans = GameObject.Find("RealWindMeter/FlagModel").transform;
		windScript = GameObject.Find("RealWindMeter").GetComponent<WindMeter>();
		if(!windScript)
		{
			Debug.Log("tossed can't find wind script.");
		}
		StartCoroutine(miloTaunt(1.0f));
		pickRandomVoices();
		bombObject = transform.Find("model01/Bomb").gameObject;
		if(!gm.inBonusStage)
		{
			bombObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
 		switch(tossed_State)
		{
		case tossedStates.tossed_held:
			timeBeforeComplaining -= Time.deltaTime;
			if(timeBeforeComplaining <= 0f)
			{	
				timeBeforeComplaining = miloPatience;
				aSource.clip = MiloImpatients[Random.Range(0,MiloImpatients.Length)];
				if(!gm.inTutorial)
				{
					aSource.Play();
				}
			}
			break;
		case tossedStates.tossed_tossed:
			flowerPower();
			applyWind();
			checkNotMoving();
			// timeNotMoving goes below zero only after checkNotMoving has seen about 0.165 s of
			// near stillness in a row.
			if(timeNotMoving < 0f)
			{	
				makeMiloDead();
			}
			
			break;
		case tossedStates.tossed_dead:
			if(!permaDead)
			{
				// The 12 second timeout forces permanent death even if the body never comes to
				// rest.
				deathTimeout -= Time.deltaTime;
				if(lm.gmScript.slotToss == slotTypes.slotType_DeathRoll)
				{
					applyDeathRoll();
				}
				checkNotMoving();
				if(timeNotMoving < 0f || deathTimeout < 0f)
				{	
					makeMiloPermaDead();
				}
			}
			else
			{
				if(!gm.inBonusStage)
				{
					bloodTimer -= Time.deltaTime;
					// The first pool comes 0.3 s after permanent death and later ones every 0.4 s,
					// up to three in all.
					if(numberPoolsLeftToSpawn > 0 && bloodTimer < 0f)
					{	
						spawnBloodPool();
					}
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Measures how far the body moved this frame and counts down a stillness timer below 0.005
	/// units. At 60 fps that threshold is about 0.3 units per second; any faster frame resets the
	/// timer to 0.165 s, so stillness must hold for roughly ten frames in a row.
	/// </summary>
	void checkNotMoving()
	{
		float speed = rb.velocity.magnitude * Time.deltaTime;
		if(speed < 0.005f)
		{	
			timeNotMoving -= Time.deltaTime;
		}
		else
		{
			timeNotMoving = 0.165f;
		}
	}
	
	void findBullseyes()
	{
        GameObject[] tx = GameObject.FindGameObjectsWithTag("bullseye");
        foreach (GameObject targ in tx)
        {
            bullseyeSpots[numBullseyes] = targ.transform.position;
            numBullseyes++;
        }
	}
	/// <summary>
	/// Runs its body once, guarded by permaDead. Making the body kinematic freezes it in place. In
	/// the bonus stage it explodes and destroys every child Renderer, so the object stays but can
	/// no longer be seen; otherwise it scores the best ring and may spawn the pickles. Both paths
	/// end by telling the LevelManager this life is over.
	/// </summary>
	void makeMiloPermaDead()
	{
		if(!permaDead)
		{
			permaDead = true;
			rb.isKinematic = true;
			if(gm.inBonusStage)
			{
				Instantiate(giantExplosion,transform.position, Quaternion.identity);
								Renderer[] rends = GetComponentsInChildren<Renderer>();
								foreach(Renderer rend in rends)
								{
										Destroy(rend);
								}
				lm.bumpLastExplosionTime(0f);
			}
			else
			{		
				spawnBloodSpurt();
				lm.makeModeratesCelebrate();
				lm.miloDeadHead();
				if(bestRing > 0)
				{	
					aSource.clip = bestRing == 4 ? bullsEyeSound : notBullseyeSound;
					aSource.Play ();
				}
				// Roof contact is counted by the trigger handlers, so a body still inside a roof
				// trigger scores 5.
				if(numRoofs > 0)  // stuck to roof
				{
					bestRing = 5;
				}
				lm.miloTargetBonus(bestRing);
				spawnPickles();
			}
			lm.miloDoneWithLife();  // either way, end of life
		}
	}
	
	/// <summary>
	/// Only acts when the pickles slot is active. If the spawned Pickles fails findModOrQuit, the
	/// slot is cleared, so later deaths this toss spawn nothing.
	/// </summary>
	void spawnPickles()
	{
		if(gm.slotToss == slotTypes.slotType_PicklesPower)
		{
			Vector3 spotToInstantiate = transform.Find("MiloCenter").position;
			spotToInstantiate += Vector3.up * 0.25f;
			GameObject cucumber = Instantiate(picklesPrefab,spotToInstantiate,Quaternion.identity);
			if(cucumber.GetComponent<Pickles>().findModOrQuit() == true)
			{
				lm.turnOnPicklesCam(cucumber);
			}
			else
			{
				gm.slotToss = slotTypes.slotType_None;
				cucumber.GetComponent<Pickles>().returnToNormalHedgeHog(true);
			}
		}
	}

	/// <summary>
	/// Each loop draws random indices until the GameManager validates one.
	/// </summary>
	void pickRandomVoices()
	{
		do
		{
			tauntNo = Random.Range(0,miloTaunts.Length);
		}while(gm.validateTaunt(tauntNo) == false);

		do
		{
				regretNo = Random.Range(0,miloRegrets.Length);
		}while(gm.validateRegret(regretNo) == false);
		
		gm.tossValidated();

	}
	IEnumerator miloTaunt(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);

		if(!gm.inTutorial)
		{
			aSource.clip = miloTaunts[tauntNo];
			if(gm.inBonusStage)
			{
				aSource.clip = fagRevengeClips[Random.Range(0,fagRevengeClips.Length)];	
			}
			aSource.Play();
		}
	}
	IEnumerator miloRegret(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		if(!gm.inTutorial)
		{
			// to eliminate overlap
			if(aSource.isPlaying)
			{
				aSource.Stop();
			}
			aSource.clip = miloRegrets[regretNo];
			if(gm.inBonusStage)
			{
				aSource.clip = MiloRevengeRegrets[Random.Range(0,MiloRevengeRegrets.Length)];
				
			}
			aSource.Play();
		}
	}
	
	/// <summary>
	/// Spawns one flower every 0.1 s while timeToShowFlowers lasts, so the initial 2.5 s gives
	/// about 25 flowers. Each flower faces the camera and is destroyed after one second.
	/// </summary>
	void flowerPower()
	{
		if(timeToShowFlowers > 0f)
		{
			timeToShowFlowers -= Time.deltaTime;
			timeBetweenFlowers -= Time.deltaTime;
			if(timeBetweenFlowers <= 0f)
			{	
				timeBetweenFlowers = flowerFreq;
				Vector3 flowerSpawn = transform.Find("MiloCenter").position;
				flowerSpawn += Random.insideUnitSphere * 0.3f;
				flowerSpawn += transform.up * 0.7f;
				
				GameObject flower = Instantiate(flowerPrefab,flowerSpawn,Quaternion.identity);
				flower.transform.LookAt(Camera.main.transform);
				Destroy(flower,1.0f);
			}
		}
	}
	
	void spawnBloodPool()
	{
		bloodTimer = 0.4f;
		numberPoolsLeftToSpawn--;
		Vector3 poolSpot = transform.Find("MiloCenter").position;
		poolSpot.y -= 0.4f;
		GameObject pool = Instantiate(bloodPoolPrefab,poolSpot,Quaternion.identity);
		pool.transform.LookAt(Camera.main.transform);
	}
	void spawnBloodSpurt()
	{
		GameObject fountain = Instantiate<GameObject>(bloodFountainPrefab);
		fountain.transform.SetParent(transform.Find("MiloCenter"));
		fountain.transform.localPosition = Vector3.zero;
		fountain.transform.LookAt(Camera.main.transform);
	}
	
	/// <summary>
	/// Pushes against the wind flag's right axis, scaled by windPower times 180 and by deltaTime,
	/// so the push per second does not depend on frame rate.
	/// </summary>
	void applyWind()
	{

		float force = windScript.windPower * 180f;
		
		rb.AddForce(-windMeterTrans.right * force * Time.deltaTime);
	}
	
	/// <summary>
	/// Only acts while the body is not rising. It finds the nearest bullseye that is closer than
	/// 100 units and pushes toward it only when that bullseye is under 8 units away. If no bullseye
	/// is that close, minDist stays at 100, so targetNo is never used while still -1.
	/// </summary>
	void applyDeathRoll()
	{
		if(rb.velocity.y < 0.01f && deathRollPower > 0f)  // applies to ceiling stuck too
		{
			int targetNo = -1;
			float minDist = 100f;
			Vector3 myPos = transform.position;
            for (int i = 0; i < numBullseyes; i++)
            {
                if (Vector3.Distance(bullseyeSpots[i], myPos) < minDist)
				{
					minDist = Vector3.Distance(bullseyeSpots[i],myPos);
					targetNo = i;
				}
			}
			if(minDist < 8f)
			{
				Vector3 forceDir = (bullseyeSpots[targetNo] - myPos).normalized;
				rb.AddForce(forceDir * 400f * Time.deltaTime);
				deathRollPower -= Time.deltaTime;
			}
			
		}
	}
	
	
	void OnCollisionEnter(Collision coll)
	{
		// In the bonus stage any collision ends the life at once.
		if(gm)
		{
			if(gm.inBonusStage)
			{
				makeMiloPermaDead();
			}
			else
			{
				if(coll.gameObject.tag == "ground" || coll.gameObject.tag == "roof")
				{
					// Only one smoke puff appears per life, however many times the body hits the
					// ground.
					if(!smokeSpawned)
					{
						smokeSpawned = true;
						Transform poolSpot = transform.Find("MiloCenter");
						Vector3 centerSpot = poolSpot.transform.position;
						centerSpot.y -= 0.4f;
						
						GameObject smoke = Instantiate(smokePuffPrefab,centerSpot, Quaternion.identity);
						smoke.transform.LookAt(Camera.main.transform);
					}
					makeMiloDead();
				}
				
				if(!permaDead)
				{
					float hitVelocity = coll.relativeVelocity.magnitude;
					
					if(hitVelocity > 6f)
					{
						aSource.clip = bodyFallSound;
						aSource.Play();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// In the bonus stage, any trigger other than a target ring causes permanent death.
	/// </summary>
	void OnTriggerEnter(Collider coll)
	{
		if(coll.gameObject.tag == "targetring")
		{
			bestRing = whichRing(coll.gameObject);
		}
		else if(gm.inBonusStage)
		{
			makeMiloPermaDead();
		}
		
		if(coll.gameObject.tag == "roof")
		{
			numRoofs++;
			makeMiloDead();
		}
        if (coll.gameObject.tag == "redbarrel")
        {
            // This local rb is a RedBarrel and hides the Rigidbody field only inside this block;
            // the bird block below uses the Rigidbody.
            RedBarrel rb = coll.gameObject.GetComponent<RedBarrel>();
            if (!rb)
            {
                Debug.Log("Can't find redbarrel's script.");
            }
            else
            {
                rb.explodeBarrel(false);
                blastMiloAwayFrom(coll.gameObject.transform.position);
            }
        }
        if (coll.gameObject.tag == "bird")
        {
            Bird bd = coll.gameObject.GetComponent<Bird>();
            if (!bd)
            {
                Debug.Log("Can't find bird's script.");
            }
            else
            {
                // The knock-back leans up and along +x. For a bird straight ahead along +z, the
                // direction becomes (0.3, 0.8, -0.5), giving a force of (135, 360, -225).
                rb.velocity = Vector3.zero;
                Vector3 dirToBlast = coll.gameObject.transform.position - transform.position;
                dirToBlast = -dirToBlast.normalized;
                dirToBlast /= 2.0f;
                dirToBlast.y = 0.8f;
                dirToBlast.x += 0.3f;
                rb.AddForce(dirToBlast * 450f);

                bd.birdHit();
                timeToShowFlowers = 3.0f;
            }
        }

	}
	
	void OnTriggerExit(Collider coll)
	{
		if(coll.gameObject.tag == "targetring")
		{
			// Rings are nested, so leaving ring n puts the body back in ring n-1. Leaving ring 4
			// lowers bestRing from 4 to 3, but never raises it.
			int targetNo = whichRing(coll.gameObject) - 1;  // surrounding rings!
			bestRing = Mathf.Min(targetNo,bestRing);
		}
		
		if(coll.gameObject.tag == "roof")
		{
			numRoofs--;
		}
	}
	
	/// <summary>
	/// Clears velocity and pushes away from blastPos with 550, or 650 under the BigBang slot. While
	/// alive the y part is set to 0.8 for lift. A dead body keeps a flat direction and restarts its
	/// three blood pools and spurt. Nothing happens once permaDead is set.
	/// </summary>
	public void blastMiloAwayFrom(Vector3 blastPos) // called from redbarrel or bonustag.
	{
		if(!permaDead)
		{
			rb.velocity = Vector3.zero;  // reset so second blasts have similar strength
			Vector3 dirToBlast = blastPos - transform.position;
			dirToBlast = -dirToBlast.normalized;
			
			if(tossed_State != tossedStates.tossed_dead)
			{
				dirToBlast.y = 0.8f;
			}
			float forcePower = (lm.gmScript.slotToss == slotTypes.slotType_BigBang) ? 650f: 550f;
			rb.AddForce(dirToBlast * forcePower);
			if(tossed_State == tossedStates.tossed_dead)
			{
				bloodTimer = 0.4f;
				numberPoolsLeftToSpawn = amountOfBloodPools;
				spawnBloodSpurt();
			}
		}
	}
	
	/// <summary>
	/// Parses the last character of the ring name, so "Ring3" gives 3; a non-digit leaves 0.
	/// </summary>
	int whichRing(GameObject ringObj)
	{	
		int index = 0;
		int.TryParse(ringObj.name.Substring(ringObj.name.Length - 1),out index);
		return(index);
	}
	
	/// <summary>
	/// Returns early if already dead, so the animation and drag are set only once. An angular drag
	/// of 10 damps the spin from the throw.
	/// </summary>
	public void makeMiloDead()
	{
		if(tossed_State == tossedStates.tossed_dead)  // already dead
		{
			return;
		}
		anim.SetBool("dead",true);

		tossed_State = tossedStates.tossed_dead;
		rb.angularDrag = 10.0f;	
		markedForDeath = true;

	}
	void makeModeratesGawk()
	{
		Moderate[] mods = GameObject.FindObjectsOfType<Moderate>();
		foreach(Moderate mod in mods)
		{
			mod.timeToGawk();
		}
		
	}
	/// <summary>
	/// Switches from held to tossed physics: gravity on, collider solid and turned to the Z axis.
	/// The force is 220 plus 5.5 times power, so a power of 100 gives 770. findBullseyes runs here,
	/// not in Start, so bullseye positions are read at throw time.
	/// </summary>
	public void getTossed(Vector3 throwDir, float power)
	{
		findBullseyes();
		tossed_State = tossedStates.tossed_tossed;
		
		if(gm.inBonusStage)
		{
			int numBonusTosses = PlayerPrefs.GetInt("numBonusTosses");
			numBonusTosses += 1;
			PlayerPrefs.SetInt ("numBonusTosses",numBonusTosses);
		}
		else
		{
			int timesMiloTossed = PlayerPrefs.GetInt("timesMiloTossed");
			timesMiloTossed++;
			PlayerPrefs.SetInt("timesMiloTossed",timesMiloTossed);
		}
		if(!gm.inBonusStage)
		{
			anim.SetBool("tossed",true);
		}
		rb.useGravity = true;
		theCollider.isTrigger = false;

		theCollider.direction = 2;
		theCollider.center = new Vector3(0f,0.5f,0f);
		
		rb.AddTorque(transform.right * normalTorque);
		rb.AddForce(throwDir * (minimalBumpForce + power * 5.5f));
		Camera.main.GetComponent<CamFollow>().followChar = gameObject;
		StartCoroutine(miloRegret(gm.inBonusStage ? 0.75f: 1.1f));
	}
}
