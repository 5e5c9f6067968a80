/*
 * Each frame the camera eases either to a fixed aim spot or to an offset above the followed
 * character, using per-frame lerps for position and rotation. Fire3 switches between the two
 * unless the camera is locked or the tutorial is running. Public calls change the followed object
 * and its offset, or raise the follow height through the death cam.
 */
using UnityEngine;

public class CamFollow : MonoBehaviour
{
	const float deathCamSpeed = 2.5f;
	 
	private Vector3 camOffset = new Vector3 (5.35f, 9.66f, 0.40f);
	private Vector3 picklesCamOffset = new Vector3 (3.25f, 2.75f, 0f);
	
	[HideInInspector]
	public GameObject followChar;
	 
	public float posSmooth = 2.0f;
	public float rotSmooth = 1.5f;
	
	bool freeRotation = true;
	bool camToggle = true;

	LevelManager lm;
	Transform camDefaultTrans;

	[SerializeField] Transform aimCameraSpot;
	public bool camLocked;
	/// <summary>
	/// This is added to the follow height. It keeps its value after disableDeathCam, and bomberCam
	/// sets it straight to 10.
	/// </summary>
	float deathCamOffset;
	bool deathCamActive = false;
	bool picklesCamActive = false;
	bool bomberCamActive = false;
	bool hedgehogCamActive = false;
	
	void Awake()
	{
		lm = GameObject.Find("LevelManager").GetComponent<LevelManager>();
	}

	void Start () 
	{ 
		followChar = GameObject.Find("Trio");
		if (!followChar)
		{
			Debug.Log("camera can't find Trio in scene.");
		}

		camDefaultTrans = transform;
	}
	 
	void Update()
	{
		if (!camLocked && !lm.gmScript.inTutorial)
		{
			if (Input.GetButtonDown("Fire3"))
			{
				toggleCamera();
			}
		}

		if (followChar)
		{
			Vector3 goTo;
			if (camToggle)
			{
				goTo = aimCameraSpot.position;
				freeRotation = false;
				lerpCamera(goTo, aimCameraSpot.rotation);
			}
			else
			{
				goTo = followChar.transform.position + (picklesCamActive?picklesCamOffset:camOffset);
				freeRotation = true;

				if (deathCamActive)
				{
					// Rises 2.5 units per second, or sinks 0.75 units per second when the hedgehog
					// variant is on.
					deathCamOffset += ((hedgehogCamActive?-0.75f:deathCamSpeed)) * Time.deltaTime;
				}


				
				goTo = new Vector3(goTo.x, goTo.y + deathCamOffset, goTo.z);
				// freeRotation is true in follow mode, so lerpCamera ignores this rotation and
				// turns to face the character instead.
				lerpCamera(goTo, camDefaultTrans.rotation);
			}
		}
	}

	public void turnOnDeathCam(bool hhcam)
	{
		deathCamActive = true;
		hedgehogCamActive = hhcam;
	}

	public void bomberCam()
	{
		deathCamOffset = 10;
		bomberCamActive = true;
	}

	public void picklesCam(GameObject newFollowChar)
	{
		if (newFollowChar)
		{
			followChar = newFollowChar;
			picklesCamActive = true;
		}
		else
		{
			picklesCamActive = false;
		}
	}

	public void disableDeathCam()
	{
		deathCamActive = false;
	}

	public void toggleCamera()
	{
		camToggle = !camToggle;
	}

	public void setFollowCam(bool follow)
	{
		camToggle = follow;
	}

	void lerpCamera(Vector3 goTo, Quaternion wantedRot)
	{
		// Covers posSmooth times deltaTime of the remaining gap each frame, about 2 × 0.016 ≈ 3%
		// at 60 fps, so the camera slows as it nears the target.
		transform.position = Vector3.Lerp(transform.position, goTo, posSmooth * Time.deltaTime);

		if (followChar) 
		{
			if (freeRotation)
			{
				Vector3 lookDir = followChar.transform.position - transform.position;
				Quaternion newRot = Quaternion.LookRotation(lookDir);
				transform.rotation = Quaternion.Slerp(transform.rotation, newRot, rotSmooth * Time.deltaTime);
			}
			else
			{
				transform.rotation = Quaternion.Slerp(transform.rotation, wantedRot, rotSmooth * Time.deltaTime);
			}
		}
	}
}
