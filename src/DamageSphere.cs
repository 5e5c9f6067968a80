/*
 * Nudges its object upward by 0.001 local units every frame.
 */
using UnityEngine;

public class DamageSphere : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.Translate(Vector3.up* 0.001f);
	}
}
