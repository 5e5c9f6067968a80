/*
 * Each frame, pushes this rigidbody along the negative right axis of the real wind meter's flag,
 * with a force that grows with `WindMeter.windPower`.
 */
using UnityEngine;

public class Tumbleweed : MonoBehaviour {
	
	
	Transform windMeterTrans;
	WindMeter windScript;
	Rigidbody rb;
	
	// Use this for initialization
	void Start () {
		rb = GetComponent<Rigidbody>();
		windMeterTrans = GameObject.Find("RealWindMeter/FlagModel").transform;
		windScript = GameObject.Find("RealWindMeter").GetComponent<WindMeter>();
		if (!windScript) {
			Debug.Log ("tumbleweed can't find wind script." );
		}
	}
	
	// Update is called once per frame
	void Update () {
		applyWind ();
	}
	
	void applyWind(){
	
		if (windScript){
			// The +10 keeps a push even with no wind; for example, `windPower` 0.3 gives 40 before
			// the per-frame `deltaTime` scaling.
			float power = windScript.windPower * 100 + 10;
			rb.AddForce(-windMeterTrans.right * power * Time.deltaTime);
		}
	}
}
