/*
 * A bird flies in a circle by turning and moving forward each frame, and flaps on a 3 to 3.5
 * second timer until birdHit turns it into a falling physics body and awards its score. While it
 * falls, a collision with anything but the Player makes an armed bird explode. A defused bird
 * instead settles and freezes when it hits ground or its timer runs out. Touching a red barrel
 * before it is frozen blows up the barrel and removes the bird.
 */
using UnityEngine;

public class Bird : MonoBehaviour 
{
	[SerializeField] private float moveSpeed = 2.0f;
	[SerializeField] private float rotSpeed = -30.0f;
	[SerializeField] private int birdScore = 500;
	[SerializeField] private GameObject hitEffect;
	[SerializeField] private GameObject explosionPrefab;

	const float timeBetweenFlaps = 3.0f;
	const float deadRotSpeed = 140.0f;
	const float deadBirdBuffer = 5.0f;
	float flapTimer = timeBetweenFlaps;
	bool isArmed = true;
	/// <summary>
	/// Seconds a dead bird may fall before it freezes wherever it is.
	/// </summary>
	float selfDestructTimer = (deadBirdBuffer + 3);

	Animation anim;
	Rigidbody rb;
	bool isDead = false;
	bool isPermaDead = false;
	LevelManager lm;

	// Use this for initialization
	void Start () 
	{
		lm = GameObject.Find("LevelManager").GetComponent<LevelManager>();
		anim = GetComponent<Animation>();
		rb = GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!isDead)
		{
			transform.Rotate(Vector3.up * rotSpeed * Time.deltaTime);
			transform.Translate(Vector3.forward * moveSpeed * Time.deltaTime);
		
			flapTimer -= Time.deltaTime;
			if (flapTimer < 0)
			{
				flapTimer = timeBetweenFlaps + Random.Range(0, 0.5f);
				anim.Play();
			}
		}
		else if (!isPermaDead)
		{
			transform.Rotate(Vector3.up * deadRotSpeed * Time.deltaTime);
			selfDestructTimer -= Time.deltaTime;
			if (selfDestructTimer < 0)
			{
				makeBirdPermaDead();
			}
		}
	}

	void OnTriggerEnter(Collider coll)
	{
		if (coll.gameObject.tag == "redbarrel" && !isPermaDead)
		{
			coll.gameObject.GetComponent<RedBarrel>().explodeBarrel(true);
			Destroy (this.gameObject);
		}
	}

	void OnCollisionEnter(Collision coll)
	{
		if (isDead)
		{
			if (isArmed && coll.gameObject.tag != "Player")
			{
				Vector3 explodePos = transform.position;
				explodePos.y += 1;
				GameObject explodeMade = Instantiate (explosionPrefab, explodePos, Quaternion.identity);
				explodeMade.transform.Rotate(new Vector3(90,0,0));
				Destroy(this.gameObject);
			}
			else if (!isPermaDead) 
			{
				if (coll.gameObject.tag == "ground")
				{
					makeBirdPermaDead();
				}
			}
		}
	}

	/// <summary>
	/// Stops all physics and removes the collider, so the body stays where it landed and no longer
	/// reacts to anything.
	/// </summary>
	void makeBirdPermaDead()
	{
		isPermaDead = true;
		rb.useGravity = false;
		rb.isKinematic = true;
		Collider col = GetComponent<Collider>();
		Destroy(col);
	}

	public void birdHit()
	{
		GetComponent<AudioSource>().Play();
		Instantiate (hitEffect, transform.position, Quaternion.identity);
		lm.birdHit(birdScore);
		// Shrinks the trigger sphere to a third of its radius and makes it solid, so the falling
		// body collides with the scene.
		SphereCollider col = GetComponent<SphereCollider>();
		col.radius = col.radius / 3;
		col.isTrigger = false;
		rb.isKinematic = false;
		rb.useGravity = true;
		rb.AddForce(Vector3.forward*50);
		isDead = true;
	}

	public void defuseBird()
	{
		Transform bomb = transform.Find("OldtimerBomb");
		if (bomb)
		{
			Destroy(bomb.gameObject);
		}
		else
		{
			Debug.Log("bird can't find it's bomb.");
		}
		isArmed = false;
	}
}
