/*
 * Runs the hedgehog power: the hedgehog picks the nearest bitable moderate, leaps at it, bites on
 * contact, then looks for another. Update steps through waiting, jumping and biting, and
 * findModOrQuit is checked before each leap. When no target remains or the jump limit is reached,
 * this object is replaced by the ordinary hedgehog prefab and LevelManager is told the power is
 * complete. Moderate is driven through hedgehogAttack, spawnBloodSpurt and getHurt, and the
 * explosion time is bumped so the bomber cam stays off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Pickles : MonoBehaviour {

	enum picklesStates {
		picklesState_waiting,
		picklesState_jumping,
		picklesState_biting,
		picklesState_done
	}

	/// <summary>
	/// Leaps, including timed-out retries, before the power ends.
	/// </summary>
	private const int totalJumpsAllowed = 3;
	/// <summary>
	/// Targets must be closer than this.
	/// </summary>
	private const float minimumDistToMod = 6f;
	/// <summary>
	/// Bite duration, also used as the blood spurt lifetime.
	/// </summary>
	private const float biteLength = 0.75f;
	/// <summary>
	/// Time after a leap before trying again if no contact was made.
	/// </summary>
	private const float jumpTimeoutLength = 1.5f;

	[SerializeField]
	private GameObject realHedgehogPrefab;
	[SerializeField]
	private Material bloodyMouthMaterial;
	[SerializeField]
	private AudioClip jumpSound;
	[SerializeField]
	private AudioClip eatSound;

	private picklesStates picklesState = picklesStates.picklesState_waiting;
	private LevelManager lm;
    private AudioSource aSrc;
	/// <summary>
	/// Delay before the first leap and after each bite.
	/// </summary>
	private float initialWaitTime = 1.0f;
	private float biteTime;
	private float jumpTimeout;
	/// <summary>
	/// Current target, refreshed by findClosestMod before every leap.
	/// </summary>
	private GameObject closestMod;
	private int jumpsMade = 0;
	/// <summary>
	/// Carried over to the ordinary hedgehog so it keeps the bloody mouth.
	/// </summary>
	private bool bloodyMouth = false;
	/// <summary>
	/// Guards returnToNormalHedgeHog so the replacement happens only once.
	/// </summary>
	private bool doneEating = false;

	void Awake()
	{
		// Fetched in Awake so Start and other objects' Start calls can rely on it.
		lm = GameObject.Find("LevelManager").GetComponent<LevelManager>();
	}

	// Use this for initialization
	void Start () {
		lm.bumpLastExplosionTime(1f);       //to keep from hitting the bomberCam while we're in this mode
		aSrc = GetComponent<AudioSource>();
		// May end the power at once if nothing is in reach.
		findModOrQuit();
	}
	
	// Update is called once per frame
	void Update () {
		switch (picklesState)
		{
		case picklesStates.picklesState_waiting:
			initialWaitTime -= Time.deltaTime;
			// After the wait, leap only if a target remains; otherwise findModOrQuit has already
			// ended the power.
			if (initialWaitTime <= 0 && findModOrQuit())
			{
				makePicklesJump();
			}
			break;
		case picklesStates.picklesState_jumping:
			jumpTimeout -= Time.deltaTime;
			// A leap that fails to reach the mod in time is retried, counting as another jump.
			if (jumpTimeout <= 0 && findModOrQuit())
			{
				makePicklesJump();
			}
			break;
		case picklesStates.picklesState_biting:
			biteTime -= Time.deltaTime;
			if (biteTime < 0)
			{
				// When the bite ends the mod is hurt, the hedgehog is lifted, turned toward the
				// neck and backed 0.45 away, then pushed back by physics before waiting 1 s for
				// the next target.
				closestMod.GetComponent<Moderate>().getHurt(transform.position);
				transform.Translate(Vector3.up * 0.3f);
				transform.LookAt(closestMod.transform.Find("NeckSpot"));
				transform.Translate(-Vector3.forward * 0.45f);
				GetComponent<Rigidbody>().isKinematic = false;
				GetComponent<Rigidbody>().AddForce(transform.forward * -100f);
				bloodyMouth = true;
				initialWaitTime = 1f;
				picklesState = picklesStates.picklesState_waiting;
			}
			break;
		case picklesStates.picklesState_done:
			if (findModOrQuit())
			{
				initialWaitTime = 1f;
				picklesState = picklesStates.picklesState_waiting;
			}
			break;
		}
	}

	private IEnumerator stopBiting(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		GetComponent<Rigidbody>().isKinematic = false;
		GetComponent<Rigidbody>().AddForce(transform.forward * -100f);
	}

	private void makePicklesJump()
	{
		picklesState = picklesStates.picklesState_jumping;
		// Faces and freezes the target via hedgehogAttack, then launches with a fixed upward part
		// and force rising with distance, e.g. 4 units gives 165+140=305.
		transform.LookAt(closestMod.transform);
		closestMod.GetComponent<Moderate>().hedgehogAttack(gameObject);
		float distToMod = Vector3.Distance(transform.position, closestMod.transform.position);
		Vector3 dirToTheMan = (closestMod.transform.position - transform.position).normalized;
		dirToTheMan.y = 0.7f;
		GetComponent<Rigidbody>().AddForce(dirToTheMan * (165f + (distToMod * 35f)));
		picklesState = picklesStates.picklesState_jumping;
		jumpTimeout = jumpTimeoutLength;
		lm.bumpLastExplosionTime(2f);       //to keep from hitting the bomberCam while we're in this mode
		// Counts toward the three-jump limit checked in findModOrQuit.
		jumpsMade++;
		aSrc.clip = jumpSound;
		aSrc.Play();
	}

	void OnCollisionEnter(Collision coll)
	{
		if (picklesState == picklesStates.picklesState_jumping)
		{
			// Only contact with the current target during a leap starts a bite.
			if (coll.gameObject == closestMod)
			{
				biteMod();
			}
		}
	}

	public bool findModOrQuit()
	{
		findClosestMod();
		if (closestMod == null || jumpsMade >= totalJumpsAllowed)
		{
			// The power ends with the death cam when no leap was made, otherwise with the pickles
			// cam on the new hedgehog.
			returnToNormalHedgeHog(jumpsMade == 0);
			return false;
		}
		return true;
	}

	private void findClosestMod()
	{
		// Considers bitable moderates within 6 units and 1.5 in height, keeping the nearest one
		// whose ray from just above the hedgehog toward 1 unit above the mod hits the mod first or
		// nothing; a blocked candidate is kept in furthestMod and taken when no clear target has
		// been chosen.
		closestMod = null;
		GameObject furthestMod = null;
		GameObject[] allTheModerates = GameObject.FindGameObjectsWithTag("moderate");
		float closestDistance = 500.0f;
		foreach (GameObject mod in allTheModerates)
		{
			if (mod.GetComponent<Moderate>().canBeBitten())
			{
				float distToMod = Vector3.Distance(transform.position, mod.transform.position);
				if (distToMod < closestDistance && distToMod < minimumDistToMod)
				{
					if (Mathf.Abs(mod.transform.position.y - transform.position.y) < 1.5f)
					{
						Vector3 thisPos = transform.position + Vector3.up * 0.15f;
						Vector3 modPos = mod.transform.position + Vector3.up * 1.0f;
						Vector3 dirToMod = -(thisPos - modPos).normalized;
						RaycastHit hit;
						if (Physics.Raycast(thisPos, dirToMod, out hit))	//if there's something between us and the mod that isn't the mod (hopefully a roof)... skip...
						{
							if (hit.collider.gameObject != mod)
							{
								furthestMod = mod;
								continue;
							}
						}
						closestDistance = distToMod;
						closestMod = mod;
					}
				}
			}
			if (closestMod == null)
			{
				closestMod = furthestMod;
			}
		}
	}
                               

	public void returnToNormalHedgeHog(bool normalCam)
	{
		// Spawns the ordinary hedgehog in the same pose, marks the power complete so
		// timeToCelebrate stops returning early, and makes the moderates celebrate; Destroy takes
		// effect at frame end, so the following calls still run.
		if (!doneEating)
		{
			doneEating = true;
			GameObject normalHegehog = Instantiate(realHedgehogPrefab, transform.position, Quaternion.identity);
			normalHegehog.transform.rotation = transform.rotation;
			if (bloodyMouth)
			{
				normalHegehog.transform.Find("Hedgehog/Hedgehog").GetComponent<Renderer>().material = bloodyMouthMaterial;
			}
			Destroy(gameObject);
			lm.picklesPowerComplete = true;
			lm.makeModeratesCelebrate();
			if (normalCam)
			{
				lm.turnOnDeathCam(true);
			} else
			{
				lm.turnOnPicklesCam(normalHegehog);
			}
		}
	}

	private void biteMod()
	{
		// Faces the head height, goes kinematic, starts a blood spurt for the bite length, snaps
		// to NeckSpot and backs 0.35 along its facing, then switches to biting with the bloody
		// mouth and eat sound.
		biteTime = biteLength;
		Vector3 targetsHead = closestMod.transform.position;
		targetsHead.y += 1.25f;
		transform.LookAt(targetsHead);		//face it
		GetComponent<Rigidbody>().isKinematic = true;
		closestMod.GetComponent<Moderate>().spawnBloodSpurt(biteLength);
		Vector3 neckSpotPos = closestMod.transform.Find("NeckSpot").position;
		transform.position = neckSpotPos;
		transform.Translate(-Vector3.forward * 0.35f);
		picklesState = picklesStates.picklesState_biting;
		transform.Find("Hedgehog/Hedgehog").GetComponent<Renderer>().material = bloodyMouthMaterial;
		aSrc.clip = eatSound;
		aSrc.Play();
	}
}
