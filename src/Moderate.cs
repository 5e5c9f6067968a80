/*
 * Drives one moderate as a per-frame state machine: it wanders near its spawn point, idles, gawks
 * at Milo, celebrates by jumping and throwing rocks, gets bitten or lies hurt. Outside callers
 * switch states through timeToGawk, timeToCelebrate, hedgehogAttack and getHurt, and the trigger
 * and collision callbacks call getHurt on blasts and hard hits. Getting hurt is one-way: it
 * reports the kill to LevelManager, throws any carried bomb with a lit fuse, and later freezes the
 * body and spawns a blood pool once it stops moving. Animation goes through a legacy Animation or
 * an Animator, chosen by evilMiloMod.
 */
using UnityEngine;
using System.Collections;

public class Moderate : MonoBehaviour {

	private enum modStates {
		modState_gawking,
		modState_idle,
		modState_wandering,
		modState_celebrating,
		modState_hurt,
		modState_gettingBit
	}

	/// <summary>
	/// Base upward jump force; jump() adds a random 0 to 3500 on top.
	/// </summary>
	private const float jumpForce = 7000f;
	/// <summary>
	/// Knock-back from a damageSphere or a red barrel; BigBang tosses add 1950 to the damageSphere
	/// push.
	/// </summary>
	private const float blastForce = 13000f;
	private const float kickForce = 10000f;
	/// <summary>
	/// Walk speeds in units per second and Slerp turn rates; the celebrate variants apply once
	/// timeToCelebrate has set celebrating.
	/// </summary>
	private const float wanderingSpeed = 0.70f;
	private const float wanderingCelebrateSpeed = 1.70f;
	private const float wanderingSmooth = 2.50f;
	private const float wanderingCelebrateSmooth = 8f;

	[SerializeField]
	private GameObject bloodPoolPrefab;
	[SerializeField]
	private AudioClip collideSound;
	[SerializeField]
	private GameObject rockPrefab;
	[SerializeField]
	private GameObject bloodFountainPrefab;
	/// <summary>
	/// When set, Start goes straight to gawking with a kinematic body instead of wandering.
	/// </summary>
	[SerializeField]
	private bool dontWander = false;
	/// <summary>
	/// Selects Animator parameters instead of legacy clips, and also changes rock throw strength
	/// and the hurt collider offset.
	/// </summary>
	[SerializeField]
	private bool evilMiloMod = false;

	private Transform miloTrans;
	/// <summary>
	/// Countdown to the next celebration jump.
	/// </summary>
	private float timeBetweenJumps = 0f;
	private Rigidbody rb;
	private Animation anim;
	private Animator animController;
	private Transform throwPos;
	private Vector3 startPos;
	private Vector3 wanderPos;
	/// <summary>
	/// Shared countdown reused per state: idle duration, wander timeout, and zeroed by
	/// checkWalkingOffRoof to end a walk early.
	/// </summary>
	private float logicTimer;
	private modStates modState = modStates.modState_wandering;
	private LevelManager lm;
	/// <summary>
	/// Set once the hurt body has settled; after that the hurt state does nothing more.
	/// </summary>
	private bool permaDead = false;
	/// <summary>
	/// Time the hurt body must stay nearly still before it is frozen; checkNotMoving resets it to
	/// 0.165 whenever it moves.
	/// </summary>
	private float timeNotMoving = 0.15f;
	/// <summary>
	/// Cleared when celebrating too far from Milo or while already hurt, which also makes
	/// timeToCelebrate return false.
	/// </summary>
	private bool rockthrower = true;
	/// <summary>
	/// Each thrown rock decrements this; jump() starts no throw once it reaches zero.
	/// </summary>
	private int rocksToThrow = 3;
	private bool celebrating = false;


	// Use this for initialization
	void Start () {
		lm = GameObject.Find("LevelManager").GetComponent<LevelManager>();
		if (evilMiloMod)
		{
			animController = GetComponent<Animator>();
		} else
		{
			anim = GetComponent<Animation>();
		}
		if (!anim && !animController)
		{
			Debug.Log("can't find animation component. (" + evilMiloMod + ")");
		}
		rb = GetComponent<Rigidbody>();
		throwPos = transform.Find("ThrowSpot");
		startPos = transform.position;
		logicTimer = Random.Range(0, 1.75f);
		// miloTrans is not assigned yet here, so stareAt only flattens the rotation to its yaw.
		stareAt(miloTrans);
		if (dontWander)
		{
			timeToGawk();
		} else
		{
			initWander();
		}
	}

	private void findMiloTransform()
	{
		miloTrans = GameObject.Find("Milo").transform;
	}
	
	// Update is called once per frame
	void Update () {
		switch (modState)
		{
		case modStates.modState_gawking:
			stareAt(miloTrans);
			break;
		case modStates.modState_idle:
			// Idle lasts the 2.5 to 4.5 seconds set when the walk ended, then a new wander target
			// is picked.
			logicTimer -= Time.deltaTime;
			if (logicTimer < 0)
			{
				initWander();
			}
			break;
		case modStates.modState_wandering:
			// Turns gradually toward the target and walks along its own facing, so the path curves
			// rather than heading straight at it.
			lookTowards(wanderPos, celebrating ? wanderingCelebrateSmooth : wanderingSmooth);
			float wanderSpeed = celebrating ? wanderingCelebrateSpeed : wanderingSpeed;
			transform.Translate(Vector3.forward * wanderSpeed * Time.deltaTime);
			checkWalkingOffRoof();
			logicTimer -= Time.deltaTime;
			// A walk ends on timeout (4 s from makeModWander), within 0.3 units of the target, or
			// when the roof check zeroed the timer.
			if (logicTimer  < 0 || Vector3.Distance(wanderPos, transform.position) < 0.30f)
			{
				if (evilMiloMod)
				{
					animController.SetBool("wandering", false);
					animController.speed = 1.5f;
				} else
				{
					anim.CrossFade("idle");
				}
				// A celebrating walk ends in the jumping state rather than idle, so it never
				// wanders again.
				if (celebrating)
				{
					modState = modStates.modState_celebrating;
				} else
				{
					modState = modStates.modState_idle;
					logicTimer = Random.Range(2.5f, 4.5f);
				}
			}
			break;
		case modStates.modState_celebrating:
			stareAt(miloTrans);
			timeBetweenJumps -= Time.deltaTime;
			if (timeBetweenJumps < 0)
			{
				// In hedgehog mode rock throwers wait 1.75 to 2.75 seconds between jumps instead
				// of 1 to 2.
				float jumpDivider = (lm.hedgehogMode && rockthrower) ? 0.75f : 0;
				timeBetweenJumps = Random.Range(1f + jumpDivider, 2f + jumpDivider);
				jump();
			}
			break;
		case modStates.modState_hurt:
			// The body must stay nearly still until timeNotMoving runs out; then it is frozen, the
			// Animator is stopped after 0.7 s and a blood pool is dropped, all once.
			if (!permaDead)
			{
				checkNotMoving();
				if (timeNotMoving < 0)
				{
					permaDead = true;
					rb.isKinematic = true;
					if (evilMiloMod)
					{
						StartCoroutine(stopEvilAnim(0.7f));
					}
					spawnBloodPool();
				}
			}
			break;
		// Update leaves this state alone; the hedgehog decides what happens next, normally by
		// calling getHurt.
		case modStates.modState_gettingBit:
			break;
		}
	}

	public bool canBeBitten()
	{
		// A moderate can be targeted unless already hurt or, for the Animator variant, mid-jump
		// according to its jumping parameter.
		bool jumping = false;
		if (evilMiloMod)
		{
			if (animController.GetBool("jumping"))
			{
				jumping = true;
			}
		}
		return (modState != modStates.modState_hurt && !jumping);
	}

	public void spawnBloodSpurt(float timeout)
	{
		// Attaches a blood fountain at NeckSpot, aligned with the body, and destroys it after
		// timeout seconds; Pickles passes its bite length.
		GameObject bloodSpurt = Instantiate(bloodFountainPrefab);
		bloodSpurt.transform.SetParent(transform.Find("NeckSpot"));
		bloodSpurt.transform.localPosition = Vector3.zero;
		bloodSpurt.transform.rotation = transform.rotation;
		Destroy(bloodSpurt, timeout);
	}

	public void hedgehogAttack(GameObject attackingHedgehog)
	{
		// Faces the hedgehog and parks in gettingBit so wandering or celebrating stops until
		// getHurt arrives.
		stareAt(attackingHedgehog.transform);
		modState = modStates.modState_gettingBit;
	}

	private void checkWalkingOffRoof()
	{
		// Ends the walk by zeroing logicTimer when a ray from 0.5 above the feet hits something
		// within 0.8 units toward the target, or when a ray cast down from 0.6 units ahead finds
		// no ground within 1 unit.
		Vector3 dirToWanderPos = (wanderPos - transform.position).normalized;
		Vector3 raycastPos = transform.position;
		raycastPos.y += 0.5f;
		if (Physics.Raycast(raycastPos, dirToWanderPos, 0.8f))		//there's something in front of me!  reset!
		{
			logicTimer = 0;
		} else
		{
			raycastPos += dirToWanderPos * 0.6f;
			if (!Physics.Raycast(raycastPos, new Vector3(0, -1, 0), 1))	//there's nothing under me ahead!  reset!
			{
				logicTimer = 0;
			}
		}
	}

	private void initWander()
	{
		// Picks a target within 1.25 units of the spawn point and flattens it to spawn height,
		// e.g. startPos (0,2,0) with offset (0.5,0.9,-0.3) gives (0.5,2,-0.3).
		wanderPos = startPos + Random.insideUnitSphere * 1.25f;
		wanderPos = new Vector3(wanderPos.x, startPos.y, wanderPos.z);
		makeModWander();
	}

	private void makeModWander()
	{
		// Each walk gets a fresh 4 second timeout.
		modState = modStates.modState_wandering;
		logicTimer = 4f;
		if (evilMiloMod)
		{
			animController.SetBool("wandering", true);
		} else
		{
			anim.CrossFade("walk");
		}
	}

	private IEnumerator stopEvilAnim(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// Speed 0 freezes the Animator on its current pose.
		animController.speed = 0;
	}

	private void stareAt(Transform trans)
	{
		// Looks at the target when there is one, then keeps only the yaw so the body stays
		// upright.
		if (trans)	//I am a bad person.  I have not found Milo.
		{
			transform.LookAt(trans);
		}
		transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);
	}

	private void lookTowards(Vector3 pos, float smooth)
	{
		// Slerps Time.deltaTime times smooth of the way each frame, e.g. smooth 2.5 at 60 fps
		// turns about 4% per frame, then strips pitch and roll.
		Vector3 direction = pos - transform.position;
		Quaternion toRotation = Quaternion.LookRotation(direction);
		transform.rotation = Quaternion.Slerp(transform.rotation, toRotation, Time.deltaTime * smooth);
		transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);
	}

	void OnTriggerEnter(Collider coll)
	{
		// A damageSphere hurts the mod once and pushes it away from the sphere's centre, with the
		// upward part fixed at 0.85 after normalizing.
		if (modState != modStates.modState_hurt)
		{
			if (coll.gameObject.tag == "damageSphere")
			{
				getHurt(coll.gameObject.transform.position);
				Vector3 dirToBang = coll.gameObject.transform.position - transform.position;
				dirToBang = -dirToBang.normalized;
				dirToBang.y = 0.85f;
				float adjForce = (lm.gmScript.slotToss == slotTypes.slotType_BigBang) ? (blastForce + 1950f) : blastForce;
				rb.AddForce(dirToBang * adjForce);
			}
		}
	}

	void OnCollisionEnter(Collision coll)
	{
		// A hurt body hitting a selfdestruct collider faster than 4 in MadMods or a bonus stage
		// turns on the death cam, is thrown away from it and explodes the RedBarrel on the
		// collider's parent.
		if (modState == modStates.modState_hurt)
		{
			if (coll.gameObject.tag == "selfdestruct")
			{
				if (lm.gmScript.slotToss == slotTypes.slotType_MadMods || lm.gmScript.inBonusStage)
				{
					float velocity = coll.relativeVelocity.magnitude;
					if (velocity > 4.0f)
					{
						lm.turnOnDeathCam(true);
						RedBarrel barrelScript = coll.transform.parent.gameObject.GetComponent<RedBarrel>();
						if (!barrelScript)
						{
							Debug.Log("Moderate can't find redbarrel's script.");
						} else
						{
							// Zeroing velocity first makes the blast replace the current motion
							// instead of adding to it.
							rb.velocity = Vector3.zero;
							Vector3 dirToBarrel = coll.gameObject.transform.position - transform.position;
							dirToBarrel = -dirToBarrel.normalized;
							dirToBarrel.y = 0.6f;
							rb.AddForce(dirToBarrel * blastForce);
							barrelScript.explodeBarrel(true);
						}
					}
				}
			}
		}
		// A gawking mod struck by another moderate or the player faster than 6 is hurt and kicked
		// away from them, with a fixed upward part of 0.4.
		if (modState == modStates.modState_gawking)
		{
			if (coll.gameObject.tag == "moderate" || coll.gameObject.tag == "Player")
			{
				float velocity = coll.relativeVelocity.magnitude;
				if (velocity > 6.0f)
				{
					getHurt(coll.gameObject.transform.position);
					Vector3 dirToBang = coll.gameObject.transform.position - transform.position;
					dirToBang = -dirToBang.normalized;
					Vector3 dirToKick = coll.gameObject.GetComponent<Rigidbody>().velocity.normalized;
					dirToKick = dirToBang;
					dirToKick.y = 0.4f;
					rb.AddForce(dirToKick * kickForce);
				}
			}
		}
	}

	private void spawnBloodPool()
	{
		// Places the pool 0.25 below ModCenter, turned to face the main camera.
		Vector3 spawnPos = transform.Find("ModCenter").position;
		spawnPos.y -= 0.25f;
		GameObject thePool = Instantiate(bloodPoolPrefab, spawnPos, Quaternion.identity);
		thePool.transform.LookAt(Camera.main.transform);
	}

	private void jump()
	{
		// The Animator variant holds the jumping flag for 0.75 s, which also keeps canBeBitten
		// false; the legacy variant plays jump and queues idle.
		if (evilMiloMod)
		{
			animController.SetBool("jumping", true);
			StartCoroutine(backToIdle(0.75f));
		} else
		{
			GetComponent<Animation>().CrossFade("jump");
			GetComponent<Animation>().CrossFadeQueued("idle");
		}
		// Jump force is random between 7000 and 10500.
		float randJumpForce = Random.Range(jumpForce, jumpForce + 3500f);
		rb.AddForce(Vector3.up * randJumpForce);
		// A rock follows half a second later only for rock throwers with rocks left while the
		// level is not paused for slots.
		if (rockthrower && !lm.pausedForSlots && rocksToThrow > 0)
		{
			StartCoroutine(throwRock(0.5f));
		}
	}

	private IEnumerator backToIdle(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		animController.SetBool("jumping", false);
	}

	private IEnumerator throwRock(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// Aims from ThrowSpot at Milo with a fixed upward part and force growing with distance,
		// e.g. 10 units gives 35+750=785 for the legacy variant or 100+850=950 for the Animator
		// variant.
		float distanceToMilo = Vector3.Distance(throwPos.position, miloTrans.position);
		Vector3 throwDir = (miloTrans.position - throwPos.position).normalized;
		GameObject go = Instantiate(rockPrefab, throwPos.position, Quaternion.identity);
		go.GetComponent<Rock>().makeHedgeHogRock(lm.hedgehogMode);
		Rigidbody rockRB = go.GetComponent<Rigidbody>();
		throwDir.y = (evilMiloMod ? 0.10f : 0.2f);
		if (evilMiloMod)
		{
			rockRB.AddForce(throwDir * (100f + (distanceToMilo * 85f)));
		} else
		{
			rockRB.AddForce(throwDir * (35f + (distanceToMilo * 75f)));
		}
		rocksToThrow--;
	}

	public void timeToGawk()
	{
		// Looks up Milo and makes the body kinematic so it stands still and stares each frame
		// until hurt or celebrating.
		findMiloTransform();
		modState = modStates.modState_gawking;
		if (evilMiloMod)
		{
			animController.SetBool("wandering", false);
		} else
		{
			anim.CrossFade("idle");
		}
		rb.isKinematic = true;
	}

	//Happens when a new mod is added!
	public bool timeToCelebrate()				//returns whether I'll be throwing a rock or not
	{
		// During a PicklesPower toss celebration is skipped and false returned until the hedgehog
		// power has finished.
		if (lm.gmScript.slotToss != slotTypes.slotType_PicklesPower || lm.picklesPowerComplete)
		{
			celebrating = true;
			// Releases any carried bomb backwards, unlit and with higher angular drag.
			dropTheBomb(Vector3.forward * -130f, true);
			if (modState == modStates.modState_hurt)	//handle the case when we got killed and they had a chance to celebrate
			{
				rockthrower = false;
			} else		//we're not dead, so continue on as normal...
			{
				timeBetweenJumps = Random.Range(0, 0.5f);
				rb.useGravity = true;
				rb.isKinematic = false;
				// Mods more than 6 units from Milo or 0.7 apart in height jump in place without
				// rocks; closer ones walk at double speed to 2.5 units short of Milo, e.g. mod at
				// origin and Milo at (5,0,0) gives target (2.5,0,0), then celebrate with rocks.
				if (Vector3.Distance(miloTrans.position, transform.position) > 6.0f || Mathf.Abs(miloTrans.position.y - transform.position.y) > 0.7f)
				{
					rockthrower = false;
					modState = modStates.modState_celebrating;
				} else
				{
					modState = modStates.modState_wandering;
					wanderPos = miloTrans.position - (miloTrans.position - transform.position).normalized * 2.5f;
					wanderPos = new Vector3(wanderPos.x, startPos.y, wanderPos.z);
					makeModWander();
					if (evilMiloMod)
					{
						animController.speed = 2.0f;
					} else
					{
						anim["walk"].speed = 2;
					}
				}
			}
			return rockthrower;
		}
		return false;
	}

	private void dropTheBomb(Vector3 thrownForce, bool reduceAng)
	{
		// Detaches the bomberBomb child if present, moves it 0.2 forward, enables physics and
		// pushes it; reduceAng false also lights the fuse, switches to the bomber cam and bumps
		// the explosion time by 1.
		Transform bombTransform = transform.Find("bomberBomb");
		if (bombTransform)
		{
			GameObject theBomb = bombTransform.gameObject;
			bombTransform.SetParent(null);
			bombTransform.Translate(Vector3.forward * 0.2f);
			Rigidbody theBombsRB = theBomb.GetComponent<Rigidbody>();
			theBombsRB.useGravity = true;
			theBombsRB.isKinematic = false;
			if (reduceAng)
			{
				theBombsRB.angularDrag = 4.5f;
			} else
			{
				theBomb.GetComponent<Bomb>().lightFuse();
				lm.turnOnBomberCam();
				lm.bumpLastExplosionTime(1f);
			}
			theBombsRB.AddForce(thrownForce);
		}
	}

	public void getHurt(Vector3 sourcePos)
	{
		// Runs once per mod; later calls are ignored while hurt.
		if (modState != modStates.modState_hurt)
		{
			modState = modStates.modState_hurt;
			if (evilMiloMod)
			{
				animController.SetBool("dead", true);
				StartCoroutine(spinEvilMilo(0.01f));
			} else
			{
				anim.CrossFade("death");
			}
			// Physics is re-enabled so the knock-back forces applied by callers take effect on a
			// previously kinematic body.
			rb.useGravity = true;
			rb.isKinematic = false;
			// Lays the collider down shortly after death starts, and raises angular drag after 1
			// s.
			StartCoroutine(fixCollider(evilMiloMod ? 0.15f : 0.10f));
			StartCoroutine(fixDrag(1f));
            // Each death adds its own 3D AudioSource to play collideSound.
            AudioSource aSrc = gameObject.AddComponent<AudioSource>();
			aSrc.volume = 0.2f;
			aSrc.spatialBlend = 1f;
			aSrc.clip = collideSound;
			aSrc.Play();
			lm.moderateKilled(evilMiloMod);
			// The bomb is thrown away from sourcePos with a strong upward part and a force of 500.
			Vector3 bombTossDir = (transform.position - sourcePos).normalized;
			bombTossDir.y = 0.95f;
			lm.bumpLastExplosionTime(0f);
			dropTheBomb(bombTossDir * 500, false);
		}
	}

	private IEnumerator spinEvilMilo(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// Random yaw spin plus a fixed roll torque so the Animator variant topples.
		bool spinDir = Random.Range(0, 1.0f) < 0.5f;
		rb.AddTorque(Vector3.up * (spinDir ? -1000f : 1000f));
		rb.AddTorque(Vector3.forward * -4000f);
	}

	private IEnumerator fixCollider(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		CapsuleCollider cc = GetComponent<CapsuleCollider>();
		if (cc)
		{
			// Direction 2 lays the capsule along local z; the centre shifts forward for the
			// Animator variant and backward otherwise.
			cc.direction = 2;
			cc.center = new Vector3(0.09f, 0.24f, evilMiloMod ? 0.77f : -0.87f);
		}
	}

	private IEnumerator fixDrag(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// Damps spinning once the body has had a second to tumble.
		rb.angularDrag = 10f;
	}

	private void checkNotMoving()
	{
		// Distance moved this frame; under 0.005 counts toward stillness, e.g. at 60 fps anything
		// slower than 0.3 units per second.
		float velocity = rb.velocity.magnitude * Time.deltaTime;
		if (velocity < 0.005f)
		{
			timeNotMoving -= Time.deltaTime;
		} else
		{
			timeNotMoving = 0.165f;
		}
	}
}
