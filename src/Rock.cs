/*
 * Plays one random impact clip the first time a Player-tagged object hits the rock. After
 * makeHedgeHogRock has kept one of its two child models, the rock either stays a rock or, after a
 * fixed delay, replaces itself with a spawned hedgehog prefab.
 */
using UnityEngine;

public class Rock : MonoBehaviour {

    private bool rockSoundMade;
    

    private bool hedgehogRock;

    [SerializeField] GameObject realHedgehogPrefab;
    private float timeBeforeTransform = 1.25f;

    private Rigidbody rb;

    [SerializeField] private AudioClip[] rockHitSounds;

	// Use this for initialization
	void Start () {
        rb = GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () {
		if(hedgehogRock)
        {
            // The countdown runs only for hedgehog rocks; once it passes zero, the prefab is
            // spawned at the rock's position with no rotation and this object is destroyed.
            timeBeforeTransform -= Time.deltaTime;
            if(timeBeforeTransform < 0f)
            {
                Instantiate(realHedgehogPrefab, transform.position, Quaternion.identity);
                Destroy(gameObject);
            }
        }
	}

    void OnCollisionEnter(Collision coll)
    {
        // The flag makes sure only the first player contact plays a sound.
        if(!rockSoundMade && coll.gameObject.tag == "Player")
        {
            rockSoundMade = true;
            // The integer overload excludes the upper bound, so every index into the clip array
            // can be picked.
            GetComponent<AudioSource>().clip = rockHitSounds[Random.RandomRange(0, rockHitSounds.Length)];
            GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// Each call destroys whichever child model does not match isHH.
    /// </summary>
    public void makeHedgeHogRock(bool isHH)
    {
        hedgehogRock = isHH;
        if(isHH)
        {
            Destroy(transform.Find("RockModel").gameObject);
        }
        else
        {
            Destroy(transform.Find("HedgeModel").gameObject);
        }
    }

}// End Script
