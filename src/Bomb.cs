/*
 * A bomb becomes armed 0.1 seconds after its fuse is first lit. From then on, any collision spawns
 * an explosion, notifies LevelManager and removes the bomb.
 */
using UnityEngine;
using System.Collections;

public class Bomb : MonoBehaviour 
{
	[SerializeField] private GameObject explosionPrefab;
	[SerializeField] private GameObject sparksPrefab;

	const float fuseTime = 0.1f;

	bool armed = false;
	bool fuseLit = false;
	LevelManager lm;

	void Start () 
	{
		lm = GameObject.Find("LevelManager").GetComponent<LevelManager>();
	}

	void OnCollisionEnter(Collision coll)
	{
		if (armed)
		{
			Instantiate(explosionPrefab, transform.position, Quaternion.identity);
			lm.bumpLastExplosionTime(0);
			Destroy (this.gameObject);
		}
	}

	public void lightFuse()
	{
		if (!fuseLit)
		{
			fuseLit = true;
			StartCoroutine(armBomb(fuseTime));
		}

		// This runs on every call, so lighting the fuse again adds another spark effect parented
		// to the bomb without restarting the arming delay.
		GameObject sparks = Instantiate (sparksPrefab, transform.position, transform.rotation);
		sparks.transform.SetParent (transform);
	}

	IEnumerator armBomb(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		armed = true;
	}
}
