using UnityEngine;

public class WhiteMale : MonoBehaviour {

	float volume = 0;
	bool moveSign = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if (moveSign) {
			transform.Translate (0, 0, -0.082f * 60f * Time.deltaTime);
		}
	}

	public void startMoving(){
		moveSign = true;
	}
}
