/*
 * Keeps an arrow facing the main camera and bobs it around its starting height, or around its
 * starting x when sideWaysArrow is set, by pushing its speed back toward that start every frame so
 * it swings to and fro.
 */
using UnityEngine;

public class ArrowPointer : MonoBehaviour 
{
	const float maxVelY = 0.7f;
	const float changeY = 1.0f;
	const float maxVelX = 0.7f;
	const float changeX = 1.0f;

	Transform cam;
	float startY;
	float startX;
	[HideInInspector]
	public bool sideWaysArrow = false;
	float velY = 0.35f;
	float velX = 0.35f;

	// Use this for initialization
	void Start () 
	{
		cam = Camera.main.transform;
		startY = transform.position.y;
		startX = transform.position.x;
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.LookAt(cam);
		if (!sideWaysArrow)
		{
			transform.Rotate(Vector3.forward*-90);
			// Speed shifts by 1 unit per second each second toward the start and is capped at
			// ±0.7, so the arrow overshoots, turns and comes back in a steady oscillation.
			velY += changeY * ((transform.position.y > startY)?-1:1) * Time.deltaTime;
			velY = Mathf.Clamp(velY, -maxVelY, maxVelY);
			transform.position = new Vector3(transform.position.x, 
			                                 transform.position.y+velY*Time.deltaTime, 
			                                 transform.position.z);
		}
		else
		{
			velX += changeX * ((transform.position.x > startX)?-1:1) * Time.deltaTime;
			velX = Mathf.Clamp(velX, -maxVelX, maxVelX);
			transform.position = new Vector3(transform.position.x+velX*Time.deltaTime, 
			                                 transform.position.y, 
			                                 transform.position.z);
		}
	}
}
