/*
 * Turns the d-pad axes into one-frame press flags. Every flag is cleared each frame and is set
 * only on the frame its axis changes to -1 or 1.
 */
using UnityEngine;

public class DPAD : MonoBehaviour 
{
	[HideInInspector]
	public bool leftDown = false;
	[HideInInspector]
	public bool rightDown = false;
	[HideInInspector]
	public bool upDown = false;
	[HideInInspector]
	public bool downDown = false;

	int lastX = 0;
	int lastY = 0;
	// Update is called once per frame
	void Update () 
	{
		// The cast truncates, so a partial reading such as 0.9 counts as 0 and only full presses
		// register.
		int x = (int)Input.GetAxis("DPadX");
		int y = (int)Input.GetAxis("DPadY");

		leftDown = rightDown = upDown = downDown = false;

		if (x != lastX)
		{
			lastX = x;
			switch(x)
			{
				case -1:
					leftDown = true;
					rightDown = false;
				break;
				case 0:
					leftDown = rightDown = false;
				break;
				case 1:
					leftDown = false;
					rightDown = true;
				break;
			}
		}

		if (y != lastY)
		{
			lastY = y;
			switch(y)
			{
			case -1:
				downDown = true;
				upDown = false;
				break;
			case 0:
				downDown = upDown = false;
				break;
			case 1:
				downDown = false;
				upDown = true;
				break;
			}
		}
	}
}
