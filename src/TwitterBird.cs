/*
 * Drives the bird shown in twitter mode. `springForward` tilts it 30° about x when the run ends,
 * and `makeBirdSmile` swaps in a larger happy sprite and starts a rocking dance.
 */
using UnityEngine;

public class TwitterBird : MonoBehaviour {
	
	public Sprite happyBird;
	bool happyDance;
	float timeBeforeFlip;
	bool flipped;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (happyDance) {
			timeBeforeFlip -= Time.deltaTime;
			if (timeBeforeFlip < 0) {
				timeBeforeFlip = 0.5f;
				flipped = !flipped;
				// `Rotate` is relative, so alternating −15 and +15 rocks the sprite between its
				// rest angle and 15° off it every 0.5 s. `timeBeforeFlip` starts at 0, so the
				// first tilt comes on the next frame.
				transform.Find("BirdSprite").Rotate(0,0,flipped ? -15 : 15);
			}
		}
	}
	
	public void springForward(){
		transform.Rotate (30,0,0);
	}
	
	public void makeBirdSmile(){
		Transform birdTrans = transform.Find ("BirdSprite");
		birdTrans.transform.localScale = new Vector3 (1.5f,1.5f,1);
		birdTrans.GetComponent<SpriteRenderer> ().sprite = happyBird;
		happyDance = true;
	}
}
