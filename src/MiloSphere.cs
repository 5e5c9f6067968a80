/*
 * Kills Milo when anything enters this trigger while Milo's TheTossed component reports the tossed
 * state.
 */
using UnityEngine;

public class MiloSphere : MonoBehaviour {

	private TheTossed miloScript;

	// Use this for initialization
	void Start () {
		miloScript = GameObject.Find("Milo").GetComponent<TheTossed>();
	}
	
	void Update () {
	}

	void OnTriggerEnter()
	{
		if (miloScript.tossed_State == tossedStates.tossed_tossed)
		{
			miloScript.makeMiloDead();
		}
	}
}
