/*
 * Draws a random wind with `randomWind`, then keeps one flag variant on the real meter and each
 * fake meter, setting its direction, frame rate and texture along with the wind-number sprite and
 * audio. `Update` turns the number toward the camera, fades the wind sound once `fadeWindSound` is
 * set, and makes simple flags flutter. `Start` caches each fake meter's flag transform into
 * `flagModels`, which `animateSimpleFlags` then uses.
 */
using UnityEngine;


public class WindMeter : MonoBehaviour {

	/// <summary>
	/// Volume lost per second, so a full volume of 1 fades out in about 1.43 s.
	/// </summary>
	const float fadeSpeed = 0.7f; 
	Transform camTrans;
	
	Transform windNumberTrans;
	/// <summary>
	/// Ten fixed slots, filled one per `fakeWindMeters` entry in `Start`.
	/// </summary>
	Transform[] flagModels = new Transform[10];
	[SerializeField] GameObject[] fakeWindMeters;
	[SerializeField] Sprite[] windNumMats;
	[SerializeField] Texture[] flagTextures;
	

	float windDir;
	public float windPower;
	AudioSource aSrc;
	public bool fadeWindSound;
	LevelManager lm;
	
	void Awake(){
		aSrc = GetComponent<AudioSource>();
		
		lm = GameObject.Find("LevelManager").GetComponent<LevelManager>();
		if (!lm) {
			Debug.Log ("WindMeter can't find LevelManager");
		}
		
	}
	
	// Use this for initialization
	void Start () {
		camTrans = Camera.main.transform;
		windNumberTrans = transform.Find ("WindMeterNumber");
	
		for (int i = 0; i < fakeWindMeters.Length; i++) {	
			flagModels[i] = fakeWindMeters[i].transform.Find ("FlagModel");
		}
	}
	
	// Update is called once per frame
	void Update () {
		// `LookAt` points the number's forward axis at the camera, and the 180° turn then points
		// it away from the camera.
		windNumberTrans.LookAt (camTrans);
		windNumberTrans.Rotate (Vector3.up, 180);
		
		if (fadeWindSound) {
			reduceVolume ();
		}

		if (lm.gmScript.simpleFlag) {
			animateSimpleFlags ();
		}
	}

	void animateSimpleFlags(){
		
		// Random jitter of up to ±`windPower` × 5 degrees each frame; for example, power 0.4 gives
		// ±2°.
		float flutter = Random.Range (windPower * -5, windPower * 5);
		transform.Find ("FlagModel").rotation = Quaternion.Euler (-90, windDir + flutter, 0);
		for (int i = 0; i < fakeWindMeters.Length; i++) {
			flagModels[i].rotation = Quaternion.Euler (-90, windDir + flutter, 0);
		}
	}
	
	void reduceVolume(){
		if (aSrc.volume > 0) {
			float windVolume = aSrc.volume;
			windVolume = windVolume - fadeSpeed * Time.deltaTime;
			if (windVolume < 0) {
				windVolume = 0;
			}
			aSrc.volume = windVolume;
		}
	}
	
	 public void randomWind(float minWind, float maxWind){
		// The int overload of `Random.Range` excludes its maximum, so the direction is a whole
		// number from 10 to 168.
		windDir = Random.Range(10,169);
		windPower = Random.Range (minWind,maxWind);
		setupFlagAnimations ();
		
		// Sound plays only above 0.5 power, with volume rising from 0; for example, 0.8 gives
		// 0.48.
		if (windPower > 0.5f) {
			aSrc.volume = (windPower - 0.5f)*1.6f;
			aSrc.Play();
		}
	}
	
	void setupFlagAnimations(){ 
		// For example, `windPower` 0.37 gives (int)7.4 + 1 = 8, and the frame rate is 7 +
		// (int)17.6 = 24. `windNum` also picks the number sprite in `setFlagMats`.
		int windNum = (int) (windPower * 20) + 1;
		int frameRate = 7 + (int) (windNum * 2.2f);
		// Keeps one flag variant per meter and destroys the other, on the main meter and on each
		// fake.
		if (lm.gmScript.simpleFlag) {
			Destroy(transform.Find ("FlagModel/Flag").gameObject);
		} else {
			Destroy(transform.Find ("FlagModel/SimpleFlag").gameObject);
			transform.Find("FlagModel/Flag").GetComponent<PC2Parser>().framerate = frameRate;
		}
		transform.Find ("FlagModel").rotation = Quaternion.Euler (-90,windDir,0);
		
		for (int i = 0; i < fakeWindMeters.Length; i++) {
			if (lm.gmScript.simpleFlag) {
				Destroy(fakeWindMeters[i].transform.Find ("FlagModel/Flag").gameObject);
			} else {
				Destroy(fakeWindMeters[i].transform.Find ("FlagModel/SimpleFlag").gameObject);
				fakeWindMeters[i].transform.Find("FlagModel/Flag").gameObject.GetComponent<PC2Parser>().framerate = frameRate;
			}
			fakeWindMeters[i].transform.Find("FlagModel").transform.rotation = Quaternion.Euler (-90,windDir,0);
		}
		
		// `PlayerPrefs` returns 0 for a missing key, and negative values are clamped to 0 before
		// indexing `flagTextures`.
		int flagChoice = PlayerPrefs.GetInt ("flagChoice");
		if (flagChoice < 1) {
			flagChoice = 0;
		}
		setFlagMats (flagChoice, windNum);
	}

	void setFlagMats(int matNo, int wind){
		if (lm.gmScript.simpleFlag) {		
			transform.Find ("FlagModel/SimpleFlag/FrontSide").GetComponent<Renderer>().material.mainTexture = flagTextures[matNo];
			transform.Find ("FlagModel/SimpleFlag/BackSide").GetComponent<Renderer>().material.mainTexture = flagTextures[matNo];
		} else {
			transform.Find ("FlagModel/Flag").GetComponent<Renderer>().material.mainTexture = flagTextures[matNo];
		}
		transform.Find ("WindMeterNumber").GetComponent<SpriteRenderer>().sprite = windNumMats[wind]; 
		// The wind number is hidden for the Sandstorm and Whammy slot types.
		if (lm.gmScript.slotToss == slotTypes.slotType_Sandstorm || lm.gmScript.slotToss == slotTypes.slotType_Whammy) {
			transform.Find ("WindMeterNumber").gameObject.SetActive(false);
		}
		for (int i = 0; i < fakeWindMeters.Length; i++) {
			if (fakeWindMeters[i]) {		
				if (lm.gmScript.simpleFlag) {
					fakeWindMeters[i].transform.Find ("FlagModel/SimpleFlag/FrontSide").GetComponent<Renderer>().material.mainTexture = flagTextures[matNo];
					fakeWindMeters[i].transform.Find ("FlagModel/SimpleFlag/BackSide").GetComponent<Renderer>().material.mainTexture = flagTextures[matNo];
				} else {
					fakeWindMeters[i].transform.Find ("FlagModel/Flag").GetComponent<Renderer>().material.mainTexture = flagTextures[matNo];
				}
			}
		}
	}
}
