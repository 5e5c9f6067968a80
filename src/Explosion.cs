/*
 * Notifies LevelManager, then grows its child damageSphere by expandRate per second for 0.65
 * seconds and removes the sphere. The whole explosion is destroyed after 2 seconds.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {

	[SerializeField] private GameObject wwExplosionPrefab;
	[SerializeField] private float expandRate = 12f;

	float timeBeforeRemoval = 2.0f;
	float timeForDamage = 0.65f;
	GameObject damageSphere;
	bool damageDone;
	
	void Start () {
		Destroy(this.gameObject, timeBeforeRemoval);
		damageSphere = transform.Find("damageSphere").gameObject;
		GameObject.Find("LevelManager").GetComponent<LevelManager>().explosionMade();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!damageDone)
		{
			float expand = expandRate * Time.deltaTime;
			// At the default rate, each scale axis of the sphere grows by about 12 × 0.65 = 7.8.
			damageSphere.transform.localScale += new Vector3(expand, expand, expand);
			
			timeForDamage -= Time.deltaTime;
			if (timeForDamage <= 0)
			{
				damageDone = true;
				Destroy(damageSphere);
			}
		}
	}
}
